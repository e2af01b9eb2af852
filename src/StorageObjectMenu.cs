/*
 * Lets the player choose which of potatoes, flour, tomatoes and wine a selected StorageRack may
 * hold. Select loads the rack's disabled list into the four toggles, and Update then writes every
 * unchecked toggle back to the rack as a new disabled list each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorageObjectMenu : MonoBehaviour {
    public GameObject opions;
    StorageRack rack;
    public Toggle potatoes;
    public Toggle flour;
    public Toggle tomatoes;
    public Toggle wine;
    public void ToggleOptions() {
        opions.SetActive(!opions.activeInHierarchy);
    }

    public void Select(StorageRack storage) {
        rack = null;
        opions.SetActive(false);
        // A toggle is on when its ingredient is absent from the disabled list.
        potatoes.isOn = !storage.disabledIngredients.Contains(IngredientType.Patatoes);
        flour.isOn = !storage.disabledIngredients.Contains(IngredientType.Flour);
        tomatoes.isOn = !storage.disabledIngredients.Contains(IngredientType.Tomatoes);
        wine.isOn = !storage.disabledIngredients.Contains(IngredientType.Wine);
        rack = storage;
    }
    private void Update() {
        // The list is rebuilt from scratch each frame, so the rack's list is replaced rather than
        // edited; with no rack selected nothing is written.
        List<IngredientType> types = new List<IngredientType>();
        if (rack != null) {
            if (!potatoes.isOn) {
                types.Add(IngredientType.Patatoes);
            }
            if (!flour.isOn) {
                types.Add(IngredientType.Flour);
            }
            if (!tomatoes.isOn) {
                types.Add(IngredientType.Tomatoes);
            }
            if (!wine.isOn) {
                types.Add(IngredientType.Wine);
            }
            rack.disabledIngredients = types;
        }
    }
}
