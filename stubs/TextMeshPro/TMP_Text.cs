// Stand-in for TextMeshPro's TMPro.TMP_Text and TMPro.TextMeshProUGUI (the package is not available here). Nothing is drawn; the text keeps its string.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string shownText = "";

        public virtual string text
        {
            get { return shownText; }
            set { shownText = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
