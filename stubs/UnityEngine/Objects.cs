// A stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		public static void Destroy(Object obj) { if (obj != null) Engine.Destroy(obj); }

		// Unity's == treats a destroyed object as null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// Equals here is plain reference identity, so a destroyed object's Equals(null) gives
		/// false in this stub, unlike Unity, whose Equals compares as its == does and gives true.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// This stub keeps a single required type per attribute, unlike Unity's RequireComponent,
		/// which also has constructors taking two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;
		/// <summary>The physics layer: Physics2D.IgnoreLayerCollision keeps layers apart.</summary>
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.attach(this);
			components.Add(transform);
			Engine.Register(this);
		}

		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			List<GameObject> before = transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
			_activeSelf = value;
			if (value) Engine.Activated(this);
			else Engine.Deactivated(before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.attach(this);
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => !c.destroyed).ToArray();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>This object's and its active descendants' components, depth first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component =>
			transform.SelfAndDescendants().Where(g => g == this || includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<T>()).ToArray();

		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		/// <summary>The first active object of that name, in creation order.</summary>
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal void attach(GameObject g) { _gameObject = g; }
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public override string name { get => _gameObject.name; set => _gameObject.name = value; }
		public T GetComponent<T>() where T : Component => _gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T[] GetComponents<T>() where T : Component => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => _gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public Renderer renderer => _gameObject.renderer;
		public ParticleSystem particleSystem => _gameObject.particleSystem;
		public GUITexture guiTexture => _gameObject.guiTexture;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; Engine.EnabledChanged(this); }
		}
		internal bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) =>
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName));
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float waitUntil;
		internal bool done;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => _parent;
			set => SetParent(value);
		}

		/// <summary>Keeps the world position, as Unity's parent setter does.</summary>
		internal void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public int GetChildCount() => children.Count(c => !c.destroyed);
		public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject g in c.SelfAndDescendants()) yield return g;
		}

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		internal Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition);
			set
			{
				if (_parent == null) { _localPosition = value; return; }
				Vector3 d = Inverse(_parent.rotation) * (value - _parent.position);
				Vector3 s = _parent.lossyScale;
				_localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent == null ? value : Inverse(_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		static Quaternion Inverse(Quaternion q) => new Quaternion(System.Numerics.Quaternion.Inverse(q.N));

		public void Translate(Vector3 t, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * t : t;
		}
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion r = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) _localRotation = _localRotation * r;
			else rotation = r * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion r = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) _localRotation = _localRotation * r;
			else rotation = r * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
