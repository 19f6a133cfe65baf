// The host's scenes: what the engine's scene files would hold, built in code. Each scene has the
// "SoundManager" and the "Main Camera"; each name that a script looks up is there and each public
// field that a script reads is set. Blank placeholders stand for art.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The scenes in build order, Splash first.</summary>
		public static void Register()
		{
			if (Engine.Scenes.Count > 0) return;
			Physics2D.IgnoreLayerCollision(UILayer, 0);
			Engine.AddScene("Splash", Splash);
			Engine.AddScene("MainMenu", MainMenuScene);
			Engine.AddScene("Intro", IntroScene);
			Engine.AddScene("Help", HelpScene);
			Engine.AddScene("Continue", ContinueScene);
			Engine.AddScene("ScenesSelection", ScenesSelectionScene);
			RegisterStages();
			RegisterBosses();
		}

		/// <summary>"sound" or "music": SoundsManager keeps its sound channels first, then its music channels.</summary>
		public static string Channel(AudioSource a)
		{
			SoundsManager m = a.GetComponent<SoundsManager>();
			if (m == null) return "sound";
			return Array.IndexOf(a.GetComponents<AudioSource>(), a) >= m.maxSoundSource ? "music" : "sound";
		}

		// ---- building blocks ----

		static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.parent = parent.transform;
			if (!active) g.SetActive(false);
			return g;
		}

		/// <summary>The world point under a screen pixel (y from the top) for the scene camera at the origin.</summary>
		static Vector3 World(float x, float yFromTop, float z = 0) =>
			new Vector3((x / 800f - 0.5f) * 2 * 5 * 800f / 480f, (0.5f - yFromTop / 480f) * 2 * 5, z);

		static GameObject At(this GameObject g, float x, float yFromTop, float z = 0)
		{
			g.transform.position = World(x, yFromTop, z);
			return g;
		}

		/// <summary>A named blank sprite, standing for art.</summary>
		static UnityEngine.Sprite Blank(string name)
		{
			Texture2D tex = Resources.Load<Texture2D>("Textures/Blank");
			UnityEngine.Sprite s = UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.height, tex.height), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		static SpriteRenderer Sprite(this GameObject g, string name = null)
		{
			SpriteRenderer r = g.AddComponent<SpriteRenderer>();
			r.sprite = Blank(name ?? g.name);
			return r;
		}

		/// <summary>A box collider of the given size in world units.</summary>
		static BoxCollider2D Box(this GameObject g, float w, float h, bool trigger = false)
		{
			BoxCollider2D c = g.AddComponent<BoxCollider2D>();
			c.size = new Vector2(w, h);
			c.isTrigger = trigger;
			return c;
		}

		static GUIStyle Style(string name, string background = null)
		{
			var s = new GUIStyle(name);
			if (background != null) s.normal.background = Resources.Load<Texture2D>(background);
			return s;
		}

		static GUIText Text(GameObject parent, string name)
		{
			GUIText t = Obj(name, parent).AddComponent<GUIText>();
			return t;
		}

		/// <summary>What every scene has: the sound channels and the camera.</summary>
		static void Common()
		{
			GameObject sound = Obj("SoundManager");
			sound.AddComponent<SoundsManager>();
			sound.AddComponent<AudiosManager>();
			GameObject cam = Obj("Main Camera");
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>();
			cam.AddComponent<MainCamera>();
		}

		// ---- the start ----

		static void Splash()
		{
			Common();
			GameObject splash = Obj("Splash");
			splash.Sprite("Splash");
			splash.AddComponent<SplashScr>();
			splash.AddComponent<ThemeMusic>();
		}

		/// <summary>The menu, and its inactive save-slot panel: filled and empty slots 1–3, New Game and Back.</summary>
		static void MainMenuScene()
		{
			Common();
			GameObject menu = Obj("MainMenu");
			MainMenu m = menu.AddComponent<MainMenu>();
			m._play = Style("play"); m._rate = Style("rate"); m._more = Style("more"); m._help = Style("help");
			m._fb = Style("fb");
			m._sound = Style("sound", "Textures/MenuElements/sound");
			m._music = Style("music", "Textures/MenuElements/music");

			m._saveSlot = SlotPanel((g, buttons, avatar) =>
			{
				PlaySaveGame p = g.AddComponent<PlaySaveGame>();
				p._mainMenu = menu; p.button = buttons; p.hero = avatar;
			}, "CheckSave");
		}

		/// <summary>The inactive "SaveSlots" panel: filled slots 1–3 with their labels and gear icons,
		/// empty slots, New Game and Back (each with a collider), the avatar, and the object that
		/// refreshes the slots; attach puts the slot script on each.</summary>
		static GameObject SlotPanel(Action<GameObject, GameObject[], GameObject> attach, string checker)
		{
			GameObject panel = Obj("SaveSlots", null, false);
			GameObject avatar = Obj("Avatar", panel).At(160, 240);
			avatar.Sprite("Hero_0");
			avatar.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Hero");
			var buttons = new GameObject[6];
			for (int i = 1; i <= 3; i++)
			{
				float y = 20 + i * 100;
				GameObject slot = buttons[i - 1] = Obj("Slot" + i, panel).At(440, y, -2);
				slot.Sprite().gameObject.Box(6, 1.8f);
				Text(slot, "slot" + i + "_dungeon");
				Text(slot, "slot" + i + "_stage");
				Text(slot, "slot" + i + "_heartvalue");
				foreach (string gear in new[] { "sword", "shield", "bow" })
					Obj("slot" + i + "_" + gear, slot).Sprite();
				GameObject empty = buttons[i + 2] = Obj("Slot" + i + "_Empty", panel).At(440, y, -2);
				empty.Sprite().gameObject.Box(6, 1.8f);
			}
			Obj("NewGame", panel).At(300, 430, -2).Sprite().gameObject.Box(3, 0.8f);
			Obj("Back", panel).At(580, 430, -2).Sprite().gameObject.Box(3, 0.8f);
			Obj(checker, panel);
			foreach (Transform t in panel.transform)
				if (t.gameObject != avatar) attach(t.gameObject, buttons, avatar);
			return panel;
		}
	}
}
