/*
 * Tints the final camera image through the dayNight material, while strength eases back to 0 over
 * about smoothness seconds.
 */
using UnityEngine;

public class DayNightCycle : Singleton<DayNightCycle> {
    [Range(0,1f)]
    public float strength;
    public Material dayNight;
    public Color nightColor;

    public float smoothness;
    float refSmooth;

    protected override void Awake() {
        base.Awake();
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest) {
        float target = 0;
        strength = Mathf.SmoothDamp(strength, target, ref refSmooth, smoothness);

        // Doubling means strength 0.5 or higher already gives full nightColor.
        dayNight.color = Color.Lerp(Color.white, nightColor, strength * 2f);

        Graphics.Blit(src, dest, dayNight);
    }
}
