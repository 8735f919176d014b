/*
 * Shows a planet as a single textured quad sized from its data, with its name drawn above it in
 * its faction's colour. Init must run before the first OnGUI, because OnGUI reads the stored
 * PlanetData. Init copies the renderer's material so each planet has its own instance, rebuilds
 * the mesh and looks up the faction colour. OnDestroy destroys that copied material.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Planet : MonoBehaviour {

	public const float DEFAULT_SIZE = 350f;

	Material m_Material;
	PlanetData m_PlanetData;

	Color m_FactionColor;

	public void Init(PlanetData data){
		m_PlanetData = data;

		m_Material = new Material(GetComponent<MeshRenderer>().material);
		GetComponent<MeshRenderer>().material = m_Material;
		name = data.name;

		Mesh mesh;
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		mesh = GetComponent<MeshFilter>().mesh;

		// Half-extent of the quad: a data.size of 2 puts the corners at ±350, making a 700-unit
		// square.
		float size = 175*data.size;

		int numberOfRects = 1;
		int[] triangles = new int[numberOfRects * 6];

		Vector3[] vertices = new Vector3[numberOfRects * 4];
		Vector2[] uv = new Vector2[numberOfRects * 4];
		Color[] colors = new Color[numberOfRects * 4];
		for (int i = 0; i < numberOfRects; i++)
		{
			// Corners go bottom-left, bottom-right, top-left, top-right, matching the UVs below.
			vertices[4 * i + 0] = new Vector2(-size, -size);
			vertices[4 * i + 1] = new Vector2(size, -size);
			vertices[4 * i + 2] = new Vector2(-size, size);
			vertices[4 * i + 3] = new Vector2(size, size);
			
			colors[4 * i + 0] = Color.white;
			colors[4 * i + 1] = Color.white;
			colors[4 * i + 2] = Color.white;
			colors[4 * i + 3] = Color.white;

			uv[4 * i + 0] = new Vector2(0, 0);
			uv[4 * i + 1] = new Vector2(1, 0);
			uv[4 * i + 2] = new Vector2(0, 1);
			uv[4 * i + 3] = new Vector2(1, 1);
		}
		
		for (int i = 0; i < numberOfRects; i++)
		{
			// Two triangles, (0,3,1) and (0,2,3), cover the quad.
			triangles[6 * i + 0] = i * 4;
			triangles[6 * i + 1] = i * 4 + 3;
			triangles[6 * i + 2] = i * 4 + 1;
			triangles[6 * i + 3] = i * 4 + 0;
			triangles[6 * i + 4] = i * 4 + 2;
			triangles[6 * i + 5] = i * 4 + 3;
		}
		
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.colors = colors;
		mesh.uv = uv;

		// Factions missing from Common.factions fall back to gray.
		if(Common.factions.ContainsKey(m_PlanetData.faction)) {
			m_FactionColor = Common.factions[m_PlanetData.faction].mainColor;
		} else {
			m_FactionColor = Color.gray;
		}
	}

	void OnDestroy() {
		Object.DestroyImmediate(m_Material);
	}
	// Update is called once per frame
	void Update () {

	}

	void OnGUI(){
		// Adding height before flipping y puts the 300 by 30 label just above the quad's top edge,
		// centred on it. GUI coordinates grow downward from the top of the screen.
		float size = 175*m_PlanetData.size;
		Vector3 wp = transform.position;
		wp.y += size;
		Vector2 sp = Camera.main.WorldToScreenPoint(wp);
		float height = 30;
		float width = 300;
		sp.y += height;
		sp.x -= width/2;
		sp.y = Screen.height - sp.y;
		
		// These change the shared GUI.skin label style, so they also apply to labels drawn
		// afterwards.
		GUI.skin.label.normal.textColor = m_FactionColor;
		GUI.skin.label.fontSize = 18;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.wordWrap = false;
		GUI.Label(new Rect(sp, new Vector2(width, height)), m_PlanetData.name);
	}
}
