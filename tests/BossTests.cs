/*
 * Plays the four boss fights, the lose screen and the effect helpers frame by frame through the
 * GameTest harness, then checks the boss scripts' public state, the hero's points, the sound,
 * music and scene lines in Log, and the drawn GUI. Each fact calls Start with a scene's name and
 * then advances it with "wait N" and "key ..." commands passed to Do. Until polls a condition
 * between frames with a frame limit. Place and the grid walk helpers (Cell, Walk, WalkTo) put the
 * hero where a rule can be tested. The fight helpers ToTheStunnedBossHand, ShieldTheShotGoingDown
 * and ShieldTheCharge build on them and are shared between the full fights and the rule facts.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

/// <summary>The four bosses, the lose screen, and the effect helpers. Fights are driven
/// through the scenes' own scripts; where typed input would take too long the test places the hero
/// or sets a public field.</summary>
public class BossTests : GameTest
{
	/// <summary>
	/// Expression-bodied, so each use looks the hero up again; after the retry button reloads the
	/// scene, Hero already names the new hero.
	/// </summary>
	static HeroAction Hero => Script<HeroAction>("Hero");
	static Transform T(string name) => Find(name).transform;
	static Vector3 ScreenOf(Transform t) => Camera.main.WorldToScreenPoint(t.position);

	/// <summary>
	/// Checks done before every frame, so a condition that already holds costs no frame. It waits
	/// at most frames frames: when done is still false at i == frames, the assertion fails. With
	/// frames 300, for example, 300 frames are waited before the check that can fail.
	/// </summary>
	void Until(Func<bool> done, int frames)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < frames, "not within " + frames + " frames");
			Do("wait 1");
		}
	}

	/// <summary>Puts the hero at a point, facing a way, as a move would.</summary>
	static void Place(Vector3 p, HeroAction.Direction facing)
	{
		// Only p's x and y are used; z is always set to -5.
		Hero.transform.position = new Vector3(p.x, p.y, -5);
		Hero.facingDir = facing;
	}

	// ---- Boss01: RockMap moves the hero a cell a step ----

	(int col, int row) Cell(Transform t)
	{
		Vector3 s = ScreenOf(t);
		// Screen cells are 40 pixels square. Columns start at x = 20 and rows count downward from
		// y = 475. For example, screen (100, 395) gives column round(80/40) = 2 and row
		// round(80/40) = 2.
		return ((int)Math.Round((s.x - 20) / 40), (int)Math.Round((475 - s.y) / 40));
	}

	void Walk(int cols, int rows)
	{
		// Columns come first, then rows, with 20 frames after each key press. A positive row count
		// presses DownArrow because Cell numbers rows downward on screen.
		for (int i = 0; i < Math.Abs(cols); i++) Do("key " + (cols > 0 ? "RightArrow" : "LeftArrow"), "wait 20");
		for (int i = 0; i < Math.Abs(rows); i++) Do("key " + (rows > 0 ? "DownArrow" : "UpArrow"), "wait 20");
	}

	void WalkTo(int col, int row)
	{
		// The move is relative to the hero's current cell, so a cell rounded off by Cell carries
		// into the walk.
		var (c, r) = Cell(T("Hero"));
		Walk(col - c, row - r);
	}

	/// <summary>Waits for the stun and walks next to the boss's left hand (RockMap stops the hero up
	/// to a frame's travel past a cell, so it comes in from the hand's side).</summary>
	BossRockAction ToTheStunnedBossHand()
	{
		BossRockAction boss = Script<BossRockAction>("RockBoss");
		Until(() => boss.action == BossRockAction.Action.GetHit, 2500);
		var (col, row) = Cell(boss.LeftHand);
		// Compares the hand's screen x with its cell's centre. For example, a hand at x = 235
		// rounds to column 5, whose centre is 220, so side is 1: the hero walks to column 4 and
		// then steps right.
		int side = ScreenOf(boss.LeftHand).x > col * 40 + 20 ? 1 : -1;
		WalkTo(col - side, row);
		Walk(side, 0);
		return boss;
	}

	[Fact]
	public void Boss01DropsWhileTheCameraShakesAttacksIsStunnedAndFallsToItsOwnThrownHand()
	{
		Start("Boss01");
		Assert.Contains("music: Battle3", Log);
		BossRockAction boss = Script<BossRockAction>("RockBoss");
		Transform cam = T("Main Camera");
		bool shook = false;
		// shook accumulates across the polled frames, so any frame with the camera off x = 0
		// before the boss starts moving counts.
		Until(() => { shook |= cam.position.x != 0; return boss.action == BossRockAction.Action.Moving; }, 300);
		Assert.True(shook);
		Assert.Equal(0, cam.position.x);
		Assert.True(Hero.isControllable);
		float x = boss.transform.position.x;
		Do("wait 20");
		Assert.NotEqual(x, boss.transform.position.x);

		// Each stun: the left hand lifted and thrown up one column of rocks, two points a column;
		// the middle one last, whose throw goes on to the eye. At recovery the hand is back.
		Vector3 rest = boss.LeftHand.localPosition;
		// The middle column goes last: its throw reaches the eye for a third point, and the loop
		// stops there.
		foreach (int column in new[] { 0, 2, 1 })
		{
			ToTheStunnedBossHand();
			// The lift only takes effect late in the stun, once TimerCount is at most 250; the
			// rule fact shows that W earlier leaves status at None.
			Until(() => boss.TimerCount <= 250, 300);
			Do("key W", "wait 2");
			Assert.Equal(BossRockAction.Status.LeftHandLift, boss.status);
			// The column offset is the rounded screen distance from the hero to the chosen rock,
			// in 40-pixel cells.
			Walk((int)Math.Round((ScreenOf(boss.Rocks[column]).x - ScreenOf(T("Hero")).x) / 40), 0);
			// heard marks the log length, so only Damage3 sounds from this throw are counted
			// below.
			int heard = Log.Count, hp = boss.MonsterHP;
			Do("key W");
			// The MonsterHP == 0 case ends the wait for the middle throw, which finishes the fight
			// rather than returning the boss to None.
			Until(() => boss.status == BossRockAction.Status.None || boss.MonsterHP == 0, 100);
			Assert.Equal(column == 1 ? 3 : 2, Log.Skip(heard).Count(l => l == "sound: Damage3"));
			Assert.Equal(hp - (column == 1 ? 3 : 2), boss.MonsterHP);
			if (column == 1) break;
			Until(() => boss.action == BossRockAction.Action.Moving, 300);
			Assert.Equal(rest, boss.LeftHand.localPosition);
		}
		Assert.Contains("sound: Blow1", Log);
		Assert.Contains("sound: explode", Log);
		Assert.False(boss.gameObject.activeSelf);
		Assert.True(Script<ParticleSystem>("Explosion").isPlaying);
		Assert.NotNull(Find("sword"));

		// The hero walks to cell (9, 6). Afterward the sword is gone and victory music plays.
		WalkTo(9, 6);
		Assert.Null(Find("sword"));
		Assert.Contains("music: Victory1", Log);
		Until(() => Scene == "2_1", 160);
	}

	[Fact]
	public void Boss02ComesDownChasesDropsIceFlashesAndASwordOnTheFlashBringsItDown()
	{
		Start("Boss02");
		Assert.Contains("music: Battle2", Log);
		BossIceAction boss = Script<BossIceAction>("IceBoss");
		Until(() => boss.action == BossIceAction.Action.Moving, 400);
		// A screen y of at most 360 means the boss has come down into the arena.
		Assert.True(ScreenOf(boss.transform).y <= 360);
		// With 99 points, hits taken while waiting cannot end the run.
		Hero.PlayerHP = 99;
		float d = Vector2.Distance(boss.transform.position, Hero.transform.position);
		Do("wait 20");
		Assert.True(Vector2.Distance(boss.transform.position, Hero.transform.position) < d);

		Until(() => boss.action == BossIceAction.Action.Attack02, 3000);
		Assert.Contains("sound: IceHitGround", Log);
		Assert.NotNull(Find("FlashSkill"));
		// Stands the hero 2.3 units below the boss, facing up. With MonsterHP at 1, the single
		// strike on the flash must bring it to 0.
		Place(boss.transform.position - new Vector3(0, 2.3f, 0), HeroAction.Direction.Up);
		boss.MonsterHP = 1;
		Do("key A", "wait 2");
		Assert.Equal(BossIceAction.Action.GetHit, boss.action);
		Assert.Equal(0, boss.MonsterHP);
		Do("wait 100");
		Assert.False(boss.gameObject.activeSelf);
		Assert.True(Script<ParticleSystem>("Explosion").isPlaying);
		Place(T("shield").position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Null(Find("shield"));
		Assert.Contains("music: Victory1", Log);
		Until(() => Scene == "3_1", 160);
	}

	/// <summary>As the fire boss's shots leave, stands the hero in the path of the one going most
	/// nearly down from the first ring (a shot that comes back to 05–08 may turn again), shield up;
	/// returns the fireball it came from.</summary>
	FireBallAction ShieldTheShotGoingDown(BossFireAction boss)
	{
		// Picks the skill whose rotated up vector has the largest y. The shot travels along the
		// negated vector, so it is the one heading most nearly down. For example, up-vector y
		// values 0.5, -1, 0.9 and 0 pick index 2, whose shot has a y of -0.9.
		int i = Enumerable.Range(0, 4).OrderBy(k => (boss.Skills[k].rotation * Vector3.up).y).Last();
		Vector3 from = boss.FireBalls[i].position, away = -(boss.Skills[i].rotation * Vector3.up);
		// The hero is placed 3 units along the shot's path from its fireball and 0.6 units lower.
		// It holds the shield for 30 frames.
		Place(from + away * 3 - new Vector3(0, 0.6f, 0), HeroAction.Direction.Up);
		Do("key S 30", "wait 30");
		return boss.FireBalls[i].GetComponent<FireBallAction>();
	}

	[Fact]
	public void Boss03CirclesAndShootsItsFireballsAShieldedShotLightsOneAndTheSwordBreaksIt()
	{
		Start("Boss03");
		Assert.Contains("music: Battle4", Log);
		BossFireAction boss = Script<BossFireAction>("FireBoss");
		Transform ring = boss.FireRotator01;
		Until(() => Find("Flames") != null, 300);
		Hero.PlayerHP = 99;
		float angle = ring.eulerAngles.z;
		Do("wait 10");
		// Adding 360 before the modulo handles the wrap. For example, 350 then 20 gives (20 - 350
		// + 360) % 360 = 30 degrees in 10 frames, within 1 degree.
		Assert.Equal(30, (ring.eulerAngles.z - angle + 360) % 360, 1f);

		Until(() => Log.Contains("sound: Ice2"), 1500);
		Do("wait 5");
		Assert.All(boss.Skills, s => Assert.True(Vector2.Distance(s.position, boss.transform.position) > 2.6f));
		FireBallAction ball = ShieldTheShotGoingDown(boss);
		// The ball whose shot hit the shield is the lit one.
		Assert.True(ball.isInvisible);
		// With BossHP at 1, breaking the lit ball is enough to bring it to 0.
		boss.BossHP = 1;
		Place(ball.transform.position - new Vector3(0, 1, 0), HeroAction.Direction.Up);
		Do("key A", "wait 2");
		Assert.False(ball.gameObject.activeSelf);
		Assert.Equal(0, boss.BossHP);
		Assert.True(boss.isInvisible);
		Assert.True(Script<ParticleSystem>("FireHit").isPlaying);

		Do("wait 25"); // the sword is out for 0.4 s
		Place(boss.transform.position - new Vector3(0, 1.2f, 0), HeroAction.Direction.Up);
		// The hero strikes the boss and then waits 102 frames for the bow to appear.
		Do("key A", "wait 102");
		Assert.NotNull(Find("bow"));
		Place(T("bow").position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Contains("music: Victory1", Log);
		Until(() => Scene == "4_1", 160);
	}

	/// <summary>Waits for the lightning boss's charge (in a new Boss04, unless a boss is given) and
	/// stands the hero under it, shield up, as it aims.</summary>
	BossLightnightAction ShieldTheCharge(BossLightnightAction boss = null)
	{
		// Starts Boss04 only when no boss is given, so the second round reuses the running fight.
		if (boss == null)
		{
			Start("Boss04");
			boss = Script<BossLightnightAction>("LightningBoss");
			Hero.PlayerHP = 99;
		}
		// TimerCount must equal 101 exactly, which pins the hero's placement to one frame of the
		// charge.
		Until(() => boss.state == BossLightnightAction.State.Attack03 && boss.TimerCount == 101, 20000);
		Place(boss.transform.position - new Vector3(0, 3, 0), HeroAction.Direction.Up);
		Do("key S 20", "wait 1");
		return boss;
	}

	[Fact]
	public void Boss04ChargeOnTheShieldArrowSwordOnTheBallArrowAgainCostsAPointAndTheLastWins()
	{
		BossLightnightAction boss = ShieldTheCharge();
		Assert.Contains("music: Battle8", Log);
		// Twice: the first hit shrinks the boss away and brings it back at its size; the last wins.
		for (int round = 0; round < 2; round++)
		{
			if (round > 0) ShieldTheCharge(boss);
			Assert.Equal(BossLightnightAction.State.HitShield, boss.state);
			Assert.True(boss.isInvisible);
			Do("key D", "wait 40");
			Assert.Equal(BossLightnightAction.State.HitSword, boss.state);

			Until(() => boss.TimerCount < 145, 400);
			Transform ball = boss.ChargingBall;
			Place(ball.position - new Vector3(0, 1, 0), HeroAction.Direction.Up);
			Do("key A", "wait 2");
			Assert.False(ball.gameObject.activeSelf);
			Until(() => boss.state == BossLightnightAction.State.OutOfEnergy, 150);

			// In the second round BossHP is set to 1, so that arrow ends the fight.
			if (round > 0) boss.BossHP = 1;
			Place(boss.transform.position - new Vector3(0, 3, 0), HeroAction.Direction.Up);
			Do("key D", "wait 40");
			if (round > 0) break;
			// After the first round's arrow, one point is gone.
			Assert.Equal(4, boss.BossHP);
			float smallest = 1;
			// smallest keeps the least x scale seen until the boss moves again. It must dip below
			// 0.01 and end back at 0.2.
			Until(() => { smallest = Math.Min(smallest, boss.transform.localScale.x); return boss.state == BossLightnightAction.State.Moving; }, 150);
			Assert.True(smallest < 0.01f);
			Assert.Equal(0.2f, boss.transform.localScale.x, 0.01f);
		}
		Assert.Equal(0, boss.BossHP);
		Assert.Contains("music: Victory1", Log);
		Until(() => Scene == "Continue", 160);
	}

	[Fact]
	public void TheHeroWalksToTheScreenLimitsShowsHeartsAndAtNoHeartsTheLoseScreenOffersRetryMenuAndPage()
	{
		Start("Boss02");
		BossIceAction boss = Script<BossIceAction>("IceBoss");
		Until(() => Hero.isControllable, 400);
		// Holding right and up for 200 frames each stops the hero at the screen limits: 740 and
		// 400 pixels, within 3.
		Do("key RightArrow 200", "key UpArrow 200");
		Assert.Equal(740, ScreenOf(Hero.transform).x, 3f);
		Assert.Equal(400, ScreenOf(Hero.transform).y, 3f);
		Assert.Equal(5, GUI.LastFrame.Count(d => d.text == "Heartful"));

		// Touching the boss costs one point. A second loss does not come for at least 145 more
		// frames, then comes within the next 10.
		Place(boss.transform.position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(4, Hero.PlayerHP);
		Do("wait 145");
		Assert.Equal(4, Hero.PlayerHP);
		Do("wait 10");
		Assert.Equal(3, Hero.PlayerHP);
		Assert.Equal(3, GUI.LastFrame.Count(d => d.text == "Heartful"));
		Hero.PlayerHP = 1;
		Until(() => Hero.PlayerHP == 0, 200);
		// At no hearts time stops: timeScale is 0 until retry restores 1.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Find("HeroDead"));
		Assert.Null(Find("Control"));
		Assert.Null(Find("ButtonPause"));
		Assert.Contains("sound: HeroVoiceDead", Log);

		Press("fanpage");
		Assert.Equal("open URL: https://fanpage.example/", Log.Last());
		Press("retry");
		// The retry button reloads Boss02, so the scene line appears a second time.
		Assert.Equal(2, Log.Count(l => l == "scene: Boss02"));
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("HeroDead"));

		Hero.PlayerHP = 1;
		// GetHit is called directly at 1 point to reach the lose screen again without a fight.
		Hero.GetHit();
		Do("wait 1");
		Press("menu");
		Assert.Equal("MainMenu", Scene);
		Press("rate");
		// The rate button's URL only shows in the log after some frames, so 25 are waited.
		Do("wait 25");
		Assert.Contains("open URL: market://details?id=com.example.dungeon", Log);
	}

	// ---- the rules the fights rest on ----

	[Fact]
	public void RockBossHurtsOnlyWhenNotStunnedLiftsLateInTheStunWaitsForItsHandAndTakesTheEyeOnlyLast()
	{
		Start("Boss01");
		BossRockAction boss = Script<BossRockAction>("RockBoss");
		Until(() => boss.action == BossRockAction.Action.Moving, 300);
		Vector3 home = Hero.transform.position;
		// Contact with the moving boss costs a point from five.
		Place(boss.transform.position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(4, Hero.PlayerHP);
		Place(home, HeroAction.Direction.Up);

		Until(() => boss.action == BossRockAction.Action.GetHit, 2500);
		Place(boss.transform.position, HeroAction.Direction.Up);
		Do("wait 2");
		// Contact during the stun costs nothing.
		Assert.Equal(4, Hero.PlayerHP);
		Place(boss.LeftHand.position, HeroAction.Direction.Up);
		Do("key W", "wait 2");
		// W pressed while TimerCount is above 250 lifts nothing.
		Assert.True(boss.TimerCount > 250);
		Assert.Equal(BossRockAction.Status.None, boss.status);
		Place(home, HeroAction.Direction.Up);
		// The boss is already stunned, so the helper's wait returns at once and only the walk
		// happens.
		ToTheStunnedBossHand();
		Until(() => boss.TimerCount <= 250, 300);
		Do("key W", "wait 2");
		// The stun timer runs out below 0, yet the boss stays in GetHit while its hand is lifted.
		Until(() => boss.TimerCount < 0, 300);
		Assert.Equal(BossRockAction.Action.GetHit, boss.action);

		// Thrown up the middle column, the hand takes its two rocks and passes the eye while other
		// points remain.
		Walk(2, 0);
		Do("key W", "wait 60");
		Assert.Equal(5, boss.MonsterHP);
		// The two middle-column rocks are gone and the others remain.
		Assert.Equal(new[] { true, false, true, true, false, true, true }, boss.Rocks.Select(r => r.gameObject.activeSelf));
		Assert.Equal(2, boss.Speed);
		Until(() => boss.action == BossRockAction.Action.Moving, 100);
		Assert.True(Hero.isControllable);
	}

	[Fact]
	public void IceAndTheFlashHurtTheHeroTheFlashEndsOnItsOwnAndStrikesDuringTheStunAreIgnored()
	{
		Start("Boss02");
		BossIceAction boss = Script<BossIceAction>("IceBoss");
		Hero.PlayerHP = 99;
		// Finds a child of IceSkill, other than the holder, that is at full scale and above screen
		// y 250, so it is still falling.
		Transform Falling() => Find("IceSkill")?.GetComponentsInChildren<Transform>().FirstOrDefault(p => p.name != "IceSkill" && p.localScale.x >= 1 && ScreenOf(p).y > 250);
		Until(() => Hero.isInvisible && Falling() != null, 3000);
		int hp = Hero.PlayerHP;
		Place(Falling().position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(hp - 1, Hero.PlayerHP);

		var last = boss.action;
		// The hero keeps to the far side of the boss, out of its reach and the ice's, till a flash begins.
		Until(() =>
		{
			Place(new Vector3(boss.transform.position.x > 0 ? -7.5f : 7.5f, -4, 0), HeroAction.Direction.Up);
			// begun is true only on the frame the action changes to Attack02, because last holds
			// the previous frame's action.
			bool begun = boss.action == BossIceAction.Action.Attack02 && last != boss.action;
			last = boss.action;
			return begun && Hero.isInvisible;
		}, 6000);
		FlashSkill flash = Script<FlashSkill>("FlashSkill");
		hp = Hero.PlayerHP;
		Place(boss.transform.position - new Vector3(0, 1.6f, 0), HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(hp - 1, Hero.PlayerHP);
		Place(boss.transform.position - new Vector3(0, 2.3f, 0), HeroAction.Direction.Up);
		boss.MonsterHP = 3;
		// Two strikes 25 frames apart cost one point only (3 to 2), since the second lands during
		// the stun.
		Do("key A", "wait 25", "key A", "wait 2");
		Assert.Equal(2, boss.MonsterHP);
		Until(() => flash.isFinish, 100);
		Assert.Null(Find("FlashSkill"));
		Until(() => boss.action == BossIceAction.Action.Moving, 100);
		// After the flash the boss moves at speed 1.5 in its Rage state.
		Assert.Equal(1.5f, boss.Speed);
		Assert.Equal("Rage", boss.GetComponent<Animator>().state);
	}

	[Fact]
	public void FireballsHurtUntilLitOnlyLitOnesBreakAndAtEightTheStruckBossRestoresThemAndComesDownAgain()
	{
		Start("Boss03");
		BossFireAction boss = Script<BossFireAction>("FireBoss");
		Hero.PlayerHP = 99;
		Until(() => Log.Contains("sound: Ice2"), 1500);
		FireBallAction lit = ShieldTheShotGoingDown(boss);
		// The unlit ball is the first of the boss's fireballs whose isInvisible is false.
		FireBallAction unlit = boss.FireBalls.Select(f => f.GetComponent<FireBallAction>()).First(f => !f.isInvisible);
		Assert.True(lit.isInvisible);

		Until(() => Hero.isInvisible, 150);
		int hp = Hero.PlayerHP;
		Place(lit.transform.position, HeroAction.Direction.Up);
		Do("wait 2");
		// Touching the lit ball costs nothing.
		Assert.Equal(hp, Hero.PlayerHP);
		Place(boss.transform.position - new Vector3(0, 1.2f, 0), HeroAction.Direction.Up);
		Do("key A", "wait 25");
		Place(unlit.transform.position - new Vector3(0, 1, 0), HeroAction.Direction.Up);
		Do("key A", "wait 25");
		Assert.True(unlit.gameObject.activeSelf);
		// Striking the unlit ball neither breaks it nor lowers BossHP from 12.
		Assert.Equal(12, boss.BossHP);
		Assert.DoesNotContain("sound: Break", Log);
		Place(unlit.transform.position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(hp - 1, Hero.PlayerHP);

		// From 9, breaking a lit ball brings BossHP to 8, the point where the boss restores its
		// balls.
		boss.BossHP = 9;
		Place(lit.transform.position - new Vector3(0, 1, 0), HeroAction.Direction.Up);
		Do("key A", "wait 25");
		Assert.Equal(8, boss.BossHP);
		Assert.True(boss.isInvisible);
		// The flames stop looping once the boss is struck at eight.
		Assert.All(boss.Flames.Cast<Transform>(), f => Assert.False(f.particleSystem.loop));
		Place(boss.transform.position - new Vector3(0, 1.2f, 0), HeroAction.Direction.Up);
		Do("key A", "wait 101");
		Assert.All(boss.FireBalls, f => Assert.True(f.gameObject.activeSelf));
		// Within 101 frames of the strike, every ball is back and the boss sits at y 6, within
		// 0.05.
		Assert.Equal(6, boss.transform.position.y, 0.05f);
		Assert.True(Script<ParticleSystem>("ExplodeEffect").isPlaying);
		Until(() => ScreenOf(boss.transform).y <= 360, 300);
		Do("wait 2");
		Assert.False(boss.isInvisible);
		Assert.All(boss.FireBalls, f => Assert.False(f.GetComponent<FireBallAction>().isInvisible));
	}

	[Fact]
	public void TheFireBossAlsoDrawsItsFireballsInOrPushesThemOut()
	{
		Start("Boss03");
		BossFireAction boss = Script<BossFireAction>("FireBoss");
		Hero.PlayerHP = 99;
		Until(() => Log.Contains("sound: Darkness3"), 1500);
		float reach = Vector2.Distance(boss.FireBalls[0].position, boss.transform.position);
		Do("wait 50");
		// The distance from the boss to the first ball changes by more than 0.5 within 50 frames
		// of the Darkness3 sound.
		Assert.True(Math.Abs(Vector2.Distance(boss.FireBalls[0].position, boss.transform.position) - reach) > 0.5f);
	}

	[Fact]
	public void LightningBossThunderStrikesWhereItsMarkerWasAndItsLightningHurts()
	{
		Start("Boss04");
		BossLightnightAction boss = Script<BossLightnightAction>("LightningBoss");
		Hero.PlayerHP = 99;
		Until(() => Find("Lightning") != null && Hero.isInvisible, 5000);
		int hp = Hero.PlayerHP;
		Place(T("Bolt1").position, HeroAction.Direction.Up);
		Do("wait 2");
		Assert.Equal(hp - 1, Hero.PlayerHP);

		// Waits for an Attack01 frame with TimerCount below 500 whose remainder by 50 is 2, so the
		// marker is freshly placed when the hero steps onto it.
		Until(() => boss.state == BossLightnightAction.State.Attack01 && boss.TimerCount % 50 == 2 && boss.TimerCount < 500 && Hero.isInvisible, 5000);
		hp = Hero.PlayerHP;
		Vector3 mark = boss.ThunderLight.position;
		Place(mark, HeroAction.Direction.Up);
		Do("wait 1");
		// The strike lands at the marker's position taken a frame earlier, not at the hero.
		Assert.Equal(mark, T("ThunderSkillBox").position);
		Assert.True(Script<ParticleSystem>("ThunderSkill").isPlaying);
		Do("wait 2");
		Assert.Equal(hp - 1, Hero.PlayerHP);
	}

	[Fact]
	public void LightningBossTakesArrowsOnlyWhenSpentAndRecoversWhenItsBallComesBack()
	{
		BossLightnightAction boss = ShieldTheCharge();
		Do("key D", "wait 40");
		Assert.Equal(BossLightnightAction.State.HitSword, boss.state);
		Assert.False(boss.isInvisible);
		Do("key D", "wait 50");
		Assert.Equal(BossLightnightAction.State.HitSword, boss.state);
		// Arrows during HitSword leave BossHP at 5.
		Assert.Equal(5, boss.BossHP);

		Until(() => boss.state != BossLightnightAction.State.HitSword, 500);
		Assert.Equal(BossLightnightAction.State.Moving, boss.state);
		Assert.False(boss.ChargingBall.gameObject.activeSelf);
		Assert.Equal(5, boss.BossHP);
	}

	[Fact]
	public void EffectHelpersShakeSpinDriftAndRemoveSpentEffects()
	{
		Start("Boss01");
		Transform cam = T("Main Camera");
		Find("Main Camera").GetComponent<CameraShake>().ShakeInTime(0.5f);
		var xs = Enumerable.Range(0, 3).Select(_ => { Do("wait 1"); return cam.position.x; }).ToArray();
		// A 0.5 s shake moves the camera x to 0.1, then -0.1, then 0 over three frames. The values
		// are rounded to 3 places to absorb float error.
		Assert.Equal(new[] { 0.1f, -0.1f, 0f }, xs.Select(v => (float)Math.Round(v, 3)));
		Do("wait 25");
		Assert.Equal(0, cam.position.x);

		// ShurikenThreadFix started the dust a frame after it woke; spent after its 5 s, each cloud
		// goes, then the holder.
		ParticleSystem dust1 = Script<ParticleSystem>("Dust1");
		Assert.True(dust1.isPlaying && dust1.enableEmission);
		Do("wait 200");
		Assert.True(dust1.IsAlive());
		Until(() => Find("Dust1") == null, 100);
		Assert.Null(Find("Dust2"));
		Assert.NotNull(Find("QuakeDust"));
		Do("wait 1");
		// The holder goes one frame after both clouds.
		Assert.Null(Find("QuakeDust"));

		GameObject sword = Script<BossRockAction>("RockBoss").sword;
		sword.SetActive(true);
		Vector3 start = T("Sparkle").position;
		Do("wait 50");
		Vector3 moved = T("Sparkle").position - start;
		// The sparkle drifts up and right by at most 0.5 units in 50 frames, and its z does not
		// change.
		Assert.True(moved.magnitude > 0 && moved.magnitude <= 0.5f && moved.x >= 0 && moved.y >= 0 && moved.z == 0);

		Start("Boss02");
		var turns = Engine.AllObjects.Where(g => g.name == "Shards").Select(g => g.transform.eulerAngles).ToList();
		Assert.Equal(9, turns.Count);
		// All nine shards are turned about z only, with angles in [0, 360), and not all by the
		// same angle.
		Assert.All(turns, e => Assert.True(e.x == 0 && e.y == 0 && e.z >= 0 && e.z < 360));
		Assert.True(turns.Select(e => e.z).Distinct().Count() > 1);

		Start("Boss03");
		Transform boss = T("FireBoss"), ember = T("Ember");
		Do("wait 50");
		Vector3 off = ember.position - boss.position;
		// The ember keeps 1.2 units from the boss in the x-z plane at the boss's height. After 50
		// frames its angle is 51 × 1.8 = 91.8 degrees, within 0.5.
		Assert.Equal(1.2f, new Vector2(off.x, off.z).magnitude, 0.01f);
		Assert.Equal(0, off.y, 0.01f);
		Assert.Equal(51 * 1.8, Math.Atan2(-off.z, off.x) * 180 / Math.PI, 0.5);

		Start("Boss04");
		BossLightnightAction b = Script<BossLightnightAction>("LightningBoss");
		b.ThunderLight.gameObject.SetActive(true);
		b.ChargingBall.gameObject.SetActive(true);
		Do("wait 50");
		Assert.Equal(90, T("Ring").eulerAngles.z, 0.5f);
		Assert.Equal(180, T("Spark").eulerAngles.z, 0.5f);

		UnityEngine.Sprite sprite = Script<SpriteRenderer>("Hero").sprite;
		new DrawObject(200, 120, sprite, Camera.main).Draw();
		// The drawn object is taken as the last in AllObjects.
		GameObject drawn = Engine.AllObjects.Last();
		Assert.Same(sprite, drawn.GetComponent<SpriteRenderer>().sprite);
		// Drawing at screen (200, 120) puts the sprite where the camera maps it back to that
		// point, 9 units in front of the camera.
		Assert.Equal(new Vector3(200, 120, 9), Camera.main.WorldToScreenPoint(drawn.transform.position));
	}
}
