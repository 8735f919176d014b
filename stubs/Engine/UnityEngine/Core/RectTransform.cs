// Stand-in for UnityEngine.RectTransform: a Transform with UI anchors, pivot and size; rect and anchored
// position are worked out from the parent's rect as Unity does (no layout pass, no canvas scaling).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public RectTransform() { }

		Rect ParentRect
		{
			get
			{
				RectTransform p = m_Parent as RectTransform;
				return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(
					pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
					pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
			}
		}

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
				float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}

		/// <summary>
		/// Setting sizeDelta only stores it here; in Unity, a size change also sends
		/// OnRectTransformDimensionsChange to the object's components.
		/// </summary>
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 r = AnchorReference;
				return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y);
			}
			set
			{
				Vector2 r = AnchorReference;
				m_LocalPosition = new Vector3(r.x + value.x, r.y + value.y, m_LocalPosition.z);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - (anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot));
				Vector2 a = anchoredPosition;
				m_SizeDelta -= offset;
				anchoredPosition = a + Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - (anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot));
				Vector2 a = anchoredPosition;
				m_SizeDelta += offset;
				anchoredPosition = a + Vector2.Scale(offset, m_Pivot);
			}
		}

		internal void CopyLayoutFrom(RectTransform o)
		{
			m_AnchorMin = o.m_AnchorMin;
			m_AnchorMax = o.m_AnchorMax;
			m_Pivot = o.m_Pivot;
			m_SizeDelta = o.m_SizeDelta;
		}
	}
}
