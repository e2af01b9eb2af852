// Stand-in for UnityEngine.UI.Graphic and UnityEngine.UI.MaskableGraphic (the Unity engine is not available here). Nothing is drawn; a graphic keeps its colour.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private Color graphicColor = Color.white;

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
