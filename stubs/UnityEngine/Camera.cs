// Stand-in for the Unity engine (UnityEngine): the perspective camera.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The near plane is fixed at 0.3 here; in Unity, nearClipPlane can be set.
		/// </summary>
		internal const float NearClipPlane = 0.3f;

		// vertical, in degrees
		public float fieldOfView = 60f;

		internal float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>
		/// Always the whole screen, unlike Unity, where the camera's viewport rect may be smaller.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

		// the first enabled camera on an active object tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// viewport x,y (0..1 from the bottom left) and z = distance along the view direction
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
			float z = local.z, tan = TanHalfFov;
			if (Math.Abs(z) < 1e-6f) z = z < 0f ? -1e-6f : 1e-6f;
			return new Vector3(0.5f + 0.5f * local.x / (z * tan * aspect), 0.5f + 0.5f * local.y / (z * tan), local.z);
		}

		// screen pixels from the bottom left, z = distance along the view direction
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// z is the distance along the view direction
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + Quaternion.Rotate(transform.rotation, ViewDirection(position.x, position.y) * position.z);
		}

		// from the near plane through the screen pixel (from the bottom left)
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = Screen.width > 0 ? Screen.width : 1, h = Screen.height > 0 ? Screen.height : 1;
			Vector3 d = Quaternion.Rotate(transform.rotation, ViewDirection(position.x / w, position.y / h));
			return new Ray(transform.position + d * NearClipPlane, d);
		}

		// camera-space direction through a viewport point, with z = 1
		Vector3 ViewDirection(float vx, float vy)
		{
			float tan = TanHalfFov;
			return new Vector3((2f * vx - 1f) * tan * aspect, (2f * vy - 1f) * tan, 1f);
		}
	}
}
