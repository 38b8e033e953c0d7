// Stand-in for UnityEngine.EventSystems.EventSystem and UIBehaviour: the current event system, selection, and raycasts against UI rects and 2D colliders.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        /// <summary>
        /// Unity's default drag threshold is 10 pixels; this stub starts at 5.
        /// </summary>
        public int pixelDragThreshold { get; set; } = 5;

        public static EventSystem current
        {
            get
            {
                // Unity returns null when no EventSystem is enabled; this stub searches the scene
                // and, finding none enabled, creates a GameObject named EventSystem holding a new
                // one.
                if (s_Current == null || !s_Current.isActiveAndEnabled)
                {
                    s_Current = null;
                    foreach (EventSystem es in FindObjectsOfType<EventSystem>())
                    {
                        if (es.enabled)
                        {
                            s_Current = es;
                            break;
                        }
                    }
                    if (s_Current == null)
                    {
                        s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                    }
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call made while a selection change is running returns silently here; Unity
            // logs an error for it first.
            if (m_SelectionGuard || selected == m_CurrentSelected)
            {
                return;
            }
            m_SelectionGuard = true;
            try
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        /// <summary>
        /// Unity asks each registered raycaster and sorts by camera, sorting and depth keys; this
        /// stub tests every raycast-target Graphic holding the point, highest root-canvas
        /// sortingOrder first, then later in the hierarchy walk first, followed, only when
        /// Camera.main exists, by objects whose enabled Collider2D overlaps the point, one hit per
        /// object, with no Physics2DRaycaster needed.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 point = eventData.position;
            List<GameObject> order = new List<GameObject>();
            foreach (GameObject root in PlayerLoop.Roots())
            {
                foreach (GameObject go in root.SelfAndDescendants())
                {
                    if (go.activeInHierarchy)
                    {
                        order.Add(go);
                    }
                }
            }
            List<KeyValuePair<int, int>> uiHits = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < order.Count; i++)
            {
                Graphic g = order[i].GetComponent<Graphic>();
                if (g != null && g.enabled && g.raycastTarget && RaycastAllowed(g.transform) && ScreenRect(g.rectTransform).Contains(point))
                {
                    uiHits.Add(new KeyValuePair<int, int>(i, SortingOrder(g.transform)));
                }
            }
            uiHits.Sort((a, b) => a.Value != b.Value ? b.Value.CompareTo(a.Value) : b.Key.CompareTo(a.Key));
            foreach (KeyValuePair<int, int> hit in uiHits)
            {
                raycastResults.Add(new RaycastResult { gameObject = order[hit.Key], sortingOrder = hit.Value, screenPosition = point, index = raycastResults.Count });
            }
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            Vector2 world = cam.ScreenToWorldPoint(point);
            for (int i = order.Count - 1; i >= 0; i--)
            {
                foreach (Collider2D c in order[i].GetComponents<Collider2D>())
                {
                    if (c.enabled && c.OverlapPoint(world))
                    {
                        raycastResults.Add(new RaycastResult { gameObject = order[i], worldPosition = world, screenPosition = point, index = raycastResults.Count });
                        break;
                    }
                }
            }
        }

        private static bool RaycastAllowed(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return false;
                }
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
                GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
                if (raycaster != null && !raycaster.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        private static Canvas RootCanvas(Transform t)
        {
            Canvas found = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    found = c;
                }
            }
            return found;
        }

        private static int SortingOrder(Transform t)
        {
            Canvas canvas = RootCanvas(t);
            return canvas != null ? canvas.sortingOrder : 0;
        }

        // the rect in screen pixels: an overlay canvas lays its rects out in pixels, the other modes through their camera
        private static Rect ScreenRect(RectTransform rt)
        {
            Vector3 scale = rt.lossyScale;
            Vector2 size = new Vector2(rt.sizeDelta.x * Mathf.Abs(scale.x), rt.sizeDelta.y * Mathf.Abs(scale.y));
            Vector3 min = rt.position - new Vector3(size.x * rt.pivot.x, size.y * rt.pivot.y, 0f);
            Vector3 max = min + new Vector3(size.x, size.y, 0f);
            Canvas canvas = RootCanvas(rt);
            if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            {
                Camera cam = canvas.worldCamera;
                if (cam == null && canvas.renderMode == RenderMode.WorldSpace)
                {
                    cam = Camera.main;
                }
                if (cam != null)
                {
                    min = cam.WorldToScreenPoint(min);
                    max = cam.WorldToScreenPoint(max);
                }
            }
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }
    }
}
