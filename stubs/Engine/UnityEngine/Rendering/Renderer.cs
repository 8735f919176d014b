// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and TrailRenderer: drawing state only (nothing is
// drawn). `material` gives the renderer its own copy of the shared material on first use, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static readonly List<string> s_SortingLayers = new List<string> { "Default" };

		bool m_Enabled = true;
		Material m_SharedMaterial;
		Material m_Material;
		int m_MaterialOwner;
		int m_SortingLayerID;
		int m_SortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material material
		{
			get
			{
				if (m_Material == null || m_MaterialOwner != GetInstanceID())
				{
					Material source = m_SharedMaterial != null ? m_SharedMaterial : new Material(Shader.Find("Sprites/Default"));
					m_Material = new Material(source);
					m_Material.name = source.name + " (Instance)";
					m_MaterialOwner = GetInstanceID();
				}
				return m_Material;
			}
			set
			{
				m_SharedMaterial = value;
				m_Material = value;
				m_MaterialOwner = GetInstanceID();
			}
		}

		public int sortingLayerID
		{
			get { return m_SortingLayerID; }
			set { m_SortingLayerID = value; }
		}

		// Sorting layer names get ids in the order they are first named ("Default" is 0).
		public string sortingLayerName
		{
			get { return m_SortingLayerID >= 0 && m_SortingLayerID < s_SortingLayers.Count ? s_SortingLayers[m_SortingLayerID] : ""; }
			set
			{
				string name = value ?? "Default";
				int id = s_SortingLayers.IndexOf(name);
				if (id < 0)
				{
					s_SortingLayers.Add(name);
					id = s_SortingLayers.Count - 1;
				}
				m_SortingLayerID = id;
			}
		}

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		/// <summary>
		/// A zero-size box at the position here; Unity's renderer bounds enclose the drawn geometry
		/// in world space, so a MeshRenderer here never has size.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		Sprite m_Sprite;
		Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }

		public override Bounds bounds
		{
			get
			{
				if (m_Sprite == null)
					return base.bounds;
				Vector3 size = m_Sprite.bounds.size;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		/// <summary>
		/// Empty, as no trail points are kept; Unity's Clear removes all of the trail's points.
		/// </summary>
		public void Clear() { }
	}
}
