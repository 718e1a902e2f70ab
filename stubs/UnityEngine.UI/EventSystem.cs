// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine host program; not rebuilt, plain
// working replacement): each frame its Update runs the input module on its GameObject, and RaycastAll
// finds the UI Graphics under a screen point (Unity's GraphicRaycaster on every canvas).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        static EventSystem()
        {
            Host.OnReset += () => m_EventSystems.Clear();
        }

        /// <summary>The event system in use: the first one enabled (Unity's rule).</summary>
        public static EventSystem current
        {
            get
            {
                m_EventSystems.RemoveAll(e => e == null);
                return m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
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

        private readonly List<BaseInputModule> m_SystemInputModules = new List<BaseInputModule>();
        private BaseInputModule m_CurrentInputModule;
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        private GameObject m_FirstSelected;
        private int m_DragThreshold = 10;

        /// <summary>Pixels the pointer must move after a press before a drag begins (10, as in Unity).</summary>
        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        public GameObject firstSelectedGameObject
        {
            get { return m_FirstSelected; }
            set { m_FirstSelected = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void UpdateModules()
        {
            m_SystemInputModules.Clear();
            foreach (BaseInputModule module in GetComponents<BaseInputModule>())
            {
                if (module != null && module.isActiveAndEnabled)
                    m_SystemInputModules.Add(module);
            }
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
                return;
            if (selected == m_CurrentSelected)
                return;
            m_SelectionGuard = true;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        /// <summary>True when the mouse pointer was over a UI object at the last input processing.</summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(PointerInputModule.kMouseLeftId);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return m_CurrentInputModule != null && m_CurrentInputModule.IsPointerOverGameObject(pointerId);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!m_EventSystems.Contains(this))
                m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        private void ChangeEventModule(BaseInputModule module)
        {
            if (m_CurrentInputModule == module)
                return;
            if (m_CurrentInputModule != null)
                m_CurrentInputModule.DeactivateModule();
            if (module != null)
                module.ActivateModule();
            m_CurrentInputModule = module;
        }

        protected virtual void Update()
        {
            if (current != this)
                return;

            UpdateModules();
            foreach (BaseInputModule module in m_SystemInputModules)
                module.UpdateModule();

            BaseInputModule chosen = null;
            foreach (BaseInputModule module in m_SystemInputModules)
            {
                if (module.IsModuleSupported() && module.ShouldActivateModule())
                {
                    chosen = module;
                    break;
                }
            }
            if (chosen == null && (m_CurrentInputModule == null || !m_SystemInputModules.Contains(m_CurrentInputModule)))
            {
                foreach (BaseInputModule module in m_SystemInputModules)
                {
                    if (module.IsModuleSupported())
                    {
                        chosen = module;
                        break;
                    }
                }
            }
            if (chosen != null)
                ChangeEventModule(chosen);
            else if (m_CurrentInputModule != null && !m_SystemInputModules.Contains(m_CurrentInputModule))
                ChangeEventModule(null);

            // Unity skips Process in the frame the module changes; here the module processes at once,
            // so a press in the first frame of a scene is not lost.
            if (m_CurrentInputModule != null)
                m_CurrentInputModule.Process();
        }

        /// <summary>
        /// The UI objects under eventData.position, topmost first: every enabled Graphic with raycastTarget
        /// under an enabled Canvas whose rectangle contains the point and that the raycast filters
        /// (CanvasGroup.blocksRaycasts, ICanvasRaycastFilter) let through.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(UIRaycaster.Raycast(eventData.position));
        }

        public override string ToString()
        {
            return "EventSystem, selected: " + (m_CurrentSelected != null ? m_CurrentSelected.name : "none") +
                   ", module: " + (m_CurrentInputModule != null ? m_CurrentInputModule.GetType().Name : "none");
        }
    }
}
