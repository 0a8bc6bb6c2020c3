// Stand-in for the Unity engine (UnityEngine): colliders, character controller, rigidbody and physics queries over collider bounds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool isTrigger;

		// world axis-aligned bounds
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// bounds of a local box moved, turned and scaled with the transform (a turned box: its 8 corners)
		internal Bounds BoxBounds(Vector3 center, Vector3 size, bool turn)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale, position = t.position;
			Quaternion rotation = turn ? t.rotation : Quaternion.Identity;
			Bounds b = new Bounds(position + Quaternion.Rotate(rotation, Vector3.Scale(center, scale)), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				corner = center + Vector3.Scale(corner, size);
				b.Encapsulate(position + Quaternion.Rotate(rotation, Vector3.Scale(corner, scale)));
			}
			return b;
		}

		// an upright capsule's box: as wide as the capsule, at least as high
		internal Bounds CapsuleBounds(Vector3 center, float radius, float height, bool turn)
		{
			return BoxBounds(center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius), turn);
		}

		// not destroyed, on an active object
		internal bool Live { get { return this != null && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		internal Vector3 center;
		internal Vector3 size = Vector3.One;

		internal override Bounds WorldBounds() { return BoxBounds(center, size, true); }
	}

	// upright along local y
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal float height = 2f;

		/// <summary>
		/// Always upright along local y in this stub; Unity's CapsuleCollider can also lie along x
		/// or z by its direction.
		/// </summary>
		internal override Bounds WorldBounds() { return CapsuleBounds(center, radius, height, true); }
	}

	// a capsule that always stands upright
	public class CharacterController : Collider
	{
		internal Vector3 center;
		public float radius = 0.5f;
		internal float height = 2f;
		Vector3 m_velocity;

		public Vector3 velocity { get { return m_velocity; } }

		internal override Bounds WorldBounds() { return CapsuleBounds(center, radius, height, false); }

		// moves along the ground plane by speed per second, sliding along the colliders it would walk into
		public bool SimpleMove(Vector3 speed)
		{
			// Here y is dropped, no gravity is applied and true is always returned; Unity's
			// SimpleMove also ignores y but applies gravity and returns whether the character is
			// grounded.
			m_velocity = new Vector3(speed.x, 0f, speed.z);
			Vector3 start = transform.position;
			Vector3 step = m_velocity * Time.deltaTime;
			if (Physics.Blocked(this))
			{
				transform.position = start + step;
				return true;
			}
			foreach (Vector3 tried in new[] { step, new Vector3(step.x, 0f, 0f), new Vector3(0f, 0f, step.z) })
			{
				transform.position = start + tried;
				if (!Physics.Blocked(this)) return true;
			}
			transform.position = start;
			return true;
		}
	}

	/// <summary>
	/// An empty body: nothing is simulated, so its object neither falls nor takes forces as with
	/// Unity's Rigidbody; here it only makes its object's collider one that sets off triggers.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	public static class Physics
	{
		static readonly Dictionary<Collider, HashSet<Collider>> ignored = new Dictionary<Collider, HashSet<Collider>>(SameCollider.Instance);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>(SamePair.Instance);

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			if (collider1 == null || collider2 == null) return;
			Remember(collider1, collider2);
			Remember(collider2, collider1);
		}

		static void Remember(Collider a, Collider b)
		{
			HashSet<Collider> set;
			if (!ignored.TryGetValue(a, out set)) ignored[a] = set = new HashSet<Collider>(SameCollider.Instance);
			set.Add(b);
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			HashSet<Collider> set;
			return ignored.TryGetValue(a, out set) && set.Contains(b);
		}

		// whether a character stands in a solid collider that is not another character (the ground under it aside)
		internal static bool Blocked(CharacterController character)
		{
			Bounds b = character.bounds;
			Vector3 min = b.min + new Vector3(0f, 0.05f, 0f);
			Bounds body = new Bounds((min + b.max) * 0.5f, b.max - min);
			foreach (Collider c in Colliders(~0))
			{
				if (c.isTrigger || c is CharacterController || c.gameObject == character.gameObject) continue;
				if (IsIgnored(character, c) || IsIgnored(c, character)) continue;
				if (body.Intersects(c.bounds)) return true;
			}
			return false;
		}

		// live colliders on the layers of the mask
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// nearest collider the ray enters within distance (colliders around the origin are not hit)
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (ray.direction.sqrMagnitude < 0.5f) return false;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				float t;
				// Rays, capsule checks and capsule casts in this stub meet each collider's
				// world-aligned bounds box, so a turned box or a capsule is met at its bounds, not
				// at its true shape as in Unity.
				if (c.bounds.IntersectRay(ray.origin, ray.direction, out t) && t <= distance && (!found || t < hitInfo.distance))
				{
					hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
					found = true;
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			Vector3 d = end - start;
			return Raycast(new Ray(start, d), out hit, d.magnitude, layerMask);
		}

		// does a capsule from point1 to point2 of the radius overlap any collider?
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				b.Expand(2f * radius);
				if (b.IntersectSegment(start, end)) return true;
			}
			return false;
		}

		// a capsule swept along direction: the collider bounds grown by the radius and the capsule's segment
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude < 0.5f) return false;
			Vector3 seg = point2 - point1;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min - Vector3.One * radius - Vector3.Max(seg, Vector3.zero);
				Vector3 hi = b.max + Vector3.One * radius - Vector3.Min(seg, Vector3.zero);
				Bounds swept = new Bounds((lo + hi) * 0.5f, hi - lo);
				float t;
				if (swept.IntersectRay(point1, dir, out t) && t <= distance && (!found || t < hitInfo.distance))
				{
					Vector3 p = point1 + dir * t;
					p = Vector3.Max(b.min, Vector3.Min(b.max, p));
					hitInfo = new RaycastHit { collider = c, distance = t, point = p };
					found = true;
				}
			}
			return found;
		}

		// once a frame after LateUpdate: OnTriggerEnter/Exit when a character's bounds start or stop overlapping a trigger
		internal static void UpdateTriggers()
		{
			ForgetDestroyed();
			List<Collider> triggers = new List<Collider>(), characters = new List<Collider>();
			foreach (Collider c in Colliders(~0))
				if (c.isTrigger) triggers.Add(c);
			foreach (Object o in Object.FindObjectsOfType(typeof(CharacterController)))
				AddCharacter(characters, o as Collider);
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = o as Rigidbody;
				if (body != null && body.gameObject != null && body.gameObject.GetComponent<CharacterController>() == null)
					AddCharacter(characters, body.gameObject.collider);
			}

			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>(SamePair.Instance);
			foreach (Collider trigger in triggers)
			{
				Bounds tb = trigger.bounds;
				foreach (Collider character in characters)
				{
					if (ReferenceEquals(trigger.gameObject, character.gameObject) || IsIgnored(trigger, character)) continue;
					if (tb.Intersects(character.bounds)) now.Add(new KeyValuePair<Collider, Collider>(trigger, character));
				}
			}

			List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>(), enters = new List<KeyValuePair<Collider, Collider>>();
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && pair.Key.Live && pair.Value.Live) exits.Add(pair);
			foreach (KeyValuePair<Collider, Collider> pair in now)
				if (!touching.Contains(pair)) enters.Add(pair);
			touching = now;

			// exits first, so that moving from one trigger into the next leaves before it enters
			foreach (KeyValuePair<Collider, Collider> pair in exits) Send("OnTriggerExit", pair);
			foreach (KeyValuePair<Collider, Collider> pair in enters) Send("OnTriggerEnter", pair);
		}

		static void ForgetDestroyed()
		{
			List<Collider> gone = new List<Collider>();
			foreach (KeyValuePair<Collider, HashSet<Collider>> entry in ignored)
			{
				if (entry.Key == null) gone.Add(entry.Key);
				else entry.Value.RemoveWhere(c => c == null);
			}
			foreach (Collider c in gone) ignored.Remove(c);
		}

		static void AddCharacter(List<Collider> characters, Collider c)
		{
			if (c != null && c.Live && !characters.Exists(x => ReferenceEquals(x, c))) characters.Add(c);
		}

		static void Send(string message, KeyValuePair<Collider, Collider> pair)
		{
			if (pair.Key.Live && pair.Value.Live) pair.Key.gameObject.SendMessage(message, pair.Value);
			if (pair.Key.Live && pair.Value.Live) pair.Value.gameObject.SendMessage(message, pair.Key);
		}

		// identity comparers: destroyed colliders must still be found to be dropped
		sealed class SameCollider : IEqualityComparer<Collider>
		{
			internal static readonly SameCollider Instance = new SameCollider();
			public bool Equals(Collider a, Collider b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Collider c) { return RuntimeHelpers.GetHashCode(c); }
		}

		sealed class SamePair : IEqualityComparer<KeyValuePair<Collider, Collider>>
		{
			internal static readonly SamePair Instance = new SamePair();
			public bool Equals(KeyValuePair<Collider, Collider> a, KeyValuePair<Collider, Collider> b) { return ReferenceEquals(a.Key, b.Key) && ReferenceEquals(a.Value, b.Value); }
			public int GetHashCode(KeyValuePair<Collider, Collider> p) { return RuntimeHelpers.GetHashCode(p.Key) * 31 + RuntimeHelpers.GetHashCode(p.Value); }
		}
	}
}
