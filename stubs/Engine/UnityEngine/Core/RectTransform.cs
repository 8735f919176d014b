// Stand-in for UnityEngine.RectTransform: a Transform with UI anchors, pivot and size; rect and anchored
// position are worked out from the parent's rect as Unity does (no layout pass, no canvas scaling).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }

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

		public Vector2 anchorMin { get { return m_AnchorMin; } set { Keep(() => m_AnchorMin = value); } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Keep(() => m_AnchorMax = value); } }
		public Vector2 pivot { get { return m_Pivot; } set { Keep(() => m_Pivot = value); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		// Changes an anchor setting while the anchored position stays as it was.
		void Keep(System.Action change)
		{
			Vector2 a = anchoredPosition;
			change();
			anchoredPosition = a;
		}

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

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); m_LocalPosition = new Vector3(m_LocalPosition.x, m_LocalPosition.y, value.z); }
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

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect pr = ParentRect;
			int i = (int)axis;
			Vector2 s = m_SizeDelta;
			if (i == 0)
				s.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
			else
				s.y = size - pr.height * (m_AnchorMax.y - m_AnchorMin.y);
			m_SizeDelta = s;
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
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
