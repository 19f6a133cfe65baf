// A stand-in for the Unity engine: the player loop. The host registers scene builders, loads the
// first scene and calls Frame once per frame; Engine.Output receives what a player would notice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float FixedStep = 0.02f;

		/// <summary>Scene builders by name, in build order (Application.LoadLevel(int) uses the order).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		/// <summary>Lines for the host to show: scene loads, clips started, URLs, quit, Debug.Log, script errors.</summary>
		public static event Action<string> Output;
		/// <summary>Exceptions thrown by scripts; like Unity, the frame goes on after one.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Animator> notRun = new List<Animator>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static bool loading;
		static string pendingLevel;
		static float fixedAccumulator;
		static GameObject mouseTarget;

		class Invocation { public MonoBehaviour target; public string method; public float due; }

		/// <summary>The objects of the scene, in creation order.</summary>
		public static IReadOnlyList<GameObject> AllObjects => Objects.Where(g => !g.destroyed).ToList();

		internal static void Print(string line) => Output?.Invoke(line);

		public static void AddScene(string name, Action build) => Scenes.Add(new KeyValuePair<string, Action>(name, build));

		/// <summary>Forgets everything but the registered scenes, and loads the first scene or the one named.</summary>
		public static void Start(string scene = null)
		{
			Time.timeScale = 1;
			Time.time = 0;
			fixedAccumulator = 0;
			Input.Reset();
			Errors.Clear();
			Application.quitRequested = false;
			Screen.SetResolution(800, 480, true);
			Load(scene ?? Scenes[0].Key);
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		static void Load(string name)
		{
			Action build = Scenes.FirstOrDefault(s => s.Key == name).Value;
			if (build == null) { Print("no scene named " + name); return; }
			foreach (GameObject g in Objects) g.destroyed = true;
			foreach (MonoBehaviour b in Behaviours) b.destroyed = true;
			Objects.Clear(); Behaviours.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear(); notRun.Clear(); contacts.Clear();
			mouseTarget = null;
			Application.loadedLevelName = name;
			Application.loadedLevel = Scenes.FindIndex(s => s.Key == name);
			Print("scene: " + name);
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null).ToList()) Activated(g);
		}

		internal static void Register(GameObject g) { Objects.Add(g); }

		internal static void Added(Component c)
		{
			if (c is Animator an) notRun.Add(an);
			if (c is MonoBehaviour b)
			{
				Behaviours.Add(b);
				if (!loading && b.gameObject.activeInHierarchy) { Awake(b); if (b.enabled) Call(b, "OnEnable"); }
			}
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void Activated(GameObject g)
		{
			if (loading || !g.activeInHierarchy) return;
			foreach (GameObject o in g.transform.SelfAndDescendants().Where(o => o.activeInHierarchy).ToList())
				foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
				{
					Awake(b);
					if (b.enabled && o.activeInHierarchy) Call(b, "OnEnable");
				}
		}

		internal static void Deactivated(List<GameObject> wereActive)
		{
			if (loading) return;
			foreach (GameObject o in wereActive.Where(o => !o.activeInHierarchy))
				foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
				{
					StopCoroutines(b);
					if (b.enabled) Call(b, "OnDisable");
				}
		}

		internal static void EnabledChanged(Behaviour c)
		{
			if (c is Animator a && a.enabled) a.SwitchedOn();
			if (loading || !(c is MonoBehaviour b) || !b.gameObject.activeInHierarchy) return;
			// A behaviour that is switched off here also has its coroutines stopped, unlike Unity,
			// which keeps a disabled script's coroutines running and stops them only when the
			// object is deactivated or destroyed.
			if (b.enabled) { Awake(b); Call(b, "OnEnable"); }
			else { StopCoroutines(b); Call(b, "OnDisable"); }
		}

		internal static void Destroy(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj is Component c && !(obj is Transform))
			{
				c.gameObject.components.Remove(c);
				Forget(c);
				return;
			}
			GameObject root = obj as GameObject ?? (obj as Transform)?.gameObject;
			if (root == null) return;
			foreach (GameObject g in root.transform.SelfAndDescendants().ToList())
			{
				g.destroyed = true;
				Objects.Remove(g);
				foreach (Component k in g.components) Forget(k);
			}
			root.transform.parent?.children.Remove(root.transform);
		}

		static void Forget(Component k)
		{
			k.destroyed = true;
			if (k is MonoBehaviour mb) { Behaviours.Remove(mb); CancelInvoke(mb, null); StopCoroutines(mb); }
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static bool Has(MonoBehaviour b, string name) => Find(b.GetType(), name) != null;

		/// <summary>Calls a script's method by name, as Unity's messages do; a thrown exception is logged.</summary>
		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Print("error in " + b.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		static void SendMessage(GameObject g, string name, object arg)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Call(b, name, arg);
		}

		// ---- invoke and coroutines ----

		internal static void AddInvoke(MonoBehaviour b, string method, float delay) =>
			invokes.Add(new Invocation { target = b, method = method, due = Time.time + delay });

		internal static void CancelInvoke(MonoBehaviour b, string method) =>
			invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method));

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = b };
			if (routine == null) return c;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Errors.Add(e);
				Print("error in coroutine of " + c.owner.GetType().Name + ": " + e);
				return;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, including the
			// Coroutine that StartCoroutine returns, resumes it on the next frame, unlike Unity,
			// which waits for a yielded coroutine to finish.
			c.waitUntil = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		// ---- the frame ----

		/// <summary>One frame: start (animators keep their pose), fixed steps with 2D contacts, mouse events, Update, invokes, coroutines, audio, OnGUI, then a requested scene load.</summary>
		public static void Frame()
		{
			Input.BeginFrame();
			// Unlike Unity, which measures real frame time, every frame here lasts the same. At
			// timeScale 1 the loop below runs exactly one fixed step per frame, and at 0.5 it runs
			// one every second frame, since 0.01 + 0.01 first reaches 0.02 then.
			Time.deltaTime = FixedStep * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour b in Behaviours.ToList()) StartIfDue(b);
			notRun.RemoveAll(a => a.destroyed || a.Run());

			if (Time.timeScale > 0)
			{
				fixedAccumulator += Time.deltaTime;
				while (fixedAccumulator >= FixedStep - 1e-5f)
				{
					fixedAccumulator -= FixedStep;
					foreach (MonoBehaviour b in Behaviours.ToList())
						if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
					Physics2D.Contacts(ref contacts, SendMessage);
				}
			}

			MouseEvents();

			// A behaviour activated during this phase waits for the next frame.
			foreach (MonoBehaviour b in Behaviours.Where(b => b.isActiveAndEnabled).ToList())
			{
				if (!b.isActiveAndEnabled) continue;
				StartIfDue(b);
				Call(b, "Update");
			}

			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Remove(i)) continue;
				if (!i.target.destroyed) Call(i.target, i.method);
			}

			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.waitUntil > Time.time + 1e-4f) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (AudioSource a in Objects.ToList().SelectMany(g => g.GetComponents<AudioSource>())) a.Advance(FixedStep);

			// OnGUI runs once a frame here, unlike Unity, which calls it at least twice a frame
			// (layout and repaint) and again for each input event.
			foreach (MonoBehaviour b in Behaviours.Where(b => b.isActiveAndEnabled && Has(b, "OnGUI")).ToList())
				if (b.isActiveAndEnabled) Call(b, "OnGUI");
			GUI.EndFrame();

			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void StartIfDue(MonoBehaviour b)
		{
			if (b.started || !b.isActiveAndEnabled) return;
			b.started = true;
			if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseUp are sent, and only for the left button. Unity also sends
		/// OnMouseDrag, OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
		/// </summary>
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Vector2 p = Input.mousePosition;
				mouseTarget = Objects.LastOrDefault(g => g.activeInHierarchy && g.GetComponent<GUITexture>() is GUITexture t && t.enabled && t.HitTest(p))
					?? Physics2D.Raycast(Camera.main?.ScreenToWorldPoint(p) ?? (Vector3)p, Vector2.zero).collider?.gameObject;
				SendMessage(mouseTarget, "OnMouseDown", null);
			}
			else if (Input.GetMouseButtonUp(0) && mouseTarget != null)
			{
				SendMessage(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
		}
	}
}
