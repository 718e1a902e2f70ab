// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster and GraphicRegistry (engine host program; not
// rebuilt, plain working replacement): the registry of enabled Graphics and the pointer raycast over them.
// Unlike Unity, a Canvas needs no GraphicRaycaster component: every canvas in the scene is raycast.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The enabled Graphics (added in Graphic.OnEnable, removed in OnDisable).</summary>
    public static class GraphicRegistry
    {
        private static readonly List<Graphic> s_Graphics = new List<Graphic>();

        static GraphicRegistry()
        {
            Host.OnReset += () => s_Graphics.Clear();
        }

        public static void RegisterGraphic(Graphic graphic)
        {
            if (graphic != null && !s_Graphics.Contains(graphic))
                s_Graphics.Add(graphic);
        }

        public static void UnregisterGraphic(Graphic graphic)
        {
            s_Graphics.Remove(graphic);
        }

        // The live graphics (destroyed ones are dropped).
        internal static List<Graphic> All()
        {
            s_Graphics.RemoveAll(g => g == null);
            return new List<Graphic>(s_Graphics);
        }
    }

    internal static class UIRaycaster
    {
        private struct Hit
        {
            public Graphic graphic;
            public Camera camera;
            public int sortingOrder;
            public List<int> path;
        }

        /// <summary>The graphics under screenPos, topmost first.</summary>
        public static List<RaycastResult> Raycast(Vector2 screenPos)
        {
            var hits = new List<Hit>();
            List<GameObject> roots = Host.Roots();
            var space = new OverlaySpace(screenPos);
            var cameras = new Dictionary<Canvas, Camera>();
            foreach (Graphic g in GraphicRegistry.All())
            {
                if (!g.isActiveAndEnabled || !g.raycastTarget)
                    continue;
                Canvas canvas = space.CanvasOf(g.transform);
                if (canvas == null)
                    continue;
                RectTransform rt = g.rectTransform;
                if (rt == null)
                    continue;
                Camera camera;
                if (!cameras.TryGetValue(canvas, out camera))
                    cameras[canvas] = camera = EventCamera(canvas);
                if (!space.Contains(rt))
                    continue;
                if (!g.Raycast(screenPos, camera))
                    continue;
                List<int> path = HierarchyPath(g.transform, roots);
                if (path == null)
                    continue;
                hits.Add(new Hit { graphic = g, camera = camera, sortingOrder = SortingOrder(canvas), path = path });
            }

            hits.Sort((a, b) =>
            {
                if (a.sortingOrder != b.sortingOrder)
                    return b.sortingOrder.CompareTo(a.sortingOrder);
                // Later in the hierarchy is drawn later, so it is on top.
                return -ComparePaths(a.path, b.path);
            });

            var results = new List<RaycastResult>(hits.Count);
            for (int i = 0; i < hits.Count; i++)
            {
                Hit h = hits[i];
                var r = new RaycastResult();
                r.gameObject = h.graphic.gameObject;
                r.eventCamera = h.camera;
                r.distance = 0f;
                r.index = i;
                r.depth = hits.Count - i;
                r.sortingOrder = h.sortingOrder;
                r.screenPosition = screenPos;
                r.worldPosition = new Vector3(screenPos.x, screenPos.y, 0f);
                r.worldNormal = Vector3.back;
                results.Add(r);
            }
            return results;
        }

        /// <summary>The sorting order that places the canvas: its own when it is a root canvas or overrides sorting, else its parent canvas's.</summary>
        internal static int SortingOrder(Canvas canvas)
        {
            Canvas c = canvas;
            while (c != null)
            {
                Canvas parent = ParentCanvas(c);
                if (parent == null || c.overrideSorting)
                    return c.sortingOrder;
                c = parent;
            }
            return 0;
        }

        internal static Canvas ParentCanvas(Canvas canvas)
        {
            Transform t = canvas.transform.parent;
            while (t != null)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled)
                    return c;
                t = t.parent;
            }
            return null;
        }

        internal static Canvas RootCanvas(Canvas canvas)
        {
            Canvas c = canvas;
            Canvas parent;
            while ((parent = ParentCanvas(c)) != null)
                c = parent;
            return c;
        }

        /// <summary>
        /// The camera given to the raycast filters: null for Screen Space Overlay, else the canvas's camera.
        /// (The stand-in engine lays every canvas out in screen pixels and its cameras map world to screen
        /// one to one, so the hit test itself needs no camera.)
        /// </summary>
        internal static Camera EventCamera(Canvas canvas)
        {
            Canvas root = RootCanvas(canvas);
            if (root.renderMode == RenderMode.ScreenSpaceOverlay)
                return null;
            if (root.renderMode == RenderMode.ScreenSpaceCamera && root.worldCamera == null)
                return null;
            return root.worldCamera != null ? root.worldCamera : Camera.main;
        }

        /// <summary>
        /// The screen point in the local space of the transforms of one raycast (world space is screen
        /// pixels). Edges count as in Rect.Contains: the low edges are inside, the high edges outside. Each transform's rect and local point are computed once from its
        /// parent's, by RectTransform's rules (size = (anchorMax - anchorMin) * parent size + sizeDelta,
        /// local position = the anchor point in the parent's rect + anchoredPosition), so a raycast costs
        /// one step per object instead of a walk to the root for every corner of every graphic.
        /// </summary>
        private sealed class OverlaySpace
        {
            private struct Local
            {
                public Rect rect;       // the rect in its own space
                public Vector3 point;   // the screen point in its own space
                public Vector3 ray;     // the screen ray's direction (into the screen, +z) in its own space
                public bool onPlane;    // whether the ray meets its rect's plane (not seen edge-on)
                public Vector3 hit;     // where it does, in its own space
            }

            private readonly Vector3 m_Point;
            private readonly Dictionary<Transform, Local> m_Locals = new Dictionary<Transform, Local>();
            private readonly Dictionary<Transform, Canvas> m_Canvases = new Dictionary<Transform, Canvas>();

            public OverlaySpace(Vector2 screenPos)
            {
                m_Point = new Vector3(screenPos.x, screenPos.y, 0f);
            }

            /// <summary>The nearest enabled Canvas at or above t (Graphic.canvas), remembered for the raycast.</summary>
            public Canvas CanvasOf(Transform t)
            {
                Canvas c;
                if (m_Canvases.TryGetValue(t, out c))
                    return c;
                c = OwnCanvas(t);
                if (c == null && t.parent != null)
                    c = CanvasOf(t.parent);
                m_Canvases[t] = c;
                return c;
            }

            private static Canvas OwnCanvas(Transform t)
            {
                Canvas c = t.GetComponent<Canvas>();
                return c != null && c.isActiveAndEnabled ? c : null;
            }

            public bool Contains(RectTransform rt)
            {
                Local l = LocalOf(rt);
                Rect r = l.rect;
                if (r.width <= 0f || r.height <= 0f || !l.onPlane)
                    return false;
                return l.hit.x >= r.xMin && l.hit.x < r.xMax && l.hit.y >= r.yMin && l.hit.y < r.yMax;
            }

            private Local LocalOf(Transform t)
            {
                Local l;
                if (m_Locals.TryGetValue(t, out l))
                    return l;

                Vector3 inParent = m_Point;
                Vector3 rayInParent = Vector3.forward;
                Rect parentRect = new Rect(0f, 0f, 0f, 0f);
                if (t.parent != null)
                {
                    Local pl = LocalOf(t.parent);
                    inParent = pl.point;
                    rayInParent = pl.ray;
                    if (t.parent is RectTransform)
                        parentRect = pl.rect;
                }

                Vector3 localPosition;
                RectTransform rt = t as RectTransform;
                if (rt == null)
                {
                    localPosition = t.localPosition;
                }
                else if (t.GetComponent<Canvas>() != null)
                {
                    // A canvas drives its own rect (a root canvas covers the screen): ask the RectTransform.
                    l.rect = rt.rect;
                    localPosition = t.localPosition;
                }
                else
                {
                    Vector2 aMin = rt.anchorMin, aMax = rt.anchorMax, pivot = rt.pivot, sizeDelta = rt.sizeDelta;
                    Vector3 anchored = rt.anchoredPosition3D;
                    float w = (aMax.x - aMin.x) * parentRect.width + sizeDelta.x;
                    float h = (aMax.y - aMin.y) * parentRect.height + sizeDelta.y;
                    l.rect = new Rect(-pivot.x * w, -pivot.y * h, w, h);
                    float ax = aMin.x + (aMax.x - aMin.x) * pivot.x;
                    float ay = aMin.y + (aMax.y - aMin.y) * pivot.y;
                    localPosition = new Vector3(parentRect.x + parentRect.width * ax + anchored.x,
                                                parentRect.y + parentRect.height * ay + anchored.y, anchored.z);
                }

                // Transform.InverseTransformPoint and InverseTransformVector, one level.
                Quaternion inverse = Quaternion.Inverse(t.localRotation);
                Vector3 d = inverse * (inParent - localPosition);
                Vector3 v = inverse * rayInParent;
                Vector3 s = t.localScale;
                l.point = InverseScale(d, s);
                l.ray = InverseScale(v, s);
                // As RectTransformUtility: the ray meets the plane of the rotated rect (its scale does not
                // move that plane), and that point is taken into the rect's space.
                l.onPlane = !Mathf.Approximately(v.z, 0f);
                if (l.onPlane)
                    l.hit = InverseScale(d - v * (d.z / v.z), s);
                m_Locals[t] = l;
                return l;
            }

            private static Vector3 InverseScale(Vector3 d, Vector3 s)
            {
                return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        // Indices from the scene root down (root's place among Host.Roots(), then sibling indices): the
        // depth-first draw order. Null when the object is not in the scene.
        private static List<int> HierarchyPath(Transform t, List<GameObject> roots)
        {
            var path = new List<int>();
            Transform cur = t;
            while (cur.parent != null)
            {
                path.Add(cur.GetSiblingIndex());
                cur = cur.parent;
            }
            int rootIndex = roots.IndexOf(cur.gameObject);
            if (rootIndex < 0)
                return null;
            path.Add(rootIndex);
            path.Reverse();
            return path;
        }

        private static int ComparePaths(List<int> a, List<int> b)
        {
            int n = Math.Min(a.Count, b.Count);
            for (int i = 0; i < n; i++)
            {
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            }
            // An ancestor is drawn before its descendants.
            return a.Count.CompareTo(b.Count);
        }
    }
}
