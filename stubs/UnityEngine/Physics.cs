// A stand-in for the Unity engine: 2D boxes and their contacts, with no forces; a body is only
// pushed back out of a solid collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 localSize => Vector2.zero;

		/// <summary>The box in world space: its transform's position, scaled by its scale.</summary>
		internal (Vector2 min, Vector2 max) Box()
		{
			Vector3 s = transform.lossyScale;
			Vector2 half = new Vector2(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y)) / 2;
			Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			return (c - half, c + half);
		}

		internal bool Contains(Vector2 p)
		{
			var (min, max) = Box();
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2? _size;
		/// <summary>Fits the sprite when there is one, as Unity sizes a new box; else one unit.</summary>
		public Vector2 size
		{
			get
			{
				if (_size == null)
				{
					Sprite s = GetComponent<SpriteRenderer>()?.sprite;
					_size = s != null ? (Vector2)s.bounds.size : Vector2.one;
				}
				return _size.Value;
			}
			set => _size = value;
		}
		internal override Vector2 localSize => size;
	}

	/// <summary>Marks a body: its solid colliders are pushed out of solid colliders that have none.</summary>
	public class Rigidbody2D : Component
	{
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		/// <summary>The layer collision matrix: no contacts between these two layers.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var pair = (System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2));
			if (ignore) ignored.Add(pair); else ignored.Remove(pair);
		}

		static IEnumerable<Collider2D> Live() =>
			Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

		/// <summary>At a point (a zero direction): the collider there, the nearest to the camera first.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = Live().Where(c => c.Contains(origin)).OrderBy(c => c.transform.position.z).FirstOrDefault() };
		}

		static bool Listens(GameObject g) => g.GetComponents<MonoBehaviour>().Any(b =>
			Engine.Has(b, "OnTriggerEnter2D") || Engine.Has(b, "OnTriggerStay2D") || Engine.Has(b, "OnCollisionEnter2D") || Engine.Has(b, "OnCollisionStay2D"));

		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}

		/// <summary>One fixed step: every overlapping pair gets Enter the first step and Stay after
		/// (none where neither object has a script that listens), then a body is pushed out of
		/// solid colliders. Colliders of one body (an object and its children) and layers kept
		/// apart are skipped.</summary>
		internal static void Contacts(ref HashSet<(Collider2D, Collider2D)> last, Action<GameObject, string, object> send)
		{
			var all = Live().Select(c => (c, box: c.Box(), listens: Listens(c.gameObject), body: Body(c))).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var pushed = new List<(Rigidbody2D, Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					var (a, ba, la, ra) = all[i];
					var (b, bb, lb, rb) = all[j];
					if (ba.min.x >= bb.max.x || bb.min.x >= ba.max.x || ba.min.y >= bb.max.y || bb.min.y >= ba.max.y) continue;
					if (Related(a.transform, b.transform)) continue;
					int la2 = a.gameObject.layer, lb2 = b.gameObject.layer;
					if (ignored.Contains((System.Math.Min(la2, lb2), System.Math.Max(la2, lb2)))) continue;
					if (ra != null && rb == null) pushed.Add((ra, a, b));
					if (rb != null && ra == null) pushed.Add((rb, b, a));
					if (la || lb) now.Add((a, b));
				}
			foreach (var (a, b) in now)
			{
				bool first = !last.Contains((a, b));
				if (a.isTrigger || b.isTrigger)
				{
					string m = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
					if (a.enabled && b.enabled) send(a.gameObject, m, b);
					if (a.enabled && b.enabled) send(b.gameObject, m, a);
				}
				else
				{
					string m = first ? "OnCollisionEnter2D" : "OnCollisionStay2D";
					if (a.enabled && b.enabled) send(a.gameObject, m, new Collision2D { collider = b });
					if (a.enabled && b.enabled) send(b.gameObject, m, new Collision2D { collider = a });
				}
			}
			last = now;
			foreach (var (body, a, b) in pushed) PushApart(body, a, b);
		}

		static Rigidbody2D Body(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
			return null;
		}

		/// <summary>A solid overlap of a body's collider a and a collider b with no body moves the
		/// body back out, along the axis of least overlap.</summary>
		static void PushApart(Rigidbody2D body, Collider2D a, Collider2D b)
		{
			if (a.isTrigger || b.isTrigger || !a.isActiveAndEnabled || !b.isActiveAndEnabled) return;
			var (amin, amax) = a.Box();
			var (bmin, bmax) = b.Box();
			float left = amax.x - bmin.x, right = bmax.x - amin.x, down = amax.y - bmin.y, up = bmax.y - amin.y;
			if (left <= 0 || right <= 0 || down <= 0 || up <= 0) return;
			float x = left < right ? -left : right, y = down < up ? -down : up;
			body.transform.position += Math.Abs(x) < Math.Abs(y) ? new Vector3(x, 0, 0) : new Vector3(0, y, 0);
		}
	}
}
