using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with its own empty prefs file (a first run) and a seeded Random, and
/// drives a scene with the example's typed commands.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Log = new List<string>();
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		PlayerPrefs.FilePath = prefs;
		UnityEngine.Random.InitState(1);
		Scenes.Register();
		Engine.Output += Log.Add;
		AudioSource.Started += Started;
	}

	void Started(AudioSource a) => Log.Add(Scenes.Channel(a) + ": " + a.clip.name);

	public void Dispose()
	{
		Engine.Output -= Log.Add;
		AudioSource.Started -= Started;
		File.Delete(prefs);
		// A script that threw is logged and the frame goes on, as in Unity; no test may hide one.
		Assert.Empty(Engine.Errors);
	}

	protected void Start(string scene) { Engine.Start(scene); Engine.Frame(); }

	/// <summary>Typed commands, one a string, as the example reads them.</summary>
	protected void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c.Split(' '));
	}

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static T Script<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static string Scene => Application.loadedLevelName;

	/// <summary>Clicks the middle of the last frame's button with that style.</summary>
	protected void Press(string style)
	{
		GUI.Drawn b = GUI.LastFrame.First(d => d.kind == "button" && (d.style ?? "").Split('[')[0] == style);
		Do($"click {b.rect.x + b.rect.width / 2} {b.rect.y + b.rect.height / 2}");
	}

	protected static string ButtonStyle(string style) =>
		GUI.LastFrame.FirstOrDefault(d => d.kind == "button" && (d.style ?? "").Split('[')[0] == style)?.style;

	/// <summary>Clicks the middle of an object on screen.</summary>
	protected void ClickOn(string name)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
		Do($"click {p.x} {Screen.height - p.y}");
	}

	protected bool Playing(string clip) =>
		Engine.AllObjects.SelectMany(g => g.GetComponents<AudioSource>()).Any(a => a.isPlaying && a.clip?.name == clip);
	protected bool Paused(string clip) =>
		Engine.AllObjects.SelectMany(g => g.GetComponents<AudioSource>()).Any(a => a.isPaused && a.clip?.name == clip);
}
