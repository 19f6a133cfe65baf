// A stand-in for the Unity engine: camera, textures and sprites, sprite renderers, animator frames,
// particles and the GUI elements. Nothing is drawn: the state is kept for the host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first enabled camera of the scene.</summary>
		public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>p.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		internal float pixelsPerUnit => 100;
		/// <summary>The frame's size in world units, centred on its pivot.</summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's size times the object's scale, at its position.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale, size = sprite.bounds.size;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	/// <summary>A plain-text controller: each line "STATE STRIP FRAME" names a state and the sprite frame it shows.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal readonly Dictionary<string, (string strip, int frame)?> states = new Dictionary<string, (string, int)?>();

		internal static RuntimeAnimatorController Parse(string name, string text)
		{
			var c = new RuntimeAnimatorController { name = name };
			foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
			{
				string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				c.states[p[0]] = p.Length >= 3 ? (p[1], int.Parse(p[2])) : null;
			}
			return c;
		}
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController _controller;
		/// <summary>The state last played; the host shows it.</summary>
		public string state { get; private set; }
		/// <summary>Triggers set and not yet used by a state; with no state machine, they stay set.</summary>
		internal readonly HashSet<string> triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => _controller;
			set { _controller = value; if (state != null) Play(state); }
		}

		/// <summary>Puts the state's frame from the controller on the SpriteRenderer, when the controller gives one.</summary>
		public void Play(string stateName)
		{
			if (!enabled) return;
			state = stateName;
			if (_controller != null && _controller.states.TryGetValue(stateName, out var frame) && frame != null)
			{
				Sprite[] frames = Resources.LoadAll<Sprite>(frame.Value.strip);
				SpriteRenderer r = GetComponent<SpriteRenderer>();
				if (r != null && frame.Value.frame < frames.Length) r.sprite = frames[frame.Value.frame];
			}
		}
		public void SetTrigger(string name) => triggers.Add(name);

		/// <summary>The local positions of the object's children when the animator first ran: the
		/// pose its clips would set.</summary>
		Dictionary<Transform, Vector3> pose;

		/// <summary>Each frame until it has run: true once the pose is kept.</summary>
		internal bool Run()
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			pose = transform.Cast<Transform>().ToDictionary(t => t, t => t.localPosition);
			return true;
		}

		/// <summary>Switched on again: the children go back to that pose.</summary>
		internal void SwitchedOn()
		{
			if (pose != null) foreach (var p in pose) p.Key.localPosition = p.Value;
		}
	}

	/// <summary>State only: playing, emitting, looping; one that does not loop ends once its duration
	/// has passed after Play.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool enableEmission = true;
		/// <summary>Seconds, Unity's default.</summary>
		public float duration { get; } = 5;
		bool playing;
		float playedAt;
		public bool isPlaying => playing && (loop || Time.time - playedAt < duration - 1e-4f);
		public void Play() => Play(true);
		public void Play(bool withChildren) { PlayOne(this); if (withChildren) ForChildren(PlayOne); }
		static void PlayOne(ParticleSystem p)
		{
			if (!p.isPlaying) p.playedAt = Time.time;
			p.playing = true;
		}
		public void Stop() => Stop(true);
		void Stop(bool withChildren) { playing = false; if (withChildren) ForChildren(p => p.playing = false); }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => isPlaying || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.isPlaying);
		void ForChildren(Action<ParticleSystem> a) { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) a(p); }
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		/// <summary>Screen pixels, y from the bottom.</summary>
		public Rect pixelInset;
		internal bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}
}
