/*
 * Drives the screens outside the stages through typed commands and the example's own sound
 * classes, then checks the loaded scene, GUI text, sprites, prefs and the log. The slot tests
 * write save data straight into PlayerPrefs with Save and then open the menu's slot panel, so the
 * panel reads a prefs file that starts empty in each test. The sound tests call SoundsManager and
 * AudiosManager directly and read the channels off the SoundManager object, indexing its
 * AudioSource components in the order GetComponents returns them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The other screens: intro, help, the menu's save slots, continue, scene selection, sound channels.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void IntroScrollsTheStoryUpAndSkipLoadsTheFirstStageAfterTheClick()
	{
		Start("Intro");
		// The scrolled text must match the resource file read from Resources.Root exactly.
		Assert.Equal(File.ReadAllText(Path.Combine(Resources.Root, "Intro.txt")), Script<GUIText>("Intro").text);
		float y = Find("Intro").transform.position.y;
		Do("wait 50");
		// Fifty frames must raise the text, so its y only grows while it scrolls.
		Assert.True(Find("Intro").transform.position.y > y);
		Press("skip");
		// Skip plays Decision1 at once, but the scene stays Intro until the 25 frames after the
		// click have run.
		Assert.Equal("sound: Decision1", Log.Last());
		Assert.Equal("Intro", Scene);
		Do("wait 25");
		Assert.Equal("1_1", Scene);
	}

	[Fact]
	public void IntroLoadsTheFirstStageWhenItsMusicEnds()
	{
		Start("Intro");
		// 1490 frames falls short of the music's end and 20 more pass it, so the two waits bracket
		// the moment the first stage loads.
		Do("wait 1490");
		Assert.Equal("Intro", Scene);
		Do("wait 20");
		Assert.Equal("1_1", Scene);
	}

	[Fact]
	public void HelpPagesThroughThreeScreensAndStaysAtEitherEnd()
	{
		Start("Help");
		Assert.True(Playing("Theme2"));
		string Page() => Script<SpriteRenderer>("Help").sprite.name;
		// Prev on the first screen and next on the last both leave the page where it is.
		Press("prev");
		Assert.Equal("Screen1", Page());
		Press("next");
		Assert.Equal("Screen2", Page());
		Press("next");
		Press("next");
		Assert.Equal("Screen3", Page());
		Press("prev");
		Assert.Equal("Screen2", Page());
		Press("mail");
		Assert.StartsWith("open URL: mailto:", Log.Last());
		Press("menu");
		Assert.Equal("MainMenu", Scene);
		Start("Help");
		Do("key Escape");
		Assert.Equal("MainMenu", Scene);
	}

	/// <summary>
	/// Writes the six keys of one slot. The dungeon key is the stage's first character, so "2_5"
	/// stores "2".
	/// </summary>
	static void Save(int slot, string stage, int hearts, bool sword, bool shield, bool bow)
	{
		PlayerPrefs.SetString($"slot{slot}_dungeon", stage.Substring(0, 1));
		PlayerPrefs.SetString($"slot{slot}_stage", stage);
		PlayerPrefs.SetInt($"slot{slot}_heart", hearts);
		PlayerPrefs.SetInt($"slot{slot}_sword", sword ? 1 : 0);
		PlayerPrefs.SetInt($"slot{slot}_shield", shield ? 1 : 0);
		PlayerPrefs.SetInt($"slot{slot}_bow", bow ? 1 : 0);
	}

	void OpenSlots()
	{
		Start("MainMenu");
		Press("play");
		// One frame lets the slot panel appear after the press.
		Do("wait 1");
	}

	[Fact]
	public void SavedSlotShowsItsStageAndOnlyItsGearAndLoadsIt()
	{
		Save(3, "2_5", 6, true, false, false);
		OpenSlots();
		Assert.Equal("Dungeon:\t\t2", Script<GUIText>("slot3_dungeon").text);
		Assert.Equal("Stage:\t\t2_5", Script<GUIText>("slot3_stage").text);
		Assert.Equal("x6", Script<GUIText>("slot3_heartvalue").text);
		Assert.NotNull(Find("slot3_sword"));
		// Gear saved as 0 leaves its icon out, so Find returns null.
		Assert.Null(Find("slot3_shield"));
		Assert.Null(Find("slot3_bow"));
		ClickOn("Slot3");
		Assert.Equal("2_5", Scene);
	}

	[Fact]
	public void EmptySlotDoesNothingAndNewGameStartsAfterTheClick()
	{
		Save(1, "1_3", 4, false, false, false);
		OpenSlots();
		// A click on an empty slot loads nothing even 30 frames on, and the panel stays open.
		ClickOn("Slot2_Empty");
		Do("wait 30");
		Assert.Equal("MainMenu", Scene);
		Assert.NotNull(Find("SaveSlots"));
		ClickOn("NewGame");
		Assert.Equal("sound: Decision1", Log.Last());
		Assert.Equal("MainMenu", Scene);
		Do("wait 25");
		Assert.Equal("1_1", Scene);
	}

	[Fact]
	public void BackAndEscapeReturnToTheMenu()
	{
		Save(1, "1_3", 4, false, false, false);
		OpenSlots();
		ClickOn("Back");
		Assert.Null(Find("SaveSlots"));
		Assert.NotNull(Find("MainMenu"));
		Press("play");
		// Escape closes the panel as Back does, one frame after it opens.
		Do("wait 1", "key Escape");
		Assert.Null(Find("SaveSlots"));
		Assert.NotNull(Find("MainMenu"));
	}

	[Fact]
	public void ContinueReturnsToTheMenuOnAPressOrATouch()
	{
		Start("Continue");
		Do("wait 10");
		Assert.Equal("Continue", Scene);
		// Ten frames alone don't leave the scene, but a click leaves it at once.
		Do("click 400 240");
		Assert.Equal("MainMenu", Scene);
		Start("Continue");
		// A touch works as well as a mouse click.
		Do("touch 100 100 2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void SceneSelectionButtonsLoadTheSceneTheyName()
	{
		Start("ScenesSelection");
		var buttons = GUI.LastFrame.Where(d => d.kind == "button").ToList();
		// The screen draws 43 buttons. Only each dungeon's first stage, each boss and 4_9 are
		// clicked, each from a fresh load, because a click leaves the screen.
		Assert.Equal(43, buttons.Count);
		foreach (GUI.Drawn b in buttons.Where(b => b.text.EndsWith("_1") || b.text.StartsWith("Boss") || b.text == "4_9"))
		{
			Start("ScenesSelection");
			// The point 40 pixels in from the button's corner is taken to fall inside it.
			Do($"click {b.rect.x + 40} {b.rect.y + 40}");
			Assert.Equal(b.text, Scene);
		}
	}

	static AudioSource[] Channels => Find("SoundManager").GetComponents<AudioSource>();

	[Fact]
	public void SoundsTakeAFreeChannelOrTheGivenOneCuttingItOff()
	{
		Start("Continue");
		SoundsManager.PlaySound(Parameters.File.Door);
		SoundsManager.PlaySound(Parameters.File.Push);
		// With no channel given, a sound takes the lowest free channel: Door goes on 0, then Push
		// on 1.
		Assert.Equal(new[] { "Door", "Push" }, Channels.Take(2).Select(a => a.clip.name));
		// Naming channel 1 replaces Push there and sets that channel's volume to 0.5.
		SoundsManager.PlaySound(Parameters.File.Break, 1, 0.5f, false);
		Assert.Equal("Break", Channels[1].clip.name);
		Assert.Equal(0.5f, Channels[1].volume);
		SoundsManager.PlayMusic(Parameters.File.Battle2);
		// Music goes to channel index 10 and is logged with a "music:" prefix.
		Assert.Equal("Battle2", Channels[10].clip.name);
		Assert.Contains("music: Battle2", Log);
		Do("wait 26");
		// Twenty-six frames outlast the Door clip but not the music.
		Assert.False(Playing("Door"));
		Assert.True(Playing("Battle2"));
	}

	[Fact]
	public void MutedChannelsHoldTheirClipsPausedUntilResumed()
	{
		// With setValue stored, the mute prefs are read, and 0 means muted, so new clips start
		// paused.
		PlayerPrefs.SetString("setValue", "OK");
		PlayerPrefs.SetInt("muteSound", 0);
		PlayerPrefs.SetInt("muteMusic", 0);
		Start("Continue");
		SoundsManager.PlaySound(Parameters.File.Door);
		SoundsManager.PlayMusic(Parameters.File.Dungeon1, 0, true);
		Assert.True(Paused("Door"));
		Assert.True(Paused("Dungeon1"));
		// Resuming sound leaves music paused; ResumeAllMusic is needed for that.
		SoundsManager.ResumeAllSound();
		Assert.True(Playing("Door"));
		Assert.True(Paused("Dungeon1"));
		SoundsManager.ResumeAllMusic();
		Assert.True(Playing("Dungeon1"));
	}

	[Fact]
	public void ChannelsPauseResumeAndStopAllOrOneByChannelOrClip()
	{
		Start("Continue");
		SoundsManager.PlaySound(Parameters.File.Door, 0, 1f, true);
		SoundsManager.PlaySound(Parameters.File.Push, 1, 1f, true);
		SoundsManager.PlayMusic(Parameters.File.Dungeon1, 0, true);
		SoundsManager.PauseAll();
		Assert.True(Paused("Door") && Paused("Push") && Paused("Dungeon1"));
		SoundsManager.ResumeAll();
		Assert.True(Playing("Door") && Playing("Push") && Playing("Dungeon1"));
		// ResumeAll does not undo a pause made by clip name; ResumeSound on that clip's channel
		// does.
		SoundsManager.PauseSound(Parameters.File.Push);
		SoundsManager.ResumeAll();
		Assert.True(Paused("Push"));
		SoundsManager.ResumeSound(1);
		SoundsManager.StopSound(Parameters.File.Door);
		// After StopSound by clip, Door is neither playing nor paused.
		Assert.False(Playing("Door") || Paused("Door"));
		SoundsManager.PauseMusic(0);
		Assert.True(Paused("Dungeon1"));
		SoundsManager.ResumeMusic(Parameters.File.Dungeon1);
		SoundsManager.StopAll();
		// StopAll leaves no channel playing.
		Assert.DoesNotContain(Channels, a => a.isPlaying);
	}

	[Fact]
	public void AudiosManagerPlaysANamedClipOnAChannelOfTheSoundManager()
	{
		Start("Continue");
		// Plays a clip found by its name, on a chosen channel index and at a chosen volume.
		AudiosManager.Sound().PlaySound("Chime2", 3, 0.4f);
		Assert.Equal("Chime2", Channels[3].clip.name);
		Assert.True(Channels[3].isPlaying);
		Assert.Equal(0.4f, Channels[3].volume);
	}
}
