/*
 * Each frame refreshes a storage panel: ingredient counts by index, where each index maps to an
 * IngredientType, plus plate, glass and wine glass counts. An ingredient turns red when its stock
 * is zero and the menu uses it. The crockery warnings follow the storage manager's out-of-stock
 * flags. Any ingredient warning shows a message every frame it holds and plays the alert sound
 * once, re-arming only after all warnings clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientsButton : MonoBehaviour
{
    public GameObject ingredientPanel;
    public Text[] ingredients;
    public RawImage[] warnings;
    public GameObject cabinetWarning;
    public GameObject storageRackWarning;
    public RawImage plateWarning;
    public RawImage GlassWarning;
    public RawImage WineGlassWarning;
    public Text plates;
    public Text glasses;
    public Text wineGlasses;
    public Color red;
    public Color white;
    public SoundDef alert;
    bool alertPlayed = false;

    void Update()
    {
        bool hasWarning = false;
        // ingredients and warnings need matching lengths in IngredientType order, since index i is
        // cast straight to the type.
        for (int i = 0; i < ingredients.Length; i++)
        {
            int ingredientAmount = StorageManager.Instance.ingredientInventory[(IngredientType)i];
            ingredients[i].text = ingredientAmount.ToString();
            if (ingredientAmount == 0 && Menu.Instance.ContainsIngredient((IngredientType)i))
            {
                hasWarning = true;
                warnings[i].color = red;
            }
            else
            {
                warnings[i].color = white;
            }
        }
        if (hasWarning)
        {
            RennoTo.MessageBox.Instance.ShowMessage("配料不足", MessageType.Warning);
            // alertPlayed limits the sound to one play per stretch of warnings.
            if (!alertPlayed)
            {
                Audio.Instance.Play(alert, false);
                alertPlayed = true;
            }
        }
        else
        {
            alertPlayed = false;
        }
        plates.text = StorageManager.Instance.plateAmount.ToString();
        glasses.text = StorageManager.Instance.glassAmount.ToString();
        wineGlasses.text = StorageManager.Instance.wineGlassAmount.ToString();
        if (StorageManager.Instance.noPlates)
        {
            plateWarning.color = red;
        }
        else
        {
            plateWarning.color = white;
        }
        if (StorageManager.Instance.noGlasses)
        {
            GlassWarning.color = red;
        }
        else
        {
            GlassWarning.color = white;
        }
        if (StorageManager.Instance.noWineGlasses)
        {
            WineGlassWarning.color = red;
        }
        else
        {
            WineGlassWarning.color = white;
        }
    }

    bool ingredientsRequired()
    {
        return (Menu.Instance.menu.Count > 0 && (!Menu.Instance.menu.Contains(Menu.Instance.beer) || (Menu.Instance.menu.Count > 1)));
    }
}
