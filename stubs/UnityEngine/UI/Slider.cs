// Stand-in for UnityEngine.UI.Slider (the Unity engine is not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float min = 0f;
        private float max = 1f;
        private bool whole;
        private float current;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public bool wholeNumbers
        {
            get { return whole; }
            set
            {
                whole = value;
                this.value = current;
            }
        }

        /// <summary>
        /// Kept between minValue and maxValue (rounded when wholeNumbers); a change raises
        /// onValueChanged with the new value.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                float newValue = Mathf.Clamp(value, min, max);
                if (whole)
                {
                    newValue = Mathf.Round(newValue);
                }
                if (current == newValue)
                {
                    return;
                }
                current = newValue;
                // Only the event is raised here; Unity's Slider also moves its fill and handle to
                // the new value.
                onValueChanged.Invoke(current);
            }
        }
    }
}
