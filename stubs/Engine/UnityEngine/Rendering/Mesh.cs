// Stand-in for UnityEngine.Mesh and MeshFilter: mesh data kept as state; `mesh` gives the filter its own copy of the
// shared mesh on first use, as in Unity.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Bounds m_Bounds;

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		/// <summary>
		/// These getters hand back the stored array itself, so editing it changes the mesh; Unity's
		/// mesh array getters give a fresh copy on each call.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			m_Bounds.SetMinMax(min, max);
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.m_Name = m_Name;
			m.m_Vertices = (Vector3[])m_Vertices.Clone();
			m.triangles = (int[])triangles.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.uv2 = (Vector2[])uv2.Clone();
			m.colors = (Color[])colors.Clone();
			m.normals = (Vector3[])normals.Clone();
			m.m_Bounds = m_Bounds;
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		int m_MeshOwner;

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null || m_MeshOwner != GetInstanceID())
				{
					m_Mesh = m_Mesh != null ? m_Mesh.Copy() : new Mesh();
					m_MeshOwner = GetInstanceID();
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				m_MeshOwner = GetInstanceID();
			}
		}
	}
}
