/*
 * Drives a drink's fill level through the "_Height" float on its own material instance. Awake
 * starts it empty, a reset fills it to 0.25 and raises beerReset, and consuming lowers it with
 * drinking time.
 */
using UnityEngine;

public class Beer : Consumable
{
    Material material;
    public event System.Action beerReset;



    public void Awake()
    {
        material = GetComponent<Renderer>().materials[0];

        SetHeight(0f);
    }

    public override void Consuming()
    {
        // Falls linearly and reaches 0 when timeSinceStart equals eatingTime. For example,
        // eatingTime 10 and 5 seconds in gives 0.25 - 5/40 = 0.125.
        float height = 0.25f - timeSinceStart / (dish.eatingTime * 4f);
        SetHeight(height);
    }

    public override void ResetConsumeable()
    {
        base.ResetConsumeable();

        SetHeight(0.25f);

        beerReset?.Invoke();
    }

    private void SetHeight(float height)
    {
        material.SetFloat("_Height", height);
    }

    private void OnDestroy()
    {
        //release material to prevend a potential memory leak
        if (material != null)
            Destroy(material);
    }
}
