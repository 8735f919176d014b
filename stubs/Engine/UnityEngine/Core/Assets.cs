// Stand-in for UnityEngine's asset classes TextAsset, Texture, Texture2D, Sprite and AudioClip. There is
// no art or sound: a Sprite/Texture/AudioClip is a blank placeholder (32x32 pixels, 100 pixels per unit).
// Assets.CreateBlank makes a blank asset of any asset type, named after its path or field.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(string name, byte[] bytes)
		{
			m_Name = name;
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 32;
		public virtual int height { get; set; } = 32;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;

		internal Sprite() { }

		public Rect rect { get { return new Rect(0f, 0f, m_Texture.width, m_Texture.height); } }
		public float pixelsPerUnit { get { return 100f; } }

		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(m_Texture.width / 100f, m_Texture.height / 100f, 0f)); }
		}
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get { return 1f; } }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public static class Assets
	{
		/// <summary>A blank asset of that type (Sprite, Texture, AudioClip, Material, TextAsset...) with that name.</summary>
		public static Object CreateBlank(Type type, string name)
		{
			Object o;
			if (type == typeof(Sprite))
			{
				Sprite s = new Sprite();
				s.m_Texture = new Texture2D();
				s.m_Texture.m_Name = name;
				o = s;
			}
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
				o.m_InstanceID = o.ShallowCopy().m_InstanceID;
			}
			o.m_Name = name;
			return o;
		}
	}
}
