// The host: plays the Unity engine's part for the game's scripts. It builds the scenes in code,
// runs the frames and reads one typed command a line from standard input.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		/// <summary>
		/// Registers the scenes, prints engine output and each started clip with its channel,
		/// starts at the scene named by the first argument (or null without one), then runs
		/// commands; it returns 0 however the loop ends.
		/// </summary>
		public static int Main(string[] args)
		{
			Scenes.Register();
			Engine.Output += Console.WriteLine;
			AudioSource.Started += a => Console.WriteLine(Scenes.Channel(a) + ": " + a.clip.name);
			Engine.Start(args.Length > 0 ? args[0] : null);
			string line;
			// Stops on end of input, on the quit command, or once the game itself asks to quit.
			while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			{
				// A null separator splits on any whitespace and empty entries are dropped, so "key
				// Space  3" gives key, Space, 3.
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				// Blank lines and lines starting with # are skipped.
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				try
				{
					if (!Run(w)) break;
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					// Bad numbers, unknown key names, missing words or unknown commands print this
					// usage line and reading goes on; any other exception ends the program.
					Console.WriteLine("? " + line + "  (key NAME [N], click X Y, touch X Y [N], wait N, load SCENE, look, show NAME, quit)");
				}
			}
			return 0;
		}

		/// <summary>
		/// The word at index at as an int, or dflt when the line is shorter; "wait" alone gives 1.
		/// </summary>
		static int N(string[] w, int at, int dflt) => w.Length > at ? int.Parse(w[at]) : dflt;

		/// <summary>Runs one command; false for quit.</summary>
		public static bool Run(string[] w)
		{
			switch (w[0])
			{
				case "key":
					int frames = N(w, 2, 1);
					// Several keys joined by + are held together, names matched
					// case-insensitively: "key LeftArrow+Space 5" holds both for 5 frames, then
					// runs those 5 frames.
					foreach (string k in w[1].Split('+')) Input.HoldKey(Enum.Parse<KeyCode>(k, true), frames);
					Frames(frames);
					break;
				case "click":
					Input.Click(float.Parse(w[1]), float.Parse(w[2]));
					Frames(2);
					break;
				case "touch":
					int held = N(w, 3, 1);
					Input.HoldTouch(float.Parse(w[1]), float.Parse(w[2]), held);
					// The touch lasts held frames plus one more: "touch 100 200 3" runs 4 frames.
					Frames(held + 1);
					break;
				case "wait": Frames(N(w, 1, 1)); break;
				case "load": Application.LoadLevel(w[1]); Frames(1); break;
				case "look": Console.Write(Look()); break;
				case "show": Console.Write(Show(string.Join(" ", w.Skip(1)))); break;
				case "quit": return false;
				// Sends unknown commands to the usage message in Main.
				default: throw new FormatException();
			}
			return true;
		}

		static void Frames(int n)
		{
			// Ends early once a frame asks to quit, so no frame runs after it.
			for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame();
		}

		/// <summary>The scene, its active objects, and what the last frame drew.</summary>
		public static string Look()
		{
			var s = new System.Text.StringBuilder("scene " + Application.loadedLevelName + "\n");
			// Only active root objects start a tree; Tree walks their active children.
			foreach (GameObject g in Engine.AllObjects.Where(g => g.transform.parent == null && g.activeInHierarchy))
				Tree(g, 1, s);
			foreach (GUI.Drawn d in GUI.LastFrame) s.Append("  " + d + "\n");
			return s.ToString();
		}

		static void Tree(GameObject g, int depth, System.Text.StringBuilder s)
		{
			var kids = g.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToList();
			// An object with more than 12 active children shows only their count, as "IceSkill (13
			// children)", and is not expanded.
			s.Append(new string(' ', depth * 2) + g.name + (kids.Count > 12 ? " (" + kids.Count + " children)" : "") + "\n");
			if (kids.Count <= 12) foreach (Transform t in kids) Tree(t.gameObject, depth + 1, s);
		}

		/// <summary>An object's activity, position, rotation, scale, what it shows and plays, and its
		/// scripts' public fields.</summary>
		public static string Show(string name)
		{
			// An active object of that name is preferred; otherwise an inactive one is shown.
			GameObject g = Engine.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.AllObjects.FirstOrDefault(o => o.name == name);
			if (g == null) return "no object " + name + "\n";
			// Without a main camera the screen position prints as empty.
			var s = new System.Text.StringBuilder($"{g.name}: {(g.activeInHierarchy ? "active" : "inactive")}, position {g.transform.position}, screen {Camera.main?.WorldToScreenPoint(g.transform.position)}\n");
			s.Append($"  rotation {g.transform.eulerAngles}, scale {g.transform.localScale}\n");
			foreach (AudioSource source in g.GetComponents<AudioSource>().Where(c => c.clip != null))
				s.Append($"  audio {source.clip.name}: {(source.isPlaying ? "playing" : source.isPaused ? "paused" : "stopped")}\n");
			if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r) s.Append($"  sprite {r.sprite?.name}\n");
			if (g.GetComponent<GUITexture>() is GUITexture gt) s.Append($"  texture {gt.texture?.name}\n");
			if (g.GetComponent<Animator>() is Animator a) s.Append($"  animator state {a.state}\n");
			if (g.GetComponent<GUIText>() is GUIText t) s.Append($"  text {t.text}\n");
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
			{
				s.Append("  " + b.GetType().Name + "\n");
				foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					s.Append("    " + f.Name + " = " + Value(f.GetValue(b)) + "\n");
			}
			return s.ToString();
		}

		static string Value(object v)
		{
			if (v is int[,] grid)
			{
				// The shorter side becomes the rows: a 3×10 grid prints 3 lines of 10, and a 10×3
				// grid is read column-first so it also prints 3 lines of 10.
				bool across = grid.GetLength(0) <= grid.GetLength(1);
				int rows = across ? grid.GetLength(0) : grid.GetLength(1), cols = across ? grid.GetLength(1) : grid.GetLength(0);
				return string.Concat(Enumerable.Range(0, rows).Select(r => "\n      " + string.Join(",", Enumerable.Range(0, cols).Select(c => across ? grid[r, c] : grid[c, r]))));
			}
			// Other two-dimensional arrays show only their element type and size.
			if (v is Array a2 && a2.Rank == 2) return v.GetType().GetElementType().Name + "[" + a2.GetLength(0) + "," + a2.GetLength(1) + "]";
			if (v is Array arr) return "[" + string.Join(", ", arr.Cast<object>().Select(Short)) + "]";
			return Short(v);
		}

		/// <summary>
		/// Styles and engine objects print by name; an engine object that compares equal to null
		/// prints "null".
		/// </summary>
		static string Short(object v) => v switch
		{
			null => "null",
			GUIStyle st => st.name,
			UnityEngine.Object o => o == null ? "null" : o.name,
			_ => v.ToString(),
		};
	}
}
