// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, lights, particles, gizmos and the GUI layer (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		Material m_material;

		// this renderer's own material, made on first use (a copied renderer makes its own copy)
		public Material material
		{
			get
			{
				if (m_material == null) m_material = new Material();
				else if (!ReferenceEquals(m_material.instanceOf, this)) m_material = new Material(m_material);
				m_material.instanceOf = this;
				return m_material;
			}
			internal set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Renderer instanceOf;  // the renderer this material is the instance of

		public Shader shader;

		internal Material() { colors["_Color"] = Color.white; }

		internal Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, Color> entry in source.colors) colors[entry.Key] = entry.Value;
		}

		// the main colour, "_Color"
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		// clear black for a property never set
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// the same Shader for the same name
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shaders[name] = shader = new Shader();
				shader.name = name;
			}
			return shader;
		}
	}

	public class Light : Behaviour
	{
	}

	public class ParticleEmitter : Component
	{
		internal int emitted;

		// counts the emissions
		public void Emit() { emitted++; }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUILayer : Behaviour
	{
		// there are no GUI elements to hit
		public GUIElement HitTest(Vector3 screenPosition) { return null; }
	}
}
