// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine host program; not rebuilt, plain working
// replacement): dragging and scrolling move the content; the normalized position is computed from the
// content's and viewport's rects, and LateUpdate applies inertia and the elastic/clamped limits, as in
// Unity. Scrollbars are not supported.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        // Axis-aligned box in the viewport's local space (Unity uses Bounds).
        private struct Box
        {
            public Vector2 min;
            public Vector2 max;

            public Vector2 size
            {
                get { return max - min; }
            }

            public Vector2 center
            {
                get { return (min + max) * 0.5f; }
            }

            public static Box FromCenterSize(Vector2 center, Vector2 size)
            {
                Vector2 half = size * 0.5f;
                return new Box { min = center - half, max = center + half };
            }

            public bool SameAs(Box other)
            {
                return min == other.min && max == other.max;
            }
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        /// <summary>
        /// Unity exposes elasticity, decelerationRate and scrollSensitivity as public properties
        /// for this field and the two below. This stub has no such accessors, so these three take
        /// only their serialized values or the defaults written here.
        /// </summary>
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1.0f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        private Vector2 m_ContentStartPosition = Vector2.zero;
        private Box m_ContentBounds;
        private Box m_ViewBounds;
        /// <summary>
        /// Unity exposes this as the public velocity property and clears it through StopMovement.
        /// Neither member exists in this stub, so outside code can neither read nor stop the
        /// inertia, which changes only inside this class's own event and update methods.
        /// </summary>
        private Vector2 m_Velocity;
        private bool m_Dragging;
        private bool m_Scrolling;
        private Vector2 m_PrevPosition = Vector2.zero;
        private Box m_PrevContentBounds;
        private Box m_PrevViewBounds;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        /// <summary>0 when the content's left edge is at the view's left edge, 1 when its right edge is at the view's right edge.</summary>
        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        /// <summary>0 when the content's bottom edge is at the view's bottom edge, 1 when its top edge is at the view's top edge.</summary>
        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = axis == 0 ? m_ContentBounds.size.x : m_ContentBounds.size.y;
            float viewSize = axis == 0 ? m_ViewBounds.size.x : m_ViewBounds.size.y;
            float viewMin = axis == 0 ? m_ViewBounds.min.x : m_ViewBounds.min.y;
            float contentMin = axis == 0 ? m_ContentBounds.min.x : m_ContentBounds.min.y;
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return (viewMin > contentMin) ? 1 : 0;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
                return;
            UpdateBounds();
            float contentSize = axis == 0 ? m_ContentBounds.size.x : m_ContentBounds.size.y;
            float viewSize = axis == 0 ? m_ViewBounds.size.x : m_ViewBounds.size.y;
            float viewMin = axis == 0 ? m_ViewBounds.min.x : m_ViewBounds.min.y;
            float contentMin = axis == 0 ? m_ContentBounds.min.x : m_ContentBounds.min.y;
            float hiddenLength = contentSize - viewSize;
            float contentBoundsMinPosition = viewMin - value * hiddenLength;
            Vector3 localPosition = m_Content.localPosition;
            float current = axis == 0 ? localPosition.x : localPosition.y;
            float newLocalPosition = current + contentBoundsMinPosition - contentMin;
            if (Mathf.Abs(current - newLocalPosition) > 0.01f)
            {
                if (axis == 0)
                {
                    localPosition.x = newLocalPosition;
                    m_Velocity.x = 0;
                }
                else
                {
                    localPosition.y = newLocalPosition;
                    m_Velocity.y = 0;
                }
                m_Content.localPosition = localPosition;
                UpdateBounds();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateBounds();
            UpdatePrevData();
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Scrolling = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        public override bool IsActive()
        {
            return base.IsActive() && m_Content != null;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive())
                return;
            UpdateBounds();

            Vector2 delta = data.scrollDelta;
            // Down is positive for the scroll wheel and negative for the content.
            delta.y *= -1;
            if (vertical && !horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    delta.y = delta.x;
                delta.x = 0;
            }
            if (horizontal && !vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                    delta.x = delta.y;
                delta.y = 0;
            }
            if (data.IsScrolling())
                m_Scrolling = true;

            Vector2 position = m_Content.anchoredPosition;
            position += delta * m_ScrollSensitivity;
            if (m_MovementType == MovementType.Clamped)
                position += CalculateOffset(position - m_Content.anchoredPosition);

            SetContentAnchoredPosition(position);
            UpdateBounds();
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive())
                return;
            UpdateBounds();
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging)
                return;
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive())
                return;

            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;

            UpdateBounds();

            Vector2 pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;

            // Offset that would bring the content back inside the view.
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0)
                    position.x = position.x - RubberDelta(offset.x, m_ViewBounds.size.x);
                if (offset.y != 0)
                    position.y = position.y - RubberDelta(offset.y, m_ViewBounds.size.y);
            }

            SetContentAnchoredPosition(position);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
                position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                position.y = m_Content.anchoredPosition.y;

            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null)
                return;

            UpdateBounds();
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (deltaTime > 0f && !m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float off = axis == 0 ? offset.x : offset.y;
                    float vel = axis == 0 ? m_Velocity.x : m_Velocity.y;
                    float pos = axis == 0 ? position.x : position.y;
                    float current = axis == 0 ? m_Content.anchoredPosition.x : m_Content.anchoredPosition.y;
                    if (m_MovementType == MovementType.Elastic && off != 0)
                    {
                        float smoothTime = m_Elasticity;
                        if (m_Scrolling)
                            smoothTime *= 3.0f;
                        pos = SmoothDamp(current, current + off, ref vel, smoothTime, deltaTime);
                        if (Mathf.Abs(vel) < 1)
                            vel = 0;
                    }
                    else if (m_Inertia)
                    {
                        vel *= (float)Math.Pow(m_DecelerationRate, deltaTime);
                        if (Mathf.Abs(vel) < 1)
                            vel = 0;
                        pos += vel * deltaTime;
                    }
                    else
                    {
                        vel = 0;
                    }

                    if (axis == 0)
                    {
                        m_Velocity.x = vel;
                        position.x = pos;
                    }
                    else
                    {
                        m_Velocity.y = vel;
                        position.y = pos;
                    }
                }

                if (m_MovementType == MovementType.Clamped)
                {
                    offset = CalculateOffset(position - m_Content.anchoredPosition);
                    position += offset;
                }

                SetContentAnchoredPosition(position);
            }

            if (m_Dragging && m_Inertia && deltaTime > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10);
            }

            if (!m_ViewBounds.SameAs(m_PrevViewBounds) || !m_ContentBounds.SameAs(m_PrevContentBounds) || m_Content.anchoredPosition != m_PrevPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
            m_Scrolling = false;
        }

        protected void UpdatePrevData()
        {
            m_PrevPosition = m_Content == null ? Vector2.zero : m_Content.anchoredPosition;
            m_PrevViewBounds = m_ViewBounds;
            m_PrevContentBounds = m_ContentBounds;
        }

        private static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / ((Mathf.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Mathf.Sign(overStretching);
        }

        // Unity's Mathf.SmoothDamp (critically damped spring), without a speed limit.
        private static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float deltaTime)
        {
            smoothTime = Mathf.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTo = target;
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (originalTo - current > 0.0f == output > originalTo)
            {
                output = originalTo;
                currentVelocity = (output - originalTo) / deltaTime;
            }
            return output;
        }

        /// <summary>
        /// Recomputes the view box (the viewport's rect) and the content box (the content's corners in
        /// the viewport's space, grown to the view's size when smaller, around the content's pivot).
        /// </summary>
        protected void UpdateBounds()
        {
            RectTransform view = viewRect;
            if (view == null)
                return;
            Rect vr = view.rect;
            m_ViewBounds = new Box { min = new Vector2(vr.xMin, vr.yMin), max = new Vector2(vr.xMax, vr.yMax) };
            if (m_Content == null)
            {
                m_ContentBounds = new Box();
                return;
            }

            m_ContentBounds = GetContentBounds(view);

            Vector2 contentSize = m_ContentBounds.size;
            Vector2 contentPos = m_ContentBounds.center;
            Vector2 contentPivot = m_Content.pivot;
            Vector2 excess = m_ViewBounds.size - contentSize;
            if (excess.x > 0)
            {
                contentPos.x -= excess.x * (contentPivot.x - 0.5f);
                contentSize.x = m_ViewBounds.size.x;
            }
            if (excess.y > 0)
            {
                contentPos.y -= excess.y * (contentPivot.y - 0.5f);
                contentSize.y = m_ViewBounds.size.y;
            }
            m_ContentBounds = Box.FromCenterSize(contentPos, contentSize);
        }

        private Box GetContentBounds(RectTransform view)
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            var min = new Vector2(float.MaxValue, float.MaxValue);
            var max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = view.InverseTransformPoint(corners[i]);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            return new Box { min = min, max = max };
        }

        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted)
                return offset;

            Vector2 min = m_ContentBounds.min;
            Vector2 max = m_ContentBounds.max;

            if (m_Horizontal)
            {
                min.x += delta.x;
                max.x += delta.x;
                float maxOffset = m_ViewBounds.max.x - max.x;
                float minOffset = m_ViewBounds.min.x - min.x;
                if (minOffset < -0.001f)
                    offset.x = minOffset;
                else if (maxOffset > 0.001f)
                    offset.x = maxOffset;
            }

            if (m_Vertical)
            {
                min.y += delta.y;
                max.y += delta.y;
                float maxOffset = m_ViewBounds.max.y - max.y;
                float minOffset = m_ViewBounds.min.y - min.y;
                if (maxOffset > 0.001f)
                    offset.y = maxOffset;
                else if (minOffset < -0.001f)
                    offset.y = minOffset;
            }

            return offset;
        }
    }
}
