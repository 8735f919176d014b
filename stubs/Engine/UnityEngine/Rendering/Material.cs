// Stand-in for UnityEngine.Material and Shader: named shader properties kept as state (color is "_Color",
// mainTexture is "_MainTex"); nothing is drawn. Shader.Find gives one shader object a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader m_Shader;
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		// A blank material (an unset asset field).
		Material() : this((Shader)null) { }

		public Material(Shader shader)
		{
			m_Shader = shader;
			m_Name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Name = source.m_Name;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			renderQueue = source.renderQueue;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get; set; } = 3000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : (name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader() { }
		Shader(string name) { m_Name = name; }

		public bool isSupported { get { return true; } }

		/// <summary>
		/// Unlike Unity, where Find gives null for a name that no shader has, this stub makes and
		/// caches a shader for any name, so a misspelt name still gives an object.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader(name);
				s_Shaders[name] = s;
			}
			return s;
		}
	}
}
