// Stand-in for UnityEngine.EventSystems (EventSystem, the pointer handler interfaces, PointerEventData; the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public InputButton button { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// The stand-in's host-facing addition (Unity has no such member): whether the pointer is
        /// over a UI element. Nothing is drawn here, so the host says so; IsPointerOverGameObject
        /// answers it.
        /// </summary>
        public static bool pointerOverUI;

        // Enabled EventSystems in the order they were enabled; the last one is current, as in
        // Unity where enabling an EventSystem makes it current.
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // Answers when the world holds no EventSystem.
        private static EventSystem defaultSystem;

        public static EventSystem current
        {
            get
            {
                for (int i = enabledSystems.Count - 1; i >= 0; i--)
                {
                    if (enabledSystems[i] != null)
                    {
                        return enabledSystems[i];
                    }
                    enabledSystems.RemoveAt(i);
                }
                if ((object)defaultSystem == null)
                {
                    defaultSystem = new EventSystem();
                }
                return defaultSystem;
            }
        }

        private void OnEnable()
        {
            enabledSystems.Add(this);
        }

        private void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }
    }
}
