/*
 * Context menu data: a title, a labelled slider and a displayed value.
 */
namespace RennoTo
{
    public class SliderPanelData : ContextMenuData
    {
        public string title;
        public string propertieName;
        public float sliderValue;
        public float textValue;
    }
}
