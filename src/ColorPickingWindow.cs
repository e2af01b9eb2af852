/*
 * Recolors a chosen object: Start links each button to this window, Select picks the object and
 * hides the options, and SetColor applies colors.
 */
using UnityEngine;

public class ColorPickingWindow : MonoBehaviour {
    public GameObject options;
    public ColorPickingButton[] buttons;
    ColorPickingObject obj;
    private void Start() {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].window = this;
        }
    }
    public void ToggleOptions() {
        options.SetActive(!options.activeInHierarchy);
    }

    public void Select(ColorPickingObject obj) {
        options.SetActive(false);
        this.obj = obj;
    }

    public void SetColor(Color color) {
        // Needs a prior Select, since obj stays null until then.
        obj.color = color;
    }
}
