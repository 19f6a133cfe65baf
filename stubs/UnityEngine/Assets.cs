// A stand-in for the Unity engine: Resources (from a Resources folder beside the program),
// PlayerPrefs (kept in a plain file), audio clips and sources, and text assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds, read from the WAV header.</summary>
		public float length { get; internal set; }
	}

	/// <summary>Plays nothing aloud: it keeps time, and a clip that is not looped stops once its length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		internal float time;
		bool playing, paused;
		public bool isPlaying => playing && !paused;
		/// <summary>Paused, and so resumed by the next Play.</summary>
		public bool isPaused => playing && paused;

		/// <summary>Host hook: a clip started from its beginning.</summary>
		public static event Action<AudioSource> Started;

		/// <summary>Resumes a paused clip; otherwise starts the clip from its beginning.</summary>
		public void Play()
		{
			if (clip == null) return;
			if (playing && paused) { paused = false; return; }
			playing = true; paused = false; time = 0;
			Started?.Invoke(this);
		}
		public void Pause() { if (playing) paused = true; }
		public void Stop() { playing = paused = false; time = 0; }

		internal void Advance(float seconds)
		{
			if (!isPlaying) return;
			time += seconds;
			if (time >= clip.length - 1e-4f)
			{
				if (loop) time = 0;
				else Stop();
			}
		}
	}

	public static class Resources
	{
		/// <summary>The Resources folder; by default the one beside the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Sprite[]> strips = new Dictionary<string, Sprite[]>();

		/// <summary>The file's extension decides the type; a missing path gives null.</summary>
		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object o)) return o;
			string file = new[] { ".txt", ".wav", ".png", ".controller" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
			if (file == null) return null;
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file))
			{
				case ".txt": o = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
				case ".wav": o = new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) }; break;
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					o = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = name };
					break;
				default: o = RuntimeAnimatorController.Parse(name, File.ReadAllText(file)); break;
			}
			return cache[path] = o;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Sprite)) return LoadAll<Sprite>(path).FirstOrDefault() as T;
			return Load(path) as T;
		}

		/// <summary>For sprites: the PNG strip sliced into square frames named FILE_N (one frame: FILE).</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(Sprite)) return Load(path) is T one ? new[] { one } : new T[0];
			if (!strips.TryGetValue(path, out Sprite[] frames))
			{
				frames = new Sprite[0];
				if (Load(path) is Texture2D tex && tex.height > 0)
					frames = Enumerable.Range(0, tex.width / tex.height).Select(i => new Sprite
					{
						texture = tex,
						rect = new Rect(i * tex.height, 0, tex.height, tex.height),
						name = tex.width / tex.height == 1 ? tex.name : tex.name + "_" + i,
					}).ToArray();
				strips[path] = frames;
			}
			return frames.Cast<T>().ToArray();
		}

		static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

		/// <summary>Data bytes over the byte rate of the fmt chunk.</summary>
		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= b.Length;)
			{
				string id = System.Text.Encoding.ASCII.GetString(b, at, 4);
				int size = BitConverter.ToInt32(b, at + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 12);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0;
				at += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	/// <summary>Kept in a plain file ("key, type, value" a line, tab-separated), written at each change.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values;

		/// <summary>The prefs file; by default PlayerPrefs.txt beside the program. Setting it reads that file.</summary>
		public static string FilePath
		{
			get => path ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					if (p.Length == 3) values[p[0]] = p[1] + "\t" + p[2];
				}
			return values;
		}

		static void Set(string key, string type, string value)
		{
			Values()[key] = type + "\t" + value;
			File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
		}

		static string Get(string key, string type) =>
			Values().TryGetValue(key, out string v) && v.StartsWith(type + "\t") ? v.Substring(type.Length + 1) : null;

		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "string", value.Replace('\t', ' ').Replace('\n', ' '));
		public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
		public static bool HasKey(string key) => Values().ContainsKey(key);
	}
}
