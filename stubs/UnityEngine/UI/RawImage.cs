// Stand-in for UnityEngine.UI.RawImage (the Unity engine is not available here). Nothing is drawn; it keeps its texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
