/*
 * Raises a UI element and fades its images, sprites and text over lifeTime. It uses unscaled time,
 * so it keeps running while the game's time scale is zero. Once lifeTime has passed it is
 * destroyed, unless it is pooled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIParticle : MonoBehaviour
{
    public float riseSpeed;
    public float lifeTime;

    public Text txt;
    public RawImage[] image;
    public Image[] sprites;


    float t;

    public bool poolObject;
    private void Update()
    {

        t += Time.unscaledDeltaTime;

        // A non-pooled particle destroys its parent when it has one, otherwise itself.
        if(t > lifeTime && !poolObject)
        {
            if(transform.parent != null)
            Destroy(transform.parent.gameObject);
            else
            {
                Destroy(transform.gameObject);
            }
        }

        // The cubic curve keeps it mostly opaque early on: at half lifetime, alpha is 1 - 0.125 =
        // 0.875. Clamping holds alpha at 0 after lifeTime.
        float normalizedTime = Mathf.Clamp01(Mathf.Pow(t / lifeTime,3));

        transform.position += transform.up * riseSpeed * Time.unscaledDeltaTime;

        for (int i = 0; i < image.Length; i ++)
        {
            image[i].color = new Color(image[i].color.r, image[i].color.g, image[i].color.b, 1 - normalizedTime);
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, 1 - normalizedTime);
        }

        if(txt != null)
        {
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1 - normalizedTime);
        }
    }
}
