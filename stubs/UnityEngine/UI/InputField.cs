// Stand-in for UnityEngine.UI.InputField (the Unity engine is not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string fieldText = "";

        /// <summary>
        /// Raised with the text when the player finishes editing; the host raises it after it
        /// types a value into the field.
        /// </summary>
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return fieldText; }
            set { fieldText = value ?? ""; }
        }
    }
}
