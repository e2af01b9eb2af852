/*
 * Lets the player choose which of steak and chicken a selected Fridge may hold. Select loads its
 * disabled list into the two toggles, and Update writes the unchecked ones back to the fridge as a
 * new list every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FridgeObjectMenu : MonoBehaviour {
    public GameObject opions;
    Fridge rack;
    public Toggle meat;
    public Toggle chicken;
    public void ToggleOptions() {
        opions.SetActive(!opions.activeInHierarchy);
    }

    public void Select(Fridge storage) {
        rack = null;
        opions.SetActive(false);
        // A toggle is on when its ingredient is absent from the disabled list.
        meat.isOn = !storage.disabledIngredients.Contains(IngredientType.Steak);
        chicken.isOn = !storage.disabledIngredients.Contains(IngredientType.Chicken);
        rack = storage;
    }
    private void Update() {
        List<IngredientType> types = new List<IngredientType>();
        if (rack != null) {
            if (!meat.isOn) {
                types.Add(IngredientType.Steak);
            }
            if (!chicken.isOn) {
                types.Add(IngredientType.Chicken);
            }
            rack.disabledIngredients = types;
        }
    }
}
