// Stand-in for the Unity engine (UnityEngine): rectangles, bounds, rays and planes.
using System;

namespace UnityEngine
{
	public enum Space
	{
		/// <summary>
		/// Only World is defined here; Unity also has Self.
		/// </summary>
		World = 0
	}

	public struct Rect
	{
		float m_x, m_y, m_width, m_height;

		public Rect(float left, float top, float width, float height) { m_x = left; m_y = top; m_width = width; m_height = height; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }
		public float xMin { get { return m_x; } }
		public float yMin { get { return m_y; } }
		public float xMax { get { return m_x + m_width; } }
		public float yMax { get { return m_y + m_height; } }
		public Vector2 size { get { return new Vector2(m_width, m_height); } }

		// the far edges are outside, as in Unity
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}

	public struct Bounds
	{
		Vector3 m_center, m_extents;

		internal Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		// grows the size by amount along each axis
		public void Expand(float amount) { m_extents = m_extents + Vector3.One * (amount * 0.5f); }

		internal void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
			m_center = (lo + hi) * 0.5f;
			m_extents = (hi - lo) * 0.5f;
		}

		// distance along a ray (unit direction) to where it enters the box: false if it misses or starts inside
		internal bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i], d = direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo[i] || o > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
				if (near > far) return false;
			}
			if (near < 0f) return false;
			distance = near;
			return true;
		}

		// does the segment a..b touch the box?
		internal bool IntersectSegment(Vector3 a, Vector3 b)
		{
			if (Contains(a) || Contains(b)) return true;
			Vector3 d = b - a;
			float length = d.magnitude, t;
			return length > 0f && IntersectRay(a, d * (1f / length), out t) && t <= length;
		}
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;

		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }

		internal Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public struct Plane
	{
		Vector3 m_normal;
		float m_distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_normal = inNormal.normalized;
			m_distance = -Vector3.Dot(m_normal, inPoint);
		}

		// enter: distance along the ray to the plane; false when parallel or behind
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, m_normal);
			float toPlane = -Vector3.Dot(ray.origin, m_normal) - m_distance;
			if (Math.Abs(along) < 1e-6f) { enter = 0f; return false; }
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
