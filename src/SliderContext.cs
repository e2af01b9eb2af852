using UnityEngine;
using UnityEngine.UI;
using RennoTo;

/// <summary>
/// An oven's or dough mixer's context menu: the setting's name and value, and a slider that sets
/// the object's SliderPanelData.sliderValue (0 to 1, 0.5 the standard time).
/// </summary>
public class SliderContext : RennoTo.ContextMenu
{
    public Text propertieName;
    public Text textValue;
    public Slider slider;

    SliderPanelData sliderData;

    protected override void Start()
    {
        base.Start();
        contextDataType = typeof(SliderPanelData);
    }

    protected override void Open(ContextMenuData data)
    {
        sliderData = (SliderPanelData)data;

        GetComponent<WindowName>().windowName = sliderData.title;
        propertieName.text = sliderData.propertieName;
        slider.value = sliderData.sliderValue;
        slider.onValueChanged.AddListener(SetValue);
    }

    protected override void Refresh(ContextMenuData data)
    {
    }

    void SetValue(float value)
    {
        sliderData.sliderValue = value;
    }

    void Update()
    {
        // The object works out textValue (its time in seconds) from the slider each frame.
        textValue.text = sliderData.textValue.ToString("0.#") + " s";
    }
}
