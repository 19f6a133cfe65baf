// The host's stage scenes: the in-game part that stages and bosses share (hero, touch controls,
// pause, save slots, retry), and the four dungeons' stages on their map scripts.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void RegisterStages()
		{
			for (int d = 1; d <= 4; d++)
				for (int s = 1; s <= 9; s++)
				{
					string name = d + "_" + s;
					Engine.AddScene(name, () => Stage(name));
				}
		}

		static UnityEngine.Sprite HeroFrame => Resources.LoadAll<UnityEngine.Sprite>("Textures/Hero")[0];

		/// <summary>The screen pixel (y from the top) where the map scripts stand the hero on cell (9, 9).</summary>
		const float StartX = 9 * 40 + 20, StartY = 480 - (475 - 9 * 40);

		/// <summary>Unity's UI layer: the on-screen buttons' colliders take clicks and touches, and the
		/// layer collision matrix keeps them out of the game's contacts.</summary>
		const int UILayer = 5;

		/// <summary>A pad button or an action button of Control: a sprite and a collider.</summary>
		static GameObject Pad(string name, GameObject parent, float x, float y, float size)
		{
			GameObject g = Obj(name, parent).At(x, y, -9);
			g.Sprite();
			g.Box(size, size);
			g.layer = UILayer;
			return g;
		}

		static T ControlButton<T>(GameObject control, string name, float x, float y) where T : Component
		{
			GameObject g = Pad(name, control, x, y, 1.4f);
			g.transform.localScale = new Vector3(0.6f, 0.6f, 1);
			g.GetComponent<BoxCollider2D>().size = new Vector2(2.4f, 2.4f);
			T t = g.AddComponent<T>();
			foreach (string f in new[] { "Click", "NoClick", "NoActive" })
				typeof(T).GetField(f).SetValue(t, Blank(name + f));
			return t;
		}

		/// <summary>What stage and boss scenes share; returns the hero. With d4, the hero walks by MovementD4.</summary>
		static GameObject InGame(bool d4 = false)
		{
			Common();
			// Created first, so its Escape runs before the pause menu's in the same frame.
			ScreenManager screens = Obj("ScreenManager").AddComponent<ScreenManager>();
			Obj("ButtonManager").AddComponent<ButtonManager>();

			// The pad in the lower left, the action buttons in the lower right.
			GameObject control = Obj("Control").At(110, 370, -9);
			Control c = control.AddComponent<Control>();
			c.up = Blank("PadUp"); c.down = Blank("PadDown");
			// As the scene holds them: no direction and no action before the first touch.
			c.Direction = Control.Naviga.NONE; c.Act = Control.HeroAction.None;
			Pad("DU", control, 110, 320, 1);
			Pad("DD", control, 110, 420, 1);
			Pad("DL", control, 60, 370, 1);
			Pad("DR", control, 160, 370, 1);
			c.U = Obj("U", control).At(110, 320, -9); c.U.Sprite("PadUp");
			c.D = Obj("D", control).At(110, 420, -9); c.D.Sprite("PadUp");
			c.L = Obj("L", control).At(60, 370, -9); c.L.Sprite("PadUp");
			c.R = Obj("R", control).At(160, 370, -9); c.R.Sprite("PadUp");
			c.J = Obj("J", control).At(110, 370, -9); c.J.Sprite();
			c.Hand = ControlButton<HandButton>(control, "HandButton", 740, 420).gameObject;
			c.Hand.GetComponent<HandButton>().Activated = true;
			c.Sword = ControlButton<SwordButton>(control, "SwordButton", 660, 420).gameObject;
			c.Shield = ControlButton<ShieldButton>(control, "ShieldButton", 740, 340).gameObject;
			c.Crossbow = ControlButton<CrossbowButton>(control, "CrossbowButton", 660, 340).gameObject;

			GameObject pauseButton = Obj("ButtonPause");
			GameObject pause = Obj("PauseMenu", null, false);
			GameObject save = Obj("SaveScreen", null, false);
			GameObject retry = Obj("Retry", null, false);

			GameObject hero = Obj("Hero").At(StartX, StartY, -5);
			hero.AddComponent<SpriteRenderer>().sprite = HeroFrame;
			hero.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Hero");
			hero.Box(0.6f, 0.6f);

			GameObject slots = SlotPanel((g, buttons, avatar) =>
			{
				SaveSlot s = g.AddComponent<SaveSlot>();
				s._pauseMenu = pause; s._btnPause = pauseButton; s.button = buttons; s.hero = avatar; s.SaveSlots = g.transform.parent.gameObject;
			}, "CheckLoadObj");
			// In game the slots sit right of the pause menu's buttons (a click that saves and
			// reopens the pause menu must not press its button too), and in front of the hero.
			slots.transform.position = new Vector3(4.5f, 0, -6);

			ButtonPause bp = pauseButton.AddComponent<ButtonPause>();
			bp._pause = Style("pause"); bp._reset = Style("reset"); bp._pauseMenu = pause; bp.retry = retry;
			PauseMenu pm = pause.AddComponent<PauseMenu>();
			pm._back = Style("back"); pm._save = Style("save"); pm._load = Style("load"); pm._mainMenu = Style("mainmenu");
			pm._sound = Style("sound", "Textures/MenuItems/SoundOn"); pm._music = Style("music", "Textures/MenuItems/MusicOn");
			pm._btnPause = pauseButton; pm._btnSaveLoad = slots; pm.control = control; pm.saveScreen = save;
			SaveScreen ss = save.AddComponent<SaveScreen>();
			ss._yes = Style("yes"); ss._no = Style("no"); ss._cancel = Style("cancel"); ss._btnSaveSlot = slots; ss.menupause = pause;
			Retry r = retry.AddComponent<Retry>();
			r._yes = Style("yes"); r._no = Style("no"); r.control = control; r.buttonpause = pauseButton;
			screens._pauseMenu = pause; screens.buttonpause = pauseButton;

			if (d4)
			{
				// A body, so that walls, closed barriers, lit traps and the door stop it; its box sits on
				// the cell that MovementD4 reads, below the hero's position.
				hero.AddComponent<Rigidbody2D>();
				hero.GetComponent<BoxCollider2D>().offset = new Vector2(0, -15 / 48f);
				MovementD4 m = hero.AddComponent<MovementD4>();
				m.MoveSpeed = 2.5f; m.facingDir = MovementD4.Direction.Up;
				return hero;
			}
			HeroAction h = hero.AddComponent<HeroAction>();
			h.isControllable = true;
			h.MoveSpeed = 2.5f;
			h.facingDir = HeroAction.Direction.Up;
			h.LimitedMovement = new Rect(1, 1, 0, 2);
			h.Heartful = Resources.Load<Texture2D>("Textures/Blank"); h.Heartless = h.Heartful;
			string[] sides = { "Up", "Down", "Left", "Right" };
			Vector3[] offsets = { new Vector3(0, 0.6f, 0), new Vector3(0, -0.6f, 0), new Vector3(-0.6f, 0, 0), new Vector3(0.6f, 0, 0) };
			for (int i = 0; i < 4; i++)
				foreach (string kind in new[] { "Sword", "Shield", "Arrow" })
				{
					GameObject part = Obj(kind + sides[i], hero);
					part.transform.localPosition = kind == "Arrow" ? Vector3.zero : offsets[i];
					part.Sprite();
					part.Box(0.8f, 0.8f, true);
					if (kind == "Arrow") part.AddComponent<Arrows>();
					part.SetActive(false);
					typeof(HeroAction).GetField(kind + sides[i]).SetValue(h, part.transform);
				}
			return hero;
		}

		/// <summary>Stage d_s: the map of its dungeon, the hero on the start cell.</summary>
		static void Stage(string name)
		{
			GameObject hero = InGame(name[0] == '4');
			GameObject map = Obj("Map");
			switch (name[0])
			{
				case '1':
					RockMap rock = map.AddComponent<RockMap>();
					rock.Hero = hero.transform; rock.CurrentPosition = new Vector2(9, 9); rock.Speed = 2.5f; rock.facedir = HeroAction.Direction.Up;
					if (name == "1_1") Tutorial(hero);
					break;
				case '2':
					IceMap ice = map.AddComponent<IceMap>();
					ice.Hero = hero.transform; ice.CurrentPosition = new Vector2(9, 9); ice.Speed = 2.5f;
					break;
				case '3':
					FireMap fire = map.AddComponent<FireMap>();
					fire.Hero = hero.transform; fire.CurrentPosition = new Vector2(9, 9); fire.Speed = 2.5f; fire.Default2ndSprite = Blank("Ground2");
					break;
				default:
					map.AddComponent<DrawMapD4>();
					D4Buttons();
					break;
			}
		}

		/// <summary>The D4 action buttons: the GUITexture one in the lower right corner, and the sprite one.</summary>
		static void D4Buttons()
		{
			GameObject act = Obj("Act_ButtonD4");
			act.AddComponent<GUITexture>();
			Act_ButtonD4 a = act.AddComponent<Act_ButtonD4>();
			// Blank textures named for the button's looks: at rest, released and pressed.
			a.T = new Texture2D(1, 1) { name = "ActButton" };
			a.T1 = new Texture2D(1, 1) { name = "ActButtonUp" };
			a.T2 = new Texture2D(1, 1) { name = "ActButtonDown" };
			GameObject button = Pad("ActionButton", null, 580, 420, 1.2f);
			button.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			ActionButton b = button.AddComponent<ActionButton>();
			b.T = Blank("ActionClick"); b.T1 = Blank("ActionNoClick");
		}

		/// <summary>The 1_1 tutorial: three panels waiting off the right edge of the screen.</summary>
		static void Tutorial(GameObject hero)
		{
			GameObject g = Obj("Tutorial");
			Tutorial t = g.AddComponent<Tutorial>();
			t.Hero = hero; t.CheckSettingActive = false; t.T = Blank("TutorialT"); t.UP = Blank("TutorialUP");
			t.Navigation = Panel("Navigation", g); t.Interact = Panel("Interact", g); t.Gameplay = Panel("Gameplay", g);
		}

		static Transform Panel(string name, GameObject parent)
		{
			GameObject p = Obj(name, parent);
			p.transform.position = new Vector3(20, 0, -8);
			p.Sprite();
			return p.transform;
		}
	}
}
