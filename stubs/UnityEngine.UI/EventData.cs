// Stand-in for Unity's UnityEngine.EventSystems event data: AbstractEventData, BaseEventData,
// PointerEventData and RaycastResult (engine host program; not rebuilt, plain working replacement).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        /// <summary>
        /// Unity's AbstractEventData also has Use() and a used property; this stub has neither, so
        /// only Reset touches m_Used, and Reset only clears it.
        /// </summary>
        protected bool m_Used;

        public virtual void Reset()
        {
            m_Used = false;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// Unity exposes currentInputModule and selectedObject through this event system; this stub
        /// only stores it.
        /// </summary>
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    /// <summary>The state of one pointer (the mouse, id -1) as the input module tracks it.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            /// <summary>
            /// Unity also has Right and Middle; this stub knows only the left button.
            /// </summary>
            Left = 0
        }

        /// <summary>The object the pointer is over (the topmost raycast hit).</summary>
        public GameObject pointerEnter { get; set; }

        private GameObject m_PointerPress;

        /// <summary>The object that received the press (handled PointerDown, or else the click handler).</summary>
        public GameObject pointerPress
        {
            get { return m_PointerPress; }
            set
            {
                if (m_PointerPress == value)
                    return;
                lastPress = m_PointerPress;
                m_PointerPress = value;
            }
        }

        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }

        /// <summary>The objects the pointer is over: the hit object first, then its parents (Unity's order).</summary>
        public List<GameObject> hovered = new List<GameObject>();

        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            scrollDelta = Vector2.zero;
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }

        public bool IsScrolling()
        {
            return scrollDelta.sqrMagnitude > 0f;
        }

        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.eventCamera; }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<b>Position</b>: " + position);
            sb.AppendLine("<b>delta</b>: " + delta);
            sb.AppendLine("<b>eligibleForClick</b>: " + eligibleForClick);
            sb.AppendLine("<b>pointerEnter</b>: " + pointerEnter);
            sb.AppendLine("<b>pointerPress</b>: " + pointerPress);
            sb.AppendLine("<b>lastPointerPress</b>: " + lastPress);
            sb.AppendLine("<b>pointerDrag</b>: " + pointerDrag);
            sb.AppendLine("<b>Use Drag Threshold</b>: " + useDragThreshold);
            sb.AppendLine("<b>Current Raycast:</b>");
            sb.AppendLine(pointerCurrentRaycast.ToString());
            sb.AppendLine("<b>Press Raycast:</b>");
            sb.AppendLine(pointerPressRaycast.ToString());
            return sb.ToString();
        }
    }

    /// <summary>One hit of the UI raycast.</summary>
    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        // The camera of the hit's canvas (null for Screen Space Overlay canvases); Unity keeps it on the
        // raycaster module.
        internal Camera eventCamera;
        public float distance;
        public float index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        /// <summary>
        /// Unity also requires a valid raycaster module here; this stub has no module field and
        /// checks only the hit object.
        /// </summary>
        public bool isValid
        {
            get { return m_GameObject != null; }
        }

        public override string ToString()
        {
            if (!isValid)
                return "";
            return "Name: " + gameObject + "\n" +
                   "eventCamera: " + eventCamera + "\n" +
                   "sortingOrder: " + sortingOrder + "\n" +
                   "depth: " + depth + "\n" +
                   "screenPosition: " + screenPosition;
        }
    }
}
