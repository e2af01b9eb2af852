// Stand-in for UnityEngine.UI.Selectable and UnityEngine.UI.ColorBlock (the Unity engine is not available here).
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color highlightedColor { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        private ColorBlock colorBlock = new ColorBlock { highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f) };

        /// <summary>Whether clicks and value changes from the pointer are accepted.</summary>
        public bool interactable { get; set; } = true;

        /// <summary>The tints for each state; highlighted defaults to Unity's light grey (245, 245, 245).</summary>
        public ColorBlock colors
        {
            get { return colorBlock; }
            set { colorBlock = value; }
        }
    }
}
