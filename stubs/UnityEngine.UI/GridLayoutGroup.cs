// Stand-in for Unity's UnityEngine.UI.LayoutGroup and GridLayoutGroup (engine host program; not rebuilt,
// plain working replacement): the grid places its active children in cells as Unity's layout pass does.
// Unity lays out again when the layout is marked dirty; here the group lays out when it is enabled and in
// LateUpdate whenever its active children, its rect size or its settings changed since the last time.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Unity's LayoutGroup also has padding; Unity adds padding.left or padding.top to the
        /// start offset and takes the padding out of the free space and the flexible-mode cell
        /// count, so positions here match Unity's only when the padding is zero.
        /// </summary>
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }

        protected RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>The active child RectTransforms, in sibling order.</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                // Unity also leaves out children whose ILayoutIgnorer, such as a LayoutElement,
                // has ignoreLayout set; in this stub every active RectTransform child is laid out.
                var list = new List<RectTransform>();
                Transform t = transform;
                for (int i = 0; i < t.childCount; i++)
                {
                    RectTransform rt = t.GetChild(i) as RectTransform;
                    if (rt == null || !rt.gameObject.activeInHierarchy)
                        continue;
                    list.Add(rt);
                }
                return list;
            }
        }

        private string m_LastLayoutKey;

        protected override void OnEnable()
        {
            base.OnEnable();
            m_LastLayoutKey = null;
            LayoutIfChanged();
        }

        protected override void OnDisable()
        {
            m_LastLayoutKey = null;
            base.OnDisable();
        }

        protected virtual void LateUpdate()
        {
            LayoutIfChanged();
        }

        private void LayoutIfChanged()
        {
            string key = LayoutKey();
            if (key == m_LastLayoutKey)
                return;
            m_LastLayoutKey = key;
            SetLayoutHorizontal();
            SetLayoutVertical();
        }

        // What the layout depends on: the active children, the group's size and the settings.
        protected virtual string LayoutKey()
        {
            var sb = new System.Text.StringBuilder();
            RectTransform self = rectTransform;
            if (self != null)
                sb.Append(self.rect.width).Append('x').Append(self.rect.height).Append(';');
            sb.Append((int)m_ChildAlignment).Append(';');
            foreach (RectTransform rt in rectChildren)
                sb.Append(rt.GetInstanceID()).Append(',');
            return sb.ToString();
        }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        // Unity's alignment of a child block on an axis: 0 start, 0.5 centre, 1 end.
        protected float GetAlignmentOnAxis(int axis)
        {
            if (axis == 0)
                return ((int)childAlignment % 3) * 0.5f;
            return ((int)childAlignment / 3) * 0.5f;
        }

        /// <summary>Places rect on an axis at pos from the parent's left (axis 0) or top (axis 1) edge with the given size.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
                return;
            Vector2 anchorMin = rect.anchorMin;
            Vector2 anchorMax = rect.anchorMax;
            Vector2 sizeDelta = rect.sizeDelta;
            Vector2 anchored = rect.anchoredPosition;
            Vector2 pivot = rect.pivot;
            if (axis == 0)
            {
                anchorMin.x = 0;
                anchorMax.x = 0;
                sizeDelta.x = size;
                anchored.x = pos + size * pivot.x;
            }
            else
            {
                anchorMin.y = 1;
                anchorMax.y = 1;
                sizeDelta.y = size;
                anchored.y = -pos - size * (1f - pivot.y);
            }
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            rect.sizeDelta = sizeDelta;
            rect.anchoredPosition = anchored;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity's Corner also has UpperRight, LowerLeft and LowerRight, and its Axis also has
        /// Vertical; this stub defines only the first value of each.
        /// </summary>
        public enum Corner { UpperLeft = 0 }
        public enum Axis { Horizontal = 0 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        /// <summary>
        /// Unity exposes startCorner, startAxis, constraint and constraintCount as public
        /// properties, with constraintCount clamped to at least 1; here they are only protected
        /// fields, so only this class or a subclass can change them.
        /// </summary>
        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        protected override string LayoutKey()
        {
            return base.LayoutKey() + m_CellSize.x + "x" + m_CellSize.y + ";" + m_Spacing.x + "x" + m_Spacing.y + ";" +
                   (int)m_StartCorner + (int)m_StartAxis + (int)m_Constraint + ";" + m_ConstraintCount;
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            RectTransform self = rectTransform;
            if (self == null)
                return;
            List<RectTransform> children = rectChildren;
            int count = children.Count;
            if (count == 0)
                return;

            float width = self.rect.width;
            float height = self.rect.height;

            int cellCountX = 1;
            int cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                if (count > cellCountX)
                    cellCountY = count / cellCountX + (count % cellCountX > 0 ? 1 : 0);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                if (count > cellCountY)
                    cellCountX = count / cellCountY + (count % cellCountY > 0 ? 1 : 0);
            }
            else
            {
                if (m_CellSize.x + m_Spacing.x <= 0)
                    cellCountX = int.MaxValue;
                else
                    cellCountX = Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));

                if (m_CellSize.y + m_Spacing.y <= 0)
                    cellCountY = int.MaxValue;
                else
                    cellCountY = Mathf.Max(1, Mathf.FloorToInt((height + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
            }

            int cornerX = (int)m_StartCorner % 2;
            int cornerY = (int)m_StartCorner / 2;

            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualCellCountX = Mathf.Clamp(cellCountX, 1, count);
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Mathf.Clamp(cellCountY, 1, count);
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }

            float requiredX = actualCellCountX * m_CellSize.x + (actualCellCountX - 1) * m_Spacing.x;
            float requiredY = actualCellCountY * m_CellSize.y + (actualCellCountY - 1) * m_Spacing.y;
            float startX = (width - requiredX) * GetAlignmentOnAxis(0);
            float startY = (height - requiredY) * GetAlignmentOnAxis(1);

            for (int i = 0; i < count; i++)
            {
                int positionX;
                int positionY;
                if (m_StartAxis == Axis.Horizontal)
                {
                    positionX = i % cellsPerMainAxis;
                    positionY = i / cellsPerMainAxis;
                }
                else
                {
                    positionX = i / cellsPerMainAxis;
                    positionY = i % cellsPerMainAxis;
                }

                if (cornerX == 1)
                    positionX = actualCellCountX - 1 - positionX;
                if (cornerY == 1)
                    positionY = actualCellCountY - 1 - positionY;

                if (axis == 0)
                    SetChildAlongAxis(children[i], 0, startX + (m_CellSize.x + m_Spacing.x) * positionX, m_CellSize.x);
                else
                    SetChildAlongAxis(children[i], 1, startY + (m_CellSize.y + m_Spacing.y) * positionY, m_CellSize.y);
            }
        }
    }
}
