// Stand-in for uGUI's Selectable and Button (UnityEngine.UI): interactable state, target image, onClick raised by a pointer click.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] internal bool interactable = true;
        [NonSerialized] internal Graphic targetGraphic;

        public Transition transition { get => m_Transition; set => m_Transition = value; }

        // The target graphic as an Image, else this object's Image.
        public Image image
        {
            get { var i = targetGraphic as Image; return i != null ? i : GetComponent<Image>(); }
            set => targetGraphic = value;
        }

        internal bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        internal void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick?.Invoke();
        }

        /// <summary>
        /// The event data is ignored, so a click with any pointer button presses the button.
        /// Unity's Button reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
    }
}
