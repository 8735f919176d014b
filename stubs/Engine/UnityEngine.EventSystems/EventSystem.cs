// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system and the UI raycast.
// Headless there is no pointer; RaycastAll tests the screen point against the rectangles of the live
// raycast-target Graphics (an overlay canvas: world position = screen pixels), topmost first.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        // Every scene holds an EventSystem in Unity; the scenes are not written here, so one is
        // made on first request when none is live.
        public static EventSystem current
        {
            get
            {
                m_EventSystems.RemoveAll(e => e == null);
                if (m_EventSystems.Count == 0)
                {
                    var go = new GameObject("EventSystem");
                    var es = go.AddComponent<EventSystem>();
                    if (!m_EventSystems.Contains(es)) m_EventSystems.Add(es);
                }
                return m_EventSystems[0];
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        protected virtual void OnEnable()
        {
            if (!m_EventSystems.Contains(this)) m_EventSystems.Add(this);
        }

        protected virtual void OnDisable()
        {
            m_EventSystems.Remove(this);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<KeyValuePair<List<int>, Graphic>>();
            foreach (var g in Object.FindObjectsOfType<Graphic>())
            {
                if (g == null || !g.isActiveAndEnabled || !g.raycastTarget) continue;
                if (!g.Raycast(eventData.position, null)) continue;
                hits.Add(new KeyValuePair<List<int>, Graphic>(DrawOrder(g.transform), g));
            }
            // Drawn later = on top = first, as the GraphicRaycaster sorts by depth.
            hits.Sort((a, b) => CompareOrder(b.Key, a.Key));
            for (int i = 0; i < hits.Count; i++)
            {
                var g = hits[i].Value;
                raycastResults.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                });
            }
        }

        // Sibling indexes from the root down: hierarchy (draw) order.
        private static List<int> DrawOrder(Transform t)
        {
            var path = new List<int>();
            while (t != null)
            {
                var p = t.parent;
                int index = 0;
                if (p != null)
                {
                    for (int i = 0; i < p.childCount; i++)
                        if (p.GetChild(i) == t) { index = i; break; }
                }
                path.Insert(0, index);
                t = p;
            }
            return path;
        }

        private static int CompareOrder(List<int> a, List<int> b)
        {
            int n = System.Math.Min(a.Count, b.Count);
            for (int i = 0; i < n; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
