// The host's boss scenes: the in-game part with the hero walking by HeroAction (Boss01: moved by
// RockMap), each boss with every object its scripts look up or read, the lose screen "HeroDead",
// and the effect helpers (CFX_…) on effects that no script looks up by name.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void RegisterBosses()
		{
			Engine.AddScene("Boss01", Boss01);
			Engine.AddScene("Boss02", Boss02);
			Engine.AddScene("Boss03", Boss03);
			Engine.AddScene("Boss04", Boss04);
		}

		/// <summary>A particle effect, as the scene holds it (not playing until a script plays it).</summary>
		static ParticleSystem Effect(string name, GameObject parent = null)
		{
			GameObject g = Obj(name, parent);
			g.Sprite();
			return g.AddComponent<ParticleSystem>();
		}

		static GameObject Child(string name, GameObject parent, float x, float y, bool active = true)
		{
			GameObject g = Obj(name, parent);
			g.transform.localPosition = new Vector3(x, y, 0);
			g.Sprite();
			if (!active) g.SetActive(false);
			return g;
		}

		/// <summary>The inactive item that the boss leaves behind; the hero takes it by touch.</summary>
		static GameObject Item(string name, float x, float y)
		{
			GameObject g = Obj(name).At(x, y, -5);
			g.Sprite();
			g.Box(0.8f, 0.8f, true);
			g.SetActive(false);
			return g;
		}

		/// <summary>A boss that waits above the screen: sprite, animator, trigger box and its script.</summary>
		static T Boss<T>(string name, float size, HeroAction hero) where T : MonoBehaviour
		{
			GameObject boss = Obj(name);
			boss.transform.position = new Vector3(0, 6, 0);
			boss.Sprite();
			boss.AddComponent<Animator>();
			boss.Box(size, size, true);
			T b = boss.AddComponent<T>();
			typeof(T).GetField("Hero").SetValue(b, hero.transform);
			return b;
		}

		/// <summary>The in-game part for a boss: the hero (standing still, no action held), its hearts,
		/// and the inactive lose screen that HeroAction shows at 0 hearts.</summary>
		static HeroAction BossHero()
		{
			HeroAction h = InGame().GetComponent<HeroAction>();
			h.dir = HeroAction.Direction.None; h.act = HeroAction.Action.None;
			h.Heartful = Resources.Load<Texture2D>("Textures/Heartful");
			h.Heartless = Resources.Load<Texture2D>("Textures/Heartless");

			GameObject dead = Obj("HeroDead").At(400, 240, -8);
			dead.Sprite("HeroDead");
			EndGameScript e = dead.AddComponent<EndGameScript>();
			e._menu = Style("menu"); e._retry = Style("retry"); e._help = Style("fanpage");
			e.pause = GameObject.Find("ButtonPause"); e.control = GameObject.Find("Control");
			dead.SetActive(false);
			h.HeroDead = dead;
			return h;
		}

		/// <summary>Boss01: the rock golem over RockMap's open floor. Its six rocks are spread over
		/// its body in three columns of two, 41 px apart: a thrown hand takes the rocks within 20 px
		/// of its path, so one throw takes one column. The eye sits on the head above the middle
		/// column and counts only last. Winning takes three throws, and so more than one
		/// stun: the Animator, switched on again at recovery, puts the thrown hands back. The hands
		/// rest two cells to either side of it, at the height of a row the hero walks (body at 0.53
		/// after the drop: screen y 194).</summary>
		static void Boss01()
		{
			HeroAction hero = BossHero();
			GameObject.Find("Main Camera").AddComponent<CameraShake>();
			RockMap map = Obj("Map").AddComponent<RockMap>();
			map.Hero = hero.transform; map.CurrentPosition = new Vector2(9, 9); map.Speed = 2.5f; map.facedir = HeroAction.Direction.Up;

			GameObject boss = Obj("RockBoss");
			boss.Sprite();
			boss.AddComponent<Animator>();
			boss.Box(1.6f, 3.2f, true).offset = new Vector2(0, 1);
			BossRockAction b = boss.AddComponent<BossRockAction>();
			b.Hero = hero.transform;
			b.LeftHand = Child("LeftHand", boss, -5 / 3f, -1.5f).transform;
			b.RightHand = Child("RightHand", boss, 5 / 3f, -1.5f).transform;
			b.Head = Child("Head", boss, 0, 2.55f).transform;
			b.Rocks = new Transform[7];
			for (int i = 0; i < 6; i++) b.Rocks[i] = Child("Rock" + (i + 1), boss, 0.85f * (i % 3 - 1), 0.9f * (i / 3)).transform;
			b.Rocks[6] = Child("eye", b.Head.gameObject, 0, 0).transform;
			b.HitEffect = Effect("HitEffect").transform;
			Effect("Explosion");
			b.sword = Item("sword", 380, 245);
			// Sparks that drift off the sword once it shows.
			CFX_Demo_RandomDirectionTranslate drift = Effect("Sparkle", b.sword).gameObject.AddComponent<CFX_Demo_RandomDirectionTranslate>();
			drift.axis = new Vector3(1, 1, 0); drift.speed = 0.5f;

			// The dust of the boss's landing: two clouds that do not loop, start a frame after they
			// wake and remove themselves once spent, then their holder goes too.
			GameObject dust = Obj("QuakeDust").At(400, 300);
			for (int i = 0; i < 2; i++)
			{
				GameObject cloud = Obj("Dust" + (i + 1), dust);
				cloud.transform.localPosition = new Vector3(i == 0 ? -1.5f : 1.5f, 0, 0);
				cloud.AddComponent<CFX_AutoDestructShuriken>();
				cloud.GetComponent<ParticleSystem>().loop = false;
			}
			dust.AddComponent<CFX_ShurikenThreadFix>();
			dust.AddComponent<CFX_AutodestructWhenNoChildren>();
		}

		/// <summary>Boss02: the ice boss ("IceBoss", as FlashSkill finds it) with its flash around it,
		/// the falling ice in a row along the top of the screen, and a burst for each piece.</summary>
		static void Boss02()
		{
			HeroAction hero = BossHero();
			BossIceAction b = Boss<BossIceAction>("IceBoss", 1.4f, hero);
			GameObject boss = b.gameObject;

			GameObject flash = Child("FlashSkill", boss, 0, 0);
			flash.Box(3.2f, 3.2f, true);
			flash.AddComponent<FlashSkill>();
			flash.SetActive(false);
			b.FlashSkill = flash.transform;

			// Its pieces at local y 0, as IceSkill puts them back after each fall.
			GameObject ice = Obj("IceSkill").At(400, 40);
			float[] xs = { 0, -1.6f, 1.6f, -3.2f, 3.2f, -4.8f, 4.8f, -6.4f, 6.4f };
			for (int i = 1; i <= 9; i++)
			{
				GameObject piece = Child("Ice" + i, ice, xs[i - 1], 0);
				piece.Box(0.8f, 0.8f, true);
				piece.AddComponent<IceCollision>();
				GameObject burst = Effect("Effect" + i).gameObject.At(400 + xs[i - 1] * 48, 385);
				ParticleSystem shards = Effect("Shards", burst);
				CFX_Demo_RandomDir dir = shards.gameObject.AddComponent<CFX_Demo_RandomDir>();
				dir.max = new Vector3(0, 0, 360);
			}
			ice.AddComponent<IceSkill>();
			ice.SetActive(false);
			b.IceSkill = ice.transform;

			Effect("Explosion");
			b.Shield = Item("shield", 400, 240);
		}

		/// <summary>Boss03: the fire boss; two rings of four fireballs ("FireBall01"…"FireBall08",
		/// 05–08 on the second ring) whose local up points at the boss, so the shots, sent down
		/// their local axis, fly outwards; the eight shots wait far above, flying away.</summary>
		static void Boss03()
		{
			HeroAction hero = BossHero();
			BossFireAction b = Boss<BossFireAction>("FireBoss", 1.2f, hero);
			GameObject boss = b.gameObject;

			GameObject flames = Obj("Flames", boss);
			flames.transform.localPosition = Vector3.zero;
			for (int i = 1; i <= 3; i++) Effect("Flame" + i, flames).transform.localPosition = new Vector3(i - 2, 0.5f, 0);
			flames.SetActive(false);
			b.Flames = flames.transform;

			b.FireBalls = new Transform[8];
			for (int r = 0; r < 2; r++)
			{
				GameObject ring = Obj("FireRotator0" + (r + 1), boss);
				ring.transform.localPosition = Vector3.zero;
				for (int k = 0; k < 4; k++)
				{
					int i = r * 4 + k;
					float a = -90 + 90 * k + 45 * r, rad = a * Mathf.PI / 180;
					GameObject ball = Child("FireBall0" + (i + 1), ring, 1.8f * Mathf.Cos(rad), 1.8f * Mathf.Sin(rad));
					ball.transform.localRotation = Quaternion.Euler(0, 0, a + 90);
					ball.AddComponent<Animator>();
					ball.Box(0.6f, 0.6f, true);
					ball.AddComponent<FireBallAction>().FireSprite = Blank("FireBall");
					b.FireBalls[i] = ball.transform;
				}
				if (r == 0) b.FireRotator01 = ring.transform; else b.FireRotator02 = ring.transform;
			}

			b.Skills = new Transform[8];
			for (int i = 0; i < 8; i++)
			{
				GameObject shot = Obj("FireSkill" + (i + 1));
				shot.transform.position = new Vector3(0, 30, 0);
				shot.transform.rotation = Quaternion.Euler(0, 0, 180);
				shot.Sprite();
				shot.Box(0.5f, 0.5f, true);
				shot.AddComponent<FireSkills>();
				b.Skills[i] = shot.transform;
			}

			// A glow that circles the boss in depth.
			GameObject ember = Child("Ember", boss, 1.2f, 0);
			CFX_Demo_RotateCamera orbit = ember.AddComponent<CFX_Demo_RotateCamera>();
			orbit.rotationCenter = boss.transform; orbit.speed = 90;

			Effect("FireHit");
			Effect("ExplodeEffect");
			b.Bow = Item("bow", 400, 240);
		}

		/// <summary>Boss04: the lightning boss over DrawMapD4's open floor; its lights and its
		/// lightning (four bolts that hurt, turning with it) on it, and its thunder, charging ball
		/// and hit effects in the scene.</summary>
		static void Boss04()
		{
			HeroAction hero = BossHero();
			Obj("Map").AddComponent<DrawMapD4>();

			// At scale 0.2, the size that its script shrinks it from and grows it back to; its box
			// and its lightning sized to match.
			BossLightnightAction b = Boss<BossLightnightAction>("LightningBoss", 1.2f / 0.2f, hero);
			GameObject boss = b.gameObject;
			boss.transform.localScale = new Vector3(0.2f, 0.2f, 1);
			b.BlueLight = Child("BlueLight", boss, 0, 0).transform;
			b.RedLight = Child("RedLight", boss, 0, 0, false).transform;
			b.YellowLight = Child("YellowLight", boss, 0, 0, false).transform;

			GameObject lightning = Obj("Lightning", boss);
			lightning.transform.localPosition = Vector3.zero;
			lightning.transform.localScale = new Vector3(5, 5, 1);
			for (int i = 0; i < 4; i++)
			{
				float rad = i * Mathf.PI / 2;
				GameObject bolt = Child("Bolt" + (i + 1), lightning, 1.6f * Mathf.Cos(rad), 1.6f * Mathf.Sin(rad));
				bolt.Box(0.6f, 0.6f, true);
				bolt.AddComponent<ThunderSkill>();
			}
			lightning.SetActive(false);
			b.Lightning = lightning.transform;
			GameObject electric = Effect("Electric", boss).gameObject;
			electric.transform.localPosition = Vector3.zero;
			electric.SetActive(false);
			b.Electric = electric.transform;

			GameObject ball = Effect("ChargingBall").gameObject;
			ball.transform.position = new Vector3(0, 0, -1);
			ball.Box(0.6f, 0.6f, true);
			ball.AddComponent<LightnightChargingBall>();
			Child("Spark", ball, 0, 0).AddComponent<CFX2_AutoRotate>().speed = new Vector3(0, 0, 180);
			ball.SetActive(false);
			b.ChargingBall = ball.transform;

			GameObject box = Obj("ThunderSkillBox");
			box.Box(1.2f, 1.2f, true);
			box.AddComponent<ThunderSkill>();
			box.SetActive(false);
			b.ThunderSkillBox = box.transform;
			Effect("ThunderSkill");
			GameObject marker = Obj("ThunderLight");
			marker.transform.position = new Vector3(0, 0, -1);
			marker.Sprite();
			Child("Ring", marker, 0, 0).AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
			marker.SetActive(false);
			b.ThunderLight = marker.transform;

			Effect("HitShield");
			Effect("HitSword");
			Effect("Explosion");
		}
	}
}
