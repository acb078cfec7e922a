// Stand-in for uGUI's Slider (UnityEngine.UI): a value clamped to its range (rounded for whole numbers), onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); } }

        public virtual float value
        {
            get => m_WholeNumbers ? MathF.Round(m_Value) : m_Value;
            set => Set(value, true);
        }

        float ClampValue(float input)
        {
            float v = input;
            if (v < m_MinValue) v = m_MinValue;
            else if (v > m_MaxValue) v = m_MaxValue;
            return m_WholeNumbers ? MathF.Round(v) : v;
        }

        internal void Set(float input, bool sendCallback)
        {
            float v = ClampValue(input);
            if (m_Value == v) return;
            // No fill or handle is moved when the value changes. Unity's Slider updates its
            // visuals in this same step.
            m_Value = v;
            if (sendCallback) onValueChanged?.Invoke(v);
        }
    }
}
