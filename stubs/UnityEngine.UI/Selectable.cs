// Stands in for the uGUI controls (Selectable, Button, Slider): they keep their state; the host clicks through onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        private bool m_interactable = true;

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_onClick; }
            set { m_onClick = value; }
        }
    }

    public class Slider : Selectable
    {
        private float m_value;

        /// <summary>
        /// Clamped to Unity's default range 0..1; no caller changes the range.
        /// </summary>
        public float value
        {
            get { return m_value; }
            set { m_value = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
