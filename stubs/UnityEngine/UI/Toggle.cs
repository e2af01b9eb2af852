// Stand-in for UnityEngine.UI.Toggle (the Unity engine is not available here).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting it to a different value raises onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>
        /// A left click flips isOn, but only while the toggle is active, enabled and interactable.
        /// The host clicks a toggle through this.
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
            isOn = !isOn;
        }
    }
}
