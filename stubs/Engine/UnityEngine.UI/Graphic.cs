// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: UI element state (colour, material, raycast target)
// and the hit test used by EventSystem.RaycastAll. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Blocked by a CanvasGroup on the way up that does not block raycasts, as Unity's Graphic.Raycast.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            var t = transform;
            bool ignoreParentGroups = false;
            while (t != null)
            {
                if (!ignoreParentGroups)
                {
                    foreach (var group in t.GetComponents<CanvasGroup>())
                    {
                        if (!group.enabled) continue;
                        if (!group.blocksRaycasts) return false;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                    }
                }
                t = t.parent;
            }
            var rt = rectTransform;
            return rt != null && RectTransformUtility.RectangleContainsScreenPoint(rt, sp, eventCamera);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
