/*
 * Draws a slot's arc as a flat fan mesh and fades it in and out with DOTween. Init must run first:
 * it builds the mesh and gives the object its own material copy. Show, Update and Hide then
 * coordinate through _startShow and _inShow, so the fade-in starts once and the colour follows
 * whether the slot holds a part.
 */
using DG.Tweening;
using UnityEngine;

public class SlotRangeShow : MonoBehaviour
{
	public Color[] colors;
	public float length = 100f;

	private Material m_Mat;
	private Slot _slot;
	private bool _inShow;
	private bool _startShow;

	public void Init(Slot slot)
	{
		MeshFilter meshFilter = base.gameObject.GetComponent<MeshFilter>();
		MeshRenderer meshRenderer = base.gameObject.GetComponent<MeshRenderer>();
		meshRenderer.sortingLayerName = "UnderUnit";
		meshRenderer.sortingOrder = 1;
		// A private material copy keeps the fades from changing other objects that share the
		// original material.
		this.m_Mat = new Material(base.GetComponent<MeshRenderer>().material);
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		base.GetComponent<MeshRenderer>().material = this.m_Mat;
		this._slot = slot;
		// Uses about one segment per 1.5 degrees. Range 90 gives 60 segments and 62 vertices (the
		// centre plus 61 rim points from rotate - 45 to rotate + 45), and 180 triangle indices.
		int segmentCount = (int)(slot.range / 1.5f);
		float segmentAngle = slot.range / (float)segmentCount;
		Vector3[] vertices = new Vector3[segmentCount + 2];
		vertices[0] = Vector3.zero;
		float radius = this.length;
		float startAngle = slot.rotate - slot.range / 2f;
		for (int i = 1; i < segmentCount + 2; i++)
		{
			vertices[i] = CibaDir2D.AngleToDir(startAngle + (float)(i - 1) * segmentAngle) * radius;
		}
		int[] triangles = new int[segmentCount * 3];
		for (int j = 0; j < segmentCount; j++)
		{
			// Each triangle is made of the centre, the next rim point and the current rim point.
			triangles[j * 3] = 0;
			triangles[j * 3 + 1] = j + 2;
			triangles[j * 3 + 2] = j + 1;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		base.GetComponent<Renderer>().enabled = false;
	}

	public void Show()
	{
		if (this._startShow)
		{
			return;
		}
		this._startShow = true;
		base.GetComponent<Renderer>().enabled = true;
		if (this._slot.partPlugin != null)
		{
		    m_Mat.color = CibaColor.Alpha(this.colors[0], 0);
			// SetUpdate(true) makes the fade ignore Time.timeScale, and _inShow is set only when
			// the fade completes.
			this.m_Mat.DOFade(this.colors[0].a, 0.25f).SetUpdate(true).OnComplete(delegate()
			{
				this._inShow = true;
			});
		}
		else
		{
		    m_Mat.color = CibaColor.Alpha(this.colors[1], 0);

			this.m_Mat.DOFade(this.colors[1].a, 0.25f).SetUpdate(true).OnComplete(delegate()
			{
				this._inShow = true;
			});
		}
	}

	public void Update()
	{
		// Once the fade-in is done, the colour is reapplied every frame so it tracks changes to
		// partPlugin.
		if (this._inShow)
		{
			if (this._slot.partPlugin != null)
			{
				this.m_Mat.color = this.colors[0];
			}
			else
			{
				this.m_Mat.color = this.colors[1];
			}
		}
	}

	public void Hide(bool fade)
	{
		if (fade)
		{
			// A fade-out starts only after the fade-in has finished. Clearing _inShow stops Update
			// from restoring the alpha, and _startShow stays set until the fade ends, so Show
			// called meanwhile returns early.
			if (!this._inShow)
			{
				return;
			}
			this._inShow = false;
			this.m_Mat.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(delegate()
			{
				base.GetComponent<Renderer>().enabled = false;
				this._startShow = false;
			});
		}
		else
		{
			base.GetComponent<Renderer>().enabled = false;
			this._startShow = false;
			this._inShow = false;
		}
	}
}
