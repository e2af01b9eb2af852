// Stand-in for UnityEngine.UI.Text (the Unity engine is not available here). Nothing is drawn; it keeps its string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string shownText = "";

        public virtual string text
        {
            get { return shownText; }
            set { shownText = value; }
        }
    }
}
