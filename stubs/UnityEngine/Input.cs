// A stand-in for the Unity engine: input, time, screen, application and log. The host sets the
// input (held keys, clicks, touches); Engine.Frame moves it on a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, S, W }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Held { public KeyCode key; public int frames; }
		class Finger { public int id, frames, age; public Vector2 position, last; }

		static readonly List<Held> keys = new List<Held>();
		static readonly List<Finger> fingers = new List<Finger>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static Vector2? click;
		static bool mouseNow, mouseBefore;
		static int nextFinger;

		/// <summary>Holds a key for the next n frames.</summary>
		public static void HoldKey(KeyCode key, int frames = 1) => keys.Add(new Held { key = key, frames = frames });

		/// <summary>Presses the mouse at a screen pixel (y from the top, as in GUI rects) for the next frame.</summary>
		public static void Click(float x, float yFromTop) => click = new Vector2(x, Screen.height - yFromTop);

		/// <summary>Holds a touch at a screen pixel (y from the top) for the next n frames.</summary>
		public static void HoldTouch(float x, float yFromTop, int frames = 1) =>
			fingers.Add(new Finger { id = nextFinger++, frames = frames, position = new Vector2(x, Screen.height - yFromTop) });

		internal static void Reset() { keys.Clear(); fingers.Clear(); now.Clear(); before.Clear(); current = new Touch[0]; click = null; mouseNow = mouseBefore = false; }

		internal static void BeginFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(keys.Where(k => k.frames > 0).Select(k => k.key));
			keys.ForEach(k => k.frames--);
			keys.RemoveAll(k => k.frames < 0);

			current = fingers.Where(f => f.frames > 0).Select(f => new Touch
			{
				position = f.position,
				deltaPosition = f.age == 0 ? Vector2.zero : f.position - f.last,
				phase = f.age == 0 ? TouchPhase.Began : f.position == f.last ? TouchPhase.Stationary : TouchPhase.Moved,
			}).ToArray();
			foreach (Finger f in fingers) { f.last = f.position; f.age++; f.frames--; }
			fingers.RemoveAll(f => f.frames < 0);

			mouseBefore = mouseNow;
			if (click != null) { mousePosition = click.Value; mouseNow = true; click = null; }
			else if (current.Length > 0) { mousePosition = current[0].position; mouseNow = true; }
			else mouseNow = false;
		}

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);

		/// <summary>The mouse, or the first touch standing in for it as on a phone; y from the bottom.</summary>
		internal static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && mouseNow;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseNow && !mouseBefore;
		internal static bool GetMouseButtonUp(int button) => button == 0 && !mouseNow && mouseBefore;

		public static int touchCount => current.Length;
		public static Touch[] touches => current.ToArray();
		public static Touch GetTouch(int index) => current[index];
	}

	public static class Time
	{
		/// <summary>0.02 s a frame, times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static bool quitRequested { get; set; }

		/// <summary>The scene goes at the end of this frame and the host's builder makes the new one.</summary>
		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.Scenes[index].Key);
		public static void OpenURL(string url) => Engine.Print("open URL: " + url);
		public static void Quit() { if (!quitRequested) Engine.Print("quit"); quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log: " + message);
	}
}
