// Stand-in for Unity's UnityEngine.RectTransform and RectTransformUtility (engine host program; not rebuilt, plain working replacement).
namespace UnityEngine
{
    /// <summary>
    /// A Transform placed by anchors. Stored: anchorMin/anchorMax/pivot/anchoredPosition/sizeDelta
    /// (and z); localPosition is derived from them and the parent's rect, and writing
    /// localPosition/position writes anchoredPosition back. A root Canvas drives its own rect to the
    /// screen (see Canvas).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);
        Vector2 anchored, size = new Vector2(100f, 100f);
        float z;

        internal RectTransform() { }

        public Vector2 anchorMin { get { Drive(); return aMin; } set { aMin = value; } }
        public Vector2 anchorMax { get { Drive(); return aMax; } set { aMax = value; } }
        public Vector2 pivot { get { Drive(); return piv; } set { piv = value; } }
        public Vector2 anchoredPosition { get { Drive(); return anchored; } set { anchored = value; } }
        public Vector2 sizeDelta { get { Drive(); return size; } set { size = value; } }
        public Vector3 anchoredPosition3D
        {
            get { Drive(); return new Vector3(anchored.x, anchored.y, z); }
            set { anchored = new Vector2(value.x, value.y); z = value.z; }
        }

        public Vector2 offsetMin
        {
            get { Drive(); return anchored - Vector2.Scale(size, piv); }
            set
            {
                Vector2 d = value - offsetMin;
                size -= d;
                anchored += Vector2.Scale(d, Vector2.one - piv);
            }
        }
        public Vector2 offsetMax
        {
            get { Drive(); return anchored + Vector2.Scale(size, Vector2.one - piv); }
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                anchored += Vector2.Scale(d, piv);
            }
        }

        /// <summary>The rectangle in local space: size = (anchorMax-anchorMin)*parentSize + sizeDelta,
        /// position = -pivot*size.</summary>
        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        Vector2 Size()
        {
            Drive();
            Vector2 ps = ParentRect().size;
            return Vector2.Scale(aMax - aMin, ps) + size;
        }

        Rect ParentRect()
        {
            RectTransform p = parentTr as RectTransform;
            return p != null ? p.rect : new Rect(0, 0, 0, 0);
        }

        Vector2 AnchorPoint()
        {
            Rect pr = ParentRect();
            Vector2 a = aMin + Vector2.Scale(aMax - aMin, piv);
            return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
        }

        internal override Vector3 GetLocalPosition()
        {
            Drive();
            Vector2 p = AnchorPoint() + anchored;
            return new Vector3(p.x, p.y, z);
        }
        internal override void SetLocalPosition(Vector3 v)
        {
            Drive();
            anchored = new Vector2(v.x, v.y) - AnchorPoint();
            z = v.z;
        }
        internal override Vector3 GetLocalScale() { Drive(); return base.GetLocalScale(); }

        /// <summary>A root Canvas (not world space) covers the screen: pivot at its centre, placed at
        /// the screen centre, sizeDelta = screen / scaleFactor, localScale = scaleFactor. So world
        /// space under it is screen pixels, (0,0) bottom-left.</summary>
        void Drive()
        {
            Canvas c = RootCanvasHere();
            if (c == null) return;
            float s = c.scaleFactor;
            if (s <= 0) s = 1;
            aMin = aMax = Vector2.zero;
            piv = new Vector2(0.5f, 0.5f);
            size = new Vector2(Screen.width / s, Screen.height / s);
            Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            if (parentTr == null)
            {
                anchored = centre;
                z = 0;
                SetLocalScaleRaw(new Vector3(s, s, s));
                return;
            }
            // under a plain parent object: the same place and size on screen
            Vector3 local = parentTr.InverseTransformPoint(centre);
            anchored = (Vector2)local - AnchorPoint();
            z = local.z;
            Vector3 ps = parentTr.lossyScale;
            SetLocalScaleRaw(new Vector3(ps.x == 0 ? s : s / ps.x, ps.y == 0 ? s : s / ps.y, ps.z == 0 ? s : s / ps.z));
        }
        Canvas RootCanvasHere()
        {
            if (go == null) return null;
            foreach (Component comp in go.components)
            {
                Canvas c = comp as Canvas;
                if (c != null) return c.enabledFlag && c.renderMode != RenderMode.WorldSpace && c.isRootCanvas ? c : null;
            }
            return null;
        }

        /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
        }
        /// <summary>Corners in world space (screen pixels under an overlay canvas), same order.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            RectTransform r = src as RectTransform;
            if (r == null) return;
            aMin = r.aMin; aMax = r.aMax; piv = r.piv; anchored = r.anchored; size = r.size; z = r.z;
        }
    }

    /// <summary>Screen/rect conversions. Overlay canvases only: world space is screen pixels, so
    /// the camera argument is ignored.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            return rect.rect.Contains(local);
        }
    }
}
