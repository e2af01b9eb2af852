// Stand-in for TextMeshPro's TMPro.TMP_Dropdown (the package is not available here). Nothing is drawn; it keeps its options and the chosen index.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> optionList = new List<OptionData>();
        private int chosen;

        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return optionList; }
            set { optionList = value; }
        }

        /// <summary>
        /// The index of the chosen option, kept within the options. With no options it does not
        /// change; a change raises onValueChanged with the new index.
        /// </summary>
        public int value
        {
            get { return chosen; }
            set
            {
                if (optionList.Count == 0)
                {
                    return;
                }
                int newValue = Mathf.Clamp(value, 0, optionList.Count - 1);
                if (newValue == chosen)
                {
                    return;
                }
                chosen = newValue;
                onValueChanged.Invoke(chosen);
            }
        }

        public void AddOptions(List<string> options)
        {
            for (int i = 0; i < options.Count; i++)
            {
                optionList.Add(new OptionData(options[i]));
            }
        }

        public void ClearOptions()
        {
            optionList.Clear();
            chosen = 0;
        }
    }
}
