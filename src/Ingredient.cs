/*
 * A shelf ingredient. On Start it registers a GetIngredient order with its Interactable, and for
 * wine a FillWineGlass order as well. Objects restored by the serializer skip both registrations.
 */
using UnityEngine;

public class Ingredient : CarrieableItem
{

    Interactable interactable;
    public ShelfSpace space;
    public IngredientType ingredientType;
    public int cost;

    [HideInInspector]
    public bool loadedBySerializer = false;


    void Start()
    {
        interactable = GetComponent<Interactable>();
        if(!loadedBySerializer)
        {
            interactable.SubmitOrder(new GetIngredient(this, space, ingredientType));
            // A wine bottle on the shelf also fills a wine glass.
            if (ingredientType == IngredientType.Wine)
                interactable.SubmitOrder(new FillWineGlass(transform), false);
        }
    }
    
}
