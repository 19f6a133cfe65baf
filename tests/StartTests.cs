/*
 * Checks the game's start flow through the helpers inherited from GameTest. Each test starts a
 * scene, then presses buttons or sends commands through Do. It then checks the current scene,
 * found objects, button styles, PlayerPrefs and the Log of music, sound, URL and quit entries.
 * Tests that span runs write or reload PlayerPrefs before a later Start, so whatever the prefs
 * hold at that point decides what the new run shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: splash, main menu, sound switches.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void SplashOpensTheMainMenuAfterThreeSecondsWithTheTheme()
	{
		Start("Splash");
		Assert.Contains("music: Theme2", Log);
		// After 148 waited units the splash is still shown; the switch to the menu comes within
		// the next 2.
		Do("wait 148");
		Assert.Equal("Splash", Scene);
		Do("wait 2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void PlayGoesToTheIntroOnTheFirstRunAndToTheFirstStageOnceItWasSeen()
	{
		Start("MainMenu");
		Press("play");
		Assert.Equal("Intro", Scene);
		// Marking the intro as seen sends the next Play straight to stage 1_1.
		PlayerPrefs.SetInt("Intro", 1);
		Start("MainMenu");
		Press("play");
		Assert.Equal("1_1", Scene);
	}

	[Fact]
	public void PlayOpensTheSlotPanelWhenASlotIsSaved()
	{
		// Only slot 2 gets saved data, so slot 1 must show its empty variant.
		PlayerPrefs.SetString("slot2_dungeon", "3");
		PlayerPrefs.SetString("slot2_stage", "3_4");
		PlayerPrefs.SetInt("slot2_heart", 8);
		Start("MainMenu");
		Press("play");
		Assert.Equal("MainMenu", Scene);
		// Play hides the menu root and shows the slot panel in the same scene instead of loading
		// another.
		Assert.Null(Find("MainMenu"));
		Assert.NotNull(Find("SaveSlots"));
		Assert.Equal("Stage:\t\t3_4", Script<GUIText>("slot2_stage").text);
		Assert.NotNull(Find("Slot1_Empty"));
		Assert.Null(Find("Slot1"));
	}

	[Fact]
	public void HelpOpensHelpAndEscapeQuits()
	{
		Start("MainMenu");
		Do("key Escape");
		Assert.True(Application.quitRequested);
		Assert.Contains("quit", Log);
		Start("MainMenu");
		Press("help");
		Assert.Equal("Help", Scene);
	}

	[Fact]
	public void LinksOpenAfterTheClickSoundWhenSoundIsOn()
	{
		Start("MainMenu");
		Press("rate");
		// Right after the press the click sound is the latest entry, so the URL has not been
		// opened yet.
		Assert.Equal("sound: Decision1", Log.Last());
		Do("wait 24");
		Assert.Contains("open URL: market://details?id=com.example.dungeon", Log);
		Press("more");
		Do("wait 25");
		Assert.StartsWith("open URL: market://search", Log.Last());
		Press("fb");
		Do("wait 25");
		Assert.Equal("open URL: https://www.facebook.com/example.studio", Log.Last());
	}

	[Fact]
	public void LinksOpenAtOnceWhenSoundIsOff()
	{
		Start("MainMenu");
		Press("sound");
		Press("rate");
		Assert.Equal("open URL: market://details?id=com.example.dungeon", Log.Last());
	}

	[Fact]
	public void MusicSwitchFlipsIconPrefAndTheThemeAndIsKeptAcrossRuns()
	{
		Start("MainMenu");
		Assert.True(Playing("Theme2"));
		Press("music");
		Assert.Equal("music[musicmute]", ButtonStyle("music"));
		// A pref of 0 goes with the muted icon, and 1 with the unmuted one.
		Assert.Equal(0, PlayerPrefs.GetInt("muteMusic"));
		Assert.True(Paused("Theme2"));
		Press("music");
		Assert.Equal("music[music]", ButtonStyle("music"));
		Assert.True(Playing("Theme2"));
		// The third press leaves music muted, so the reloaded run must start with the muted icon
		// and a silent theme.
		Press("music");
		// A new run: the prefs are read again from their file.
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Start("MainMenu");
		Assert.Equal("music[musicmute]", ButtonStyle("music"));
		Assert.False(Playing("Theme2"));
		Press("music");
		Assert.True(Playing("Theme2"));
	}

	[Fact]
	public void SoundSwitchFlipsIconPrefAndPausesSounds()
	{
		Start("MainMenu");
		Press("rate");
		Assert.True(Playing("Decision1"));
		Press("sound");
		Assert.Equal("sound[soundmute]", ButtonStyle("sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("muteSound"));
		Assert.True(Paused("Decision1"));
		Press("sound");
		Assert.Equal("sound[sound]", ButtonStyle("sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("muteSound"));
		Assert.True(Playing("Decision1"));
		// Switched on in a run started with sound off, the next click is heard.
		Press("sound");
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Start("MainMenu");
		Press("sound");
		Press("rate");
		// The click plays because switching sound on here takes effect at once.
		Assert.True(Playing("Decision1"));
	}
}
