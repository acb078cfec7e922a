// Stand-in for uGUI's Toggle and ToggleGroup (UnityEngine.UI): isOn, flipped by a click, raises onValueChanged when it
// changes; toggles under one group have one on.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        // A view file holds no references: a toggle's group is the ToggleGroup on its parent.
        ToggleGroup group => transform.parent == null ? null : transform.parent.gameObject.FindComponent(typeof(ToggleGroup)) as ToggleGroup;

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            var g = group;
            var others = g == null ? new Toggle[0] : Array.FindAll(g.GetComponentsInChildren<Toggle>(), t => t != this && t.transform.parent == g.transform);
            if (!value && g != null && !Array.Exists(others, t => t.m_IsOn)) return;
            m_IsOn = value;
            if (value)
                foreach (var other in others) other.SwitchOff(sendCallback);
            if (sendCallback) onValueChanged?.Invoke(m_IsOn);
        }

        void SwitchOff(bool sendCallback)
        {
            if (!m_IsOn) return;
            m_IsOn = false;
            if (sendCallback) onValueChanged?.Invoke(false);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour { }
}
