// Stand-in for UnityEngine.UI.Button (the Unity engine is not available here).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        /// <summary>
        /// A left click raises onClick, but only while the button is active, enabled and
        /// interactable. The host clicks a button through this.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!isActiveAndEnabled || !interactable)
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
