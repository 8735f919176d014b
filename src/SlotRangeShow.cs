using DG.Tweening;
using UnityEngine;

/// <summary>
/// Fan-shaped mesh showing a slot's firing arc, faded in and out with DOTween.
/// </summary>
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
		MeshFilter component = base.gameObject.GetComponent<MeshFilter>();
		MeshRenderer component2 = base.gameObject.GetComponent<MeshRenderer>();
		component2.sortingLayerName = "UnderUnit";
		component2.sortingOrder = 1;
		// Per-instance material copy, so fading one arc does not change the others.
		this.m_Mat = new Material(base.GetComponent<MeshRenderer>().material);
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		base.GetComponent<MeshRenderer>().material = this.m_Mat;
		this._slot = slot;
		// One segment per 1.5 degrees; a 90 degree range gives 60 triangles and 62 vertices
		// (centre plus 61 rim points).
		int num = (int)(slot.range / 1.5f);
		float num2 = slot.range / (float)num;
		Vector3[] array = new Vector3[num + 2];
		array[0] = Vector3.zero;
		float num3 = this.length;
		// The arc is centred on rotate, running from rotate - range/2 to rotate + range/2.
		float num4 = slot.rotate - slot.range / 2f;
		for (int i = 1; i < num + 2; i++)
		{
			array[i] = CibaDir2D.AngleToDir(num4 + (float)(i - 1) * num2) * num3;
		}
		int[] array2 = new int[num * 3];
		for (int j = 0; j < num; j++)
		{
			// Every triangle fans out from the centre vertex 0.
			array2[j * 3] = 0;
			array2[j * 3 + 1] = j + 2;
			array2[j * 3 + 2] = j + 1;
		}
		mesh.vertices = array;
		mesh.triangles = array2;
		mesh.RecalculateBounds();
		base.GetComponent<Renderer>().enabled = false;
	}

	public void Show()
	{
		// _startShow blocks a second fade-in until Hide has finished.
		if (this._startShow)
		{
			return;
		}
		this._startShow = true;
		base.GetComponent<Renderer>().enabled = true;
		if (this._slot.partPlugin != null)
		{
		    m_Mat.color = CibaColor.Alpha(this.colors[0], 0);
			// SetUpdate(true) uses unscaled time, so the fade also runs while the game is paused.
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
		// After the fade-in the colour follows whether a part is plugged in.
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
			// A fading hide only runs after the fade-in has finished; before that it is ignored.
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
