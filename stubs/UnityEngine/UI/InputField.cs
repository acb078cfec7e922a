// Stand-in for uGUI's InputField (UnityEngine.UI): the text, and onEndEdit when an edit is submitted.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text { get => m_Text ?? ""; set => m_Text = value ?? ""; }

        // What typing a text and leaving the field does.
        internal void EndEdit(string value)
        {
            text = value;
            onEndEdit?.Invoke(text);
        }
    }
}
