// A stand-in for the Unity engine: immediate-mode GUI. A button is pressed when this frame's click
// falls inside its rect (GUI coordinates, y from the top); what was drawn in the last frame is kept
// for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public static class GUI
	{
		/// <summary>One thing drawn: "button", "label" or "texture", its rect, and its text, style or texture name.</summary>
		public class Drawn
		{
			public string kind, text, style;
			public Rect rect;
			public override string ToString() => $"{kind} {rect} {(string.IsNullOrEmpty(style) ? "" : style + " ")}{text}".TrimEnd();
		}

		static List<Drawn> drawing = new List<Drawn>();
		/// <summary>What the last frame drew.</summary>
		public static IReadOnlyList<Drawn> LastFrame { get; private set; } = new List<Drawn>();

		internal static void EndFrame()
		{
			LastFrame = drawing;
			drawing = new List<Drawn>();
		}

		static bool Clicked(Rect r)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return r.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		static string Describe(GUIStyle s) => s == null ? null : s.name + (s.normal.background != null ? "[" + s.normal.background.name + "]" : "");

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawing.Add(new Drawn { kind = "button", rect = position, text = text, style = Describe(style) });
			return Clicked(position);
		}
		public static bool Button(Rect position, string text) => Button(position, text, null);

		public static void Label(Rect position, string text, GUIStyle style) =>
			drawing.Add(new Drawn { kind = "label", rect = position, text = text, style = Describe(style) });

		public static void DrawTexture(Rect position, Texture image) =>
			drawing.Add(new Drawn { kind = "texture", rect = position, text = image?.name });
	}
}
