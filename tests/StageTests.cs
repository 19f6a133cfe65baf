/*
 * Plays the stages through keys, clicks and held touches, then checks the hero, the map arrays,
 * the pad, the menus and the saved prefs. Walk turns short move strings into key presses spaced by
 * the frames one step takes. The grid dungeons are read through Tile(x, y) on Map. The fourth
 * dungeon is read through TileD4(row, col), and the hero's cell there is computed from its screen
 * position. Touch tests queue a held touch with Input.HoldTouch, then step frames and read the
 * Control component. Many checks rest on exact frame counts, so changing a wait shifts what a test
 * sees.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stages: touch controls, the hero, the in-game menus, the four dungeons and the
/// tutorial; then the rules that these rest on: map rules, blocked moves, edge cases of the pad.</summary>
public class StageTests : GameTest
{
	/// <summary>Steps of one cell: "U", "D", "L", "R" (an arrow key) or "W", "A" (an action key), each
	/// pressed for a frame and given the 30 frames that a step takes, with a count ("L4"); "." waits
	/// 40 frames more, for a ride or a slide.</summary>
	void Walk(string moves)
	{
		foreach (string m in moves.Split(' '))
		{
			// A dot sends no key; it only lets a ride or a slide finish.
			if (m == ".") { Do("wait 40"); continue; }
			// Any letter other than the four arrows is sent as the key of that letter, so "W"
			// sends key W.
			string key = m[0] switch { 'U' => "UpArrow", 'D' => "DownArrow", 'L' => "LeftArrow", 'R' => "RightArrow", _ => m.Substring(0, 1) };
			// The key's frame plus 29 waited frames make the 30 frames of one step. "L4" repeats
			// this four times, and a bare letter does it once.
			for (int i = m.Length > 1 ? int.Parse(m.Substring(1)) : 1; i > 0; i--) Do("key " + key, "wait 29");
		}
	}

	/// <summary>
	/// Indexed [x, y], while TileD4 is indexed [row, col]. Swapping the two orders reads the wrong
	/// cell.
	/// </summary>
	static int Tile(int x, int y) => Script<Map>("Map").MapTileArray[x, y];
	static int TileD4(int row, int col) => Script<MapD4>("Map").MapTileArray[row, col];
	static Control Pad => Script<Control>("Control");
	static string Sprite(string name) => Script<SpriteRenderer>(name).sprite.name;
	static bool Active(string name) => Find(name) != null;
	static float HeroY => Find("Hero").transform.position.y;

	/// <summary>The D4 hero's cell (row, col), read from the screen as MovementD4 reads it.</summary>
	static (int, int) CellD4()
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Find("Hero").transform.position);
		// Rows count down from 11 in 40-pixel bands that start 20 pixels up; columns count from
		// the left in 40-pixel bands. A hero drawn at (100, 300) is in row 11 - floor(280 / 40) =
		// 4 and column floor(100 / 40) = 2.
		return (11 - (int)System.MathF.Floor((p.y - 20) / 40), (int)System.MathF.Floor(p.x / 40));
	}

	// ---- touch controls ----

	[Fact]
	public void ATouchOnThePadSetsTheDirectionPressesItsArrowAndTheKnobFollowsWithinItsCircle()
	{
		Start("2_2");
		// The touch is held for 3 frames, and the direction is read on the second frame.
		Input.HoldTouch(130, 340, 3);
		Do("wait 2");
		Assert.Equal(Control.Naviga.UP, Pad.Direction);
		Assert.Equal("PadDown", Sprite("U"));
		Assert.Equal("PadUp", Sprite("L"));
		Vector3 j = Find("J").transform.localPosition;
		// The knob's offset is the touch's offset scaled by 1/48: 20 across and 30 up for this
		// touch.
		Assert.Equal(20 / 48f, j.x, 3);
		Assert.Equal(30 / 48f, j.y, 3);
		// Once the touch ends, the direction clears, the knob returns to zero and the one step
		// taken leaves the hero at (9, 8).
		Do("wait 30");
		Assert.Equal(Control.Naviga.NONE, Pad.Direction);
		Assert.Equal("PadUp", Sprite("U"));
		Assert.Equal(Vector3.zero, Find("J").transform.localPosition);
		Assert.Equal(new Vector2(9, 8), Script<IceMap>("Map").CurrentPosition);

		Input.HoldTouch(110, 300, 3);
		Do("wait 2");
		// A touch farther out, straight above the centre, is held to the circle: the knob has
		// length 1 and x 0.
		Assert.Equal(1, Find("J").transform.localPosition.magnitude, 3);
		Assert.Equal(0, Find("J").transform.localPosition.x, 3);
	}

	[Fact]
	public void HandSwordAndCrossbowActOncePerPressAndTheShieldWhileHeldThenReleasedRaisesIt()
	{
		Start("4_2");
		List<Control.HeroAction> Acts(float x, float y, int frames)
		{
			Input.HoldTouch(x, y, frames);
			var acts = new List<Control.HeroAction>();
			// Reads Act once a frame until two frames past the touch, so an action that comes late
			// or repeats would show.
			for (int i = 0; i < frames + 2; i++) { Do("wait 1"); acts.Add(Pad.Act); }
			return acts;
		}
		// A touch's first frame (Began) does nothing; the press acts from its second frame.
		var none = Control.HeroAction.None;
		foreach (var (x, y, act, name) in new[] { (740f, 420f, Control.HeroAction.Hand, "HandButton"), (660f, 420f, Control.HeroAction.Sword, "SwordButton"), (660f, 340f, Control.HeroAction.Crossbow, "CrossbowButton") })
		{
			Input.HoldTouch(x, y, 3);
			Do("wait 2");
			Assert.Equal(name + "Click", Sprite(name));
			Do("wait 2");
			Assert.Equal(name + "NoClick", Sprite(name));
			// With four held frames, the action appears only on the second frame.
			Assert.Equal(new[] { none, act, none, none, none, none }, Acts(x, y, 4));
		}
		var down = Control.HeroAction.ShieldDown;
		// The shield reports ShieldDown on every held frame after Began, then ShieldUp on the
		// frame after release.
		Assert.Equal(new[] { none, down, down, Control.HeroAction.ShieldUp, none }, Acts(740, 340, 3));
	}

	[Fact]
	public void ButtonsLockedForTheDungeonShowLockedAndDoNothing()
	{
		foreach (var (scene, locked) in new[] { ("1_2", "Sword Shield Crossbow"), ("2_2", "Shield Crossbow"), ("3_2", "Crossbow"), ("4_2", "") })
		{
			Start(scene);
			foreach (string b in new[] { "Hand", "Sword", "Shield", "Crossbow" })
				Assert.Equal(b + "Button" + (locked.Contains(b) ? "NoActive" : "NoClick"), Sprite(b + "Button"));
		}
		Start("1_2");
		// A press on the locked sword gives no action, keeps the locked sprite and draws no sword
		// collider.
		Input.HoldTouch(660, 420, 5);
		Do("wait 3");
		Assert.Equal(Control.HeroAction.None, Pad.Act);
		Assert.Equal("SwordButtonNoActive", Sprite("SwordButton"));
		Assert.False(Active("SwordUp"));
	}

	[Fact]
	public void TheSwordButtonSwingsTheSwordAsTheAKeyDoes()
	{
		Start("2_2");
		Input.HoldTouch(660, 420, 2);
		Do("wait 2");
		Assert.True(Active("SwordUp"));
		Assert.Contains("sound: Sword", Log);
	}

	// ---- the hero ----

	[Fact]
	public void TheSwordShowsItsColliderForPointFourSeconds()
	{
		Start("2_2");
		Do("key A");
		Assert.True(Active("SwordUp"));
		Assert.False(Active("SwordDown"));
		// The collider is still up 18 frames after the press and gone 2 frames later.
		Do("wait 18");
		Assert.True(Active("SwordUp"));
		Do("wait 2");
		Assert.False(Active("SwordUp"));
	}

	[Fact]
	public void TheShieldShowsItsColliderWhileHeldAndDropsItOnRelease()
	{
		Start("3_2");
		// Holding S for five frames shows the shield pose and only the collider on the facing
		// side; one frame after release it is gone.
		Do("key S 5");
		Assert.Equal("Hero_16", Sprite("Hero"));
		Assert.True(Active("ShieldUp"));
		Assert.False(Active("ShieldLeft"));
		Do("wait 1");
		Assert.False(Active("ShieldUp"));
	}

	[Fact]
	public void TheArrowFliesFromTheHeroInTheFacingDirection()
	{
		Start("2_2");
		Walk("R");
		// The arrow is not out 10 frames after D but is out 3 frames later; its offset from the
		// hero is measured 10 frames after that.
		Do("key D", "wait 10");
		Assert.False(Active("ArrowRight"));
		Do("wait 3");
		Transform arrow = Find("ArrowRight").transform, hero = Find("Hero").transform;
		Do("wait 10");
		Assert.Equal(2f, arrow.position.x - hero.position.x, 3);
		Assert.Equal(hero.position.y, arrow.position.y, 3);
		Assert.False(Active("ArrowUp"));
	}

	// ---- pause, save and load, main menu, retry ----

	[Fact]
	public void ThePauseButtonOpensThePauseMenuAfterTheClickAndFreezesTheGameAndTheMusic()
	{
		Start("1_2");
		// The UpArrow starts a step before the pause, so an unchanged y shows the step frozen
		// partway.
		Do("key UpArrow", "click 730 40");
		Assert.Contains("sound: Decision1", Log);
		// The menu appears 24 frames after the click, and the pad and pause button are removed.
		Do("wait 24");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("ButtonPause"));
		Assert.Null(Find("Control"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Paused("Dungeon5"));
		float y = HeroY;
		Do("wait 20");
		Assert.Equal(y, HeroY);
	}

	[Fact]
	public void EscapeOpensThePauseMenuAndEscapeOrBackResume()
	{
		Start("1_2");
		Do("key Escape");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		// A frame passes between the Escape presses, and the second one closes the menu, restores
		// time scale 1 and resumes the music.
		Do("wait 1", "key Escape");
		Assert.Null(Find("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Playing("Dungeon5"));
		Do("wait 1", "key Escape");
		// Back resumes the game just as Escape does, and brings back the pad and the pause button.
		Press("back");
		Assert.Null(Find("PauseMenu"));
		Assert.NotNull(Find("Control"));
		Assert.NotNull(Find("ButtonPause"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ThePauseMenusSoundAndMusicSwitchesFlipIconPrefAndAudioAndAreKept()
	{
		Start("1_2");
		Do("key Escape");
		Assert.Equal("sound[SoundOn]", ButtonStyle("sound"));
		// Turning a switch off writes 0 to its mute pref.
		Press("sound");
		Assert.Equal("sound[SoundOff]", ButtonStyle("sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("muteSound"));
		Press("music");
		Assert.Equal("music[MusicOff]", ButtonStyle("music"));
		Assert.Equal(0, PlayerPrefs.GetInt("muteMusic"));
		// While music is off, newly played music starts paused.
		SoundsManager.PlayMusic(Parameters.File.Victory1, 1);
		Assert.True(Paused("Victory1"));
		// Turning music back on writes 1 and resumes the stage's music.
		Press("music");
		Assert.Equal(1, PlayerPrefs.GetInt("muteMusic"));
		Assert.True(Playing("Dungeon5"));
		Start("1_3");
		// The next stage's pause menu shows the switches as they were left.
		Do("key Escape", "wait 1");
		Assert.Equal("sound[SoundOff]", ButtonStyle("sound"));
		Assert.Equal("music[MusicOn]", ButtonStyle("music"));
	}

	[Fact]
	public void TheD4MusicSavedOffIsHeldPausedAndTheSwitchPlaysIt()
	{
		PlayerPrefs.SetString("setValue", "OK");
		PlayerPrefs.SetInt("muteMusic", 0);
		Start("4_2");
		// Music saved as off also starts paused in the fourth dungeon.
		Assert.True(Paused("Dungeon7"));
		Do("key Escape");
		Press("music");
		Assert.True(Playing("Dungeon7"));
	}

	[Fact]
	public void ASlotKeepsTheStageSavedInItAndLoadLoadsIt()
	{
		Start("3_4");
		Do("key Escape");
		Press("save");
		Assert.NotNull(Find("Slot2_Empty"));
		ClickOn("Slot2_Empty");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("SaveSlots"));
		Assert.Equal("3", PlayerPrefs.GetString("slot2_dungeon"));
		Assert.Equal("3_4", PlayerPrefs.GetString("slot2_stage"));
		Assert.Equal(8, PlayerPrefs.GetInt("slot2_heart"));
		// Stage 3_4 saves 8 hearts, with sword and shield but no bow.
		Assert.Equal(new[] { 1, 1, 0 }, new[] { "sword", "shield", "bow" }.Select(g => PlayerPrefs.GetInt("slot2_" + g)));

		Start("1_2");
		Do("key Escape");
		Press("load");
		Assert.Null(Find("Slot2_Empty"));
		Assert.Equal("Stage:\t\t3_4", Script<GUIText>("slot2_stage").text);
		Assert.Equal("x8", Script<GUIText>("slot2_heartvalue").text);
		Assert.True(Active("slot2_shield"));
		Assert.False(Active("slot2_bow"));
		// An empty slot in the load panel does nothing.
		ClickOn("Slot1_Empty");
		Assert.Equal("1_2", Scene);
		ClickOn("Slot2");
		Assert.Equal("3_4", Scene);
		// Loading from the paused game restores time scale 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheSlotPanelsBackAndEscapeReturnToThePauseMenu()
	{
		Start("1_2");
		Do("key Escape");
		Press("load");
		ClickOn("Back");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("SaveSlots"));
		Press("save");
		Do("key Escape");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("SaveSlots"));
		// Backing out of a slot panel returns to the pause menu, so time stays stopped.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void MainMenuAsksToSaveAndYesSavesThenGoesToTheRunningMainMenu()
	{
		Start("2_5");
		Do("key Escape");
		Press("mainmenu");
		Assert.NotNull(Find("SaveScreen"));
		Press("yes");
		// Picking a slot after Yes saves the game and then leaves for the main menu.
		ClickOn("Slot3_Empty");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal("2_5", PlayerPrefs.GetString("slot3_stage"));
		Press("rate");
		// The main menu runs normally afterwards: its rate button opens a URL 25 frames after the
		// press.
		Do("wait 25");
		Assert.StartsWith("open URL", Log.Last());
	}

	[Fact]
	public void ASaveAfterBackOutOfTheSavePromptsSlotsStaysInTheStage()
	{
		Start("1_2");
		Do("key Escape");
		Press("mainmenu");
		Press("yes");
		// After backing out of the prompt's slot panel, a save from the pause menu must only save
		// and must not leave the stage.
		ClickOn("Back");
		Press("save");
		ClickOn("Slot1_Empty");
		Assert.Equal("1_2", Scene);
		Assert.Equal("1_2", PlayerPrefs.GetString("slot1_stage"));
	}

	[Fact]
	public void MainMenusNoGoesToTheMainMenuAndCancelOrEscapeReturnToPause()
	{
		Start("2_5");
		Do("key Escape");
		Press("mainmenu");
		Press("cancel");
		Assert.NotNull(Find("PauseMenu"));
		Press("mainmenu");
		Do("key Escape");
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("SaveScreen"));
		Press("mainmenu");
		Press("no");
		Assert.Equal("MainMenu", Scene);
		// No goes to the menu without writing any slot.
		Assert.False(PlayerPrefs.HasKey("slot1_stage"));
	}

	[Fact]
	public void RetrysYesReloadsTheStage()
	{
		Start("1_2");
		Walk("U");
		// The button at (780, 40) opens Retry after 24 frames and stops time.
		Do("click 780 40", "wait 24");
		Assert.NotNull(Find("Retry"));
		Assert.Equal(0, Time.timeScale);
		Press("yes");
		Do("wait 24");
		// Yes reloads the stage: the scene log shows 1_2 twice, and the hero is back at (9, 9)
		// after the walk up.
		Assert.Equal(2, Log.Count(l => l == "scene: 1_2"));
		Assert.Equal(new Vector2(9, 9), Script<RockMap>("Map").CurrentPosition);
	}

	[Fact]
	public void RetrysNoAndEscapeResume()
	{
		Start("1_2");
		Do("click 780 40", "wait 24");
		Press("no");
		Assert.Null(Find("Retry"));
		Assert.NotNull(Find("ButtonPause"));
		Assert.Equal(1, Time.timeScale);
		// Escape in Retry closes it without opening the pause menu; the next Escape, one frame
		// later, opens the pause menu.
		Do("click 780 40", "wait 24", "key Escape");
		Assert.Null(Find("Retry"));
		Assert.Null(Find("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Do("wait 1", "key Escape");
		Assert.NotNull(Find("PauseMenu"));
	}

	// ---- the four dungeons ----

	[Fact]
	public void Dungeon1ArrowsCarryASwitchReversesThemTheKeyOpensTheExitToTheNextStage()
	{
		Start("1_1");
		// One step right lands on a tile that carries the hero on to (13, 9).
		Walk("R .");
		Assert.Equal(new Vector2(13, 9), Script<RockMap>("Map").CurrentPosition);
		// W at the end of this walk changes the codes at (15, 5) and (5, 9).
		Walk("R2 U . W");
		Assert.Equal(13, Tile(15, 5));
		Assert.Equal(21, Tile(5, 9));
		Walk("R2 D . D L W");
		// After the second W, these five cells must hold these codes.
		Assert.Equal(new[] { 1, 1, 1, 3, 2 }, new[] { Tile(10, 9), Tile(11, 9), Tile(12, 9), Tile(15, 6), Tile(17, 6) });
		Walk("L4 .");
		// The carrying tiles now take the hero left to (9, 9).
		Assert.Equal(new Vector2(9, 9), Script<RockMap>("Map").CurrentPosition);
		Walk("L4 W");
		Assert.Contains("sound: Open2", Log);
		// Using the key at the exit plays Open2 and loads the next stage.
		Assert.Equal("1_2", Scene);
	}

	[Fact]
	public void Dungeon2IceSlidesTheSwordBreaksABlockTheSwitchFreezesWaterTheKeyOpensTheDoor()
	{
		Start("2_1");
		Walk("R .");
		Assert.Equal(new Vector2(14, 9), Script<IceMap>("Map").CurrentPosition);
		// The sword changes the cell right of the hero at (14, 9).
		Do("key A", "wait 20");
		Assert.Equal(10, Tile(15, 9));
		Walk("R .");
		Assert.Equal(7, Tile(16, 9));
		Assert.Equal(8, Tile(9, 2));
		Walk("L . U2");
		Assert.Equal(19, Tile(8, 3));
		Assert.Equal(18, Tile(14, 7));
		// Exactly one Push sound has played so far.
		Assert.Single(Log, l => l == "sound: Push");
		Walk("R2 U4 L . .");
		// The two dots let both slides finish before the cell is read.
		Assert.Equal(new Vector2(9, 3), Script<IceMap>("Map").CurrentPosition);
		Walk("U");
		Assert.Equal("2_2", Scene);
	}

	[Fact]
	public void Dungeon3BlocksAreHeldPulledAndPushedIntoAHoleTheSwordUncoversTheKeyThatOpensTheExits()
	{
		Start("3_1");
		Walk("R2");
		// With the hero facing down, holding S with UpArrow moves the hero back to (11, 8), and
		// the codes at (11, 9) and (11, 10) change with it.
		Do("key DownArrow", "key S+UpArrow 25", "wait 10");
		Assert.Equal(new Vector2(11, 8), Script<FireMap>("Map").CurrentPosition);
		Assert.Equal(new[] { 11, 1 }, new[] { Tile(11, 9), Tile(11, 10) });
		Walk("L D");
		// Holding S with RightArrow for 60 frames pushes rightward; the hero ends at (14, 9).
		Do("key RightArrow", "key S+RightArrow 60", "wait 20");
		Assert.Equal(new[] { 2, 4 }, new[] { Tile(12, 9), Tile(13, 9) });
		Assert.Equal(new Vector2(14, 9), Script<FireMap>("Map").CurrentPosition);
		Do("key A");
		Assert.Equal(10, Tile(15, 9));
		Walk("R");
		Assert.Equal(new[] { 2, 12, 12 }, new[] { Tile(15, 9), Tile(18, 9), Tile(1, 9) });
		Walk("R");
		Assert.Equal(8, Tile(16, 9));
		// One Push sound is heard across the pull and the push together.
		Assert.Single(Log, l => l == "sound: Push");
		Walk("R2");
		Assert.Equal("3_2", Scene);
	}

	[Fact]
	public void Dungeon4WhirlpoolsCarryPlatesSwitchTrapsAndBarriersTheKeyOpensTheDoor()
	{
		Start("4_1");
		// The fourth dungeon moves while a key is held for a frame count rather than by steps, so
		// each position is checked through CellD4.
		Do("key UpArrow 50", "key LeftArrow 133", "wait 60");
		Assert.Equal((3, 18), CellD4());
		Assert.Equal(1, Find("Hero").transform.localScale.x);
		Do("key LeftArrow 33");
		// Three Push sounds by this point.
		Assert.Equal(3, Log.Count(l => l == "sound: Push"));
		Assert.Equal(new[] { 4, 0, 5, 48, 56, 52, 60, 68, 64 }, new[] { TileD4(5, 3), TileD4(5, 4), TileD4(5, 5), TileD4(5, 15), TileD4(5, 16), TileD4(5, 17), TileD4(1, 13), TileD4(2, 13), TileD4(3, 13) });
		Do("wait 20", "key RightArrow 33", "wait 60");
		Assert.Equal((6, 1), CellD4());
		Do("key RightArrow 50", "key DownArrow 48", "key RightArrow 33");
		Assert.Equal(new[] { 11, 10 }, new[] { TileD4(8, 11), TileD4(6, 3) });
		Do("key RightArrow 67", "key UpArrow 17", "key RightArrow 33", "key DownArrow 17", "key RightArrow 67", "key W");
		// W at the end of this route changes (9, 16) to 0.
		Assert.Equal(0, TileD4(9, 16));
		Do("key LeftArrow 67", "key UpArrow 17", "key LeftArrow 33", "key UpArrow 33", "key LeftArrow 100", "key UpArrow 83");
		Assert.Equal((1, 4), CellD4());
		Do("key UpArrow 5");
		Assert.Contains("sound: Door", Log);
		// After Door plays, the object named "44" changes sprite, and 4_2 loads 25 frames later.
		Assert.Equal("Dungoen4_47", Sprite("44"));
		Do("wait 25");
		Assert.Equal("4_2", Scene);
	}

	[Fact]
	public void TheD4ButtonsShowPressedWhileHeldAndReleasedAfter()
	{
		Start("4_2");
		// electric is static, so it is read before the press and compared after it.
		bool electric = MovementD4.electric;
		Input.HoldTouch(750, 450, 3);
		Do("wait 2");
		Assert.Equal("ActButtonDown", Script<GUITexture>("Act_ButtonD4").texture.name);
		// kt is 1 while the button is held and 0 after release.
		Assert.Equal(1, Script<MovementD4>("Hero").kt);
		Assert.NotEqual(electric, MovementD4.electric);
		Do("wait 2");
		Assert.Equal("ActButtonUp", Script<GUITexture>("Act_ButtonD4").texture.name);
		Assert.Equal(0, Script<MovementD4>("Hero").kt);

		Input.HoldTouch(580, 420, 3);
		Do("wait 2");
		Assert.Equal("ActionClick", Sprite("ActionButton"));
		Assert.True(Script<ActionButton>("ActionButton").checkClick);
		Do("wait 2");
		Assert.Equal("ActionNoClick", Sprite("ActionButton"));
		// checkClick follows the press the same way, true while held and false after.
		Assert.False(Script<ActionButton>("ActionButton").checkClick);
	}

	[Fact]
	public void TheLastStageOfEachDungeonLeadsToItsBoss()
	{
		Start("1_9");
		// The two W presses on the way up are needed before this stage leads on to its boss scene.
		Walk("U3 W U3 W");
		Assert.Equal("Boss01", Scene);
		Start("2_9");
		Walk("U6");
		Assert.Equal("Boss02", Scene);
		Start("3_9");
		Walk("U6");
		Assert.Equal("Boss03", Scene);
		Start("4_9");
		// The fourth dungeon's last stage is walked by held keys, with one W along the way.
		Do("key UpArrow 67", "key W", "key UpArrow 90", "wait 30");
		Assert.Equal("Boss04", Scene);
	}

	// ---- the tutorial ----

	[Fact]
	public void TheTutorialSlidesItsPanelsInOneByOneAClickMovesOnAndOnceDoneItIsNotShownAgain()
	{
		Start("1_1");
		float X(string panel) => Find(panel).transform.position.x;
		// After 51 frames the first panel has slid to near x 0, while the next one waits at x 20.
		Do("wait 51");
		Assert.InRange(X("Navigation"), -0.5f, 0);
		Assert.Equal(20, X("Interact"));
		Do("wait 30");
		Assert.InRange(X("Navigation"), -0.5f, 0);
		foreach (string next in new[] { "Interact", "Gameplay" })
		{
			// Each click, followed by 51 frames, brings the next panel in.
			Do("click 400 240", "wait 51");
			Assert.InRange(X(next), -0.5f, 0);
		}
		// Panels already passed have moved far to the left.
		Assert.True(X("Navigation") < -10);
		Do("click 400 240", "wait 40");
		Assert.Null(Find("Tutorial"));
		// Closing the last panel stores Tutorial = 1, so on the next start Navigation stays at 20.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		Start("1_1");
		Do("wait 60");
		Assert.Equal(20, X("Navigation"));
	}

	// ---- rules: maps and blocked moves ----

	[Fact]
	public void RockWallsAndTheBorderStopTheHero()
	{
		Start("1_1");
		Walk("U R");
		// After U, the step right is refused at (9, 8), and D3 ends at (9, 10), so only two of its
		// three steps are taken.
		Assert.Equal(new Vector2(9, 8), Script<RockMap>("Map").CurrentPosition);
		Walk("D3");
		Assert.Equal(new Vector2(9, 10), Script<RockMap>("Map").CurrentPosition);
	}

	[Fact]
	public void TheRockExitStaysClosedWithoutTheKey()
	{
		Start("1_1");
		// The action at the exit without the key leaves tile 22 and the scene as they were.
		Walk("L4 W .");
		Assert.Equal(new Vector2(5, 9), Script<RockMap>("Map").CurrentPosition);
		Assert.Equal(22, Tile(5, 9));
		Assert.Equal("1_1", Scene);
	}

	[Fact]
	public void FrozenWaterMeltsTenSecondsAfterTheSwitchAndThenTheSlideCrossesIt()
	{
		Start("2_1");
		Walk("R . U2 R");
		Assert.Equal(19, Tile(8, 3));
		// The water is still frozen 430 frames after the walk and melted 40 frames later.
		Do("wait 430");
		Assert.Equal(19, Tile(8, 3));
		Do("wait 40");
		Assert.Equal(11, Tile(8, 3));
		Walk("R U4 L . .");
		// Once the water has melted, the slide goes on to (5, 3).
		Assert.Equal(new Vector2(5, 3), Script<IceMap>("Map").CurrentPosition);
	}

	[Fact]
	public void FireHolesAndVoidStopTheHero()
	{
		Start("3_1");
		Walk("R4");
		Assert.Equal(new Vector2(12, 9), Script<FireMap>("Map").CurrentPosition);
		Walk("D");
		// A step down from (12, 9) is refused.
		Assert.Equal(new Vector2(12, 9), Script<FireMap>("Map").CurrentPosition);
	}

	[Fact]
	public void AFireBlockIsNotPushedIntoAWall()
	{
		Start("3_1");
		Walk("R2");
		Do("key DownArrow", "key S+DownArrow 25");
		// The grab still registers as HoldDown, but neither the hero nor the block moves.
		Assert.Equal(FireMap.Action.HoldDown, Script<FireMap>("Map").action);
		Assert.Equal(new Vector2(11, 9), Script<FireMap>("Map").CurrentPosition);
		Assert.Equal(11, Tile(11, 10));
	}

	[Fact]
	public void AD4WallAClosedBarrierAndALitTrapStopTheHero()
	{
		Start("4_1");
		Do("key RightArrow 60");
		// Holding right stops at (9, 10); the later holds stop at (8, 10) and then at (6, 4).
		Assert.Equal((9, 10), CellD4());
		Do("key UpArrow 17", "key RightArrow 30");
		Assert.Equal((8, 10), CellD4());
		Do("key UpArrow 33", "key LeftArrow 100", "key UpArrow 30");
		Assert.Equal((6, 4), CellD4());
		// The code at (5, 4) stays 56 while the hero stands stopped below it.
		Assert.Equal(56, TileD4(5, 4));
	}

	[Fact]
	public void AFireBlockPulledWithoutTheShieldKeyIsKept()
	{
		Start("3_1");
		// Single-frame presses with no S held move the hero to (11, 8), but code 11 stays at (11,
		// 9).
		Do("key RightArrow 1", "wait 25", "key RightArrow 1", "wait 25", "key DownArrow 1", "wait 2", "key UpArrow 1", "wait 40");
		Assert.Equal(new Vector2(11, 8), Script<FireMap>("Map").CurrentPosition);
		Assert.Equal(11, Tile(11, 9));
	}

	[Fact]
	public void AFireBlockGrabbedAfterAnotherLeavesFloorBehind()
	{
		Start("3_1");
		Walk("R2");
		Do("key DownArrow", "key S+UpArrow 25", "wait 10");
		Walk("L D");
		// Writes code 11 straight into the map at (11, 8), so the next grab starts beside it.
		Script<Map>("Map").MapTileArray[11, 8] = 11;
		Do("key RightArrow", "key S+RightArrow 2", "key S 20");
		// After the first block is moved, the cell it left holds 1 and the next cell holds 11.
		Assert.Equal(new[] { 1, 11 }, new[] { Tile(11, 9), Tile(12, 9) });
		Do("key UpArrow 3", "key S+DownArrow 30");
		// Moving the written block from (11, 8) to (11, 9) also leaves 1 behind.
		Assert.Equal(new[] { 1, 11 }, new[] { Tile(11, 8), Tile(11, 9) });
	}

	[Fact]
	public void TheD4DoorOpensOnlyWithTheKey()
	{
		Start("4_2");
		Do("key UpArrow 150", "wait 30");
		Assert.Equal("4_2", Scene);
		// Without the key, the door holds the hero at (1, 9) and the stage does not change.
		Assert.Equal((1, 9), CellD4());
		Do("key DownArrow 67");
		// A two-frame touch on the hand button, after walking back down, changes (5, 9) to 0.
		Input.HoldTouch(740, 420, 2);
		Do("wait 3");
		Assert.Equal(0, TileD4(5, 9));
		Do("key UpArrow 90", "wait 30");
		Assert.Equal("4_3", Scene);
	}

	[Fact]
	public void AD4PlateFlipsTheBarriersOncePerStepOntoIt()
	{
		Start("4_1");
		Do("key LeftArrow 50");
		// Stepping onto the plate flips the codes at (8, 11) and (6, 3) once; standing on it 10
		// more frames changes nothing.
		Assert.Equal(new[] { 18, 11, 10 }, new[] { TileD4(9, 6), TileD4(8, 11), TileD4(6, 3) });
		Do("wait 10");
		Assert.Equal(11, TileD4(8, 11));
		Do("key LeftArrow 17");
		Assert.Equal(17, TileD4(9, 6));
		Do("key RightArrow 17");
		// Stepping off and then back on flips the codes again.
		Assert.Equal(new[] { 12, 9 }, new[] { TileD4(8, 11), TileD4(6, 3) });
	}

	// ---- rules: edge cases of the pad ----

	[Fact]
	public void AFingerOnThePadKeepsTheDirectionWhileAnotherPressesAButton()
	{
		Start("2_2");
		// The pad touch lasts eight frames, and a button touch starts two frames in, so the two
		// touches overlap.
		Input.HoldTouch(110, 320, 8);
		Do("wait 2");
		Input.HoldTouch(660, 420, 3);
		Do("wait 2");
		Assert.Equal(Control.Naviga.UP, Pad.Direction);
		Assert.Equal(Control.HeroAction.Sword, Pad.Act);
		Assert.Equal("PadDown", Sprite("U"));
		Do("wait 1");
		// The button acts for one frame while the pad keeps UP.
		Assert.Equal(Control.HeroAction.None, Pad.Act);
		Assert.Equal(Control.Naviga.UP, Pad.Direction);
		Do("wait 5");
		// After the first touch ends, a touch in the screen's corner gives no direction.
		Input.HoldTouch(20, 470, 3);
		Do("wait 3");
		Assert.Equal(Control.Naviga.NONE, Pad.Direction);
	}
}
