/*
 * Draws a stat overlay for the current grid layer: a 30×30 point-filtered texture on the `plate`
 * renderer, one pixel per cell, coloured from the selected stat. It also tints placed objects
 * through OutlineManager. OpenOverlay switches the overlay on or off and notifies the camera
 * controller. Update closes the overlay whenever a placement mode is active; otherwise it rewrites
 * every cell's pixel each frame, uploads the texture and re-tints occupied cells' objects and wall
 * and window decorations. Start must run before Update, because it creates the texture and caches
 * the manager and grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverLay : MonoBehaviour
{
    public List<ObjectInfo> curtains = new List<ObjectInfo>();
    /// <summary>
    /// One pixel per grid cell; cell (i, j) is written to pixel (29 - i, 29 - j), so both axes are
    /// mirrored.
    /// </summary>
    private Texture2D texture;
    public Renderer plate;
    [Range(0, 1)]
    public float strength;
    [Range(0, 1)]
    public float maxOpacity;
    public Image decorOverlay, HygeneOverlay;
    public Color SelectedColor;
    /// <summary>
    /// Captured from the decor button in Start and used as the unselected colour for both overlay
    /// buttons.
    /// </summary>
    private Color DefaultColor;
    public Overlays overlay { get; private set; }

    ObjectManager manager;
    Grid grid;

    void Start()
    {
        DefaultColor = decorOverlay.color;

        texture = new Texture2D(30, 30, TextureFormat.RGBA32, false);
        texture.filterMode = FilterMode.Point;

        plate.material.SetTexture("_MainTex", texture);
        
        overlay = Overlays.None;

        manager = Singleton<ObjectManager>.Instance;
        grid = Singleton<Grid>.Instance;
    }

    /// <summary>
    /// Receives the Overlays value as an int; passing the active value again turns the overlay off,
    /// for example Decor followed by Decor gives None.
    /// </summary>
    public void OpenOverlay(int overlay)
    {
        if(((int)this.overlay) == overlay)
        {
            DisableOverlay();
            return;
        }

        this.overlay = (Overlays)overlay;
        Singleton<CameraControlls>.Instance.EnableOverlay();
    }

    private void DisableOverlay()
    {
        overlay = Overlays.None;
        Singleton<CameraControlls>.Instance.DisableOverlay();
    }

    // Update is called once per frame
    void Update() 
    {
        // Keeps the plate 0.05 above the current floor height so it draws over that layer.
        transform.position = Vector3.zero + Vector3.up * (grid.currentHeight + 0.05f);

        // Entering any placement mode closes the overlay every frame until placement ends.
        if(ObjectManager.placementMode != PlacementMode.None)
        {
            DisableOverlay();
        }

        decorOverlay.color = overlay == Overlays.Decor ? SelectedColor : DefaultColor;
        HygeneOverlay.color = overlay == Overlays.Hygene ? SelectedColor : DefaultColor;

        if (overlay == Overlays.None)
        {
            plate.enabled = false;
            return;
        }
        plate.enabled = true;

        for (int i = 0; i < grid.gridSizeX; i++)
        {
            for(int j = 0; j < grid.gridSizeY; j++)
            {
                // Cells outside the restaurant are made fully transparent.
                GridCell cell = grid.GetCell(new Vector2Int(i,j), grid.currentLayer);
                if (!cell.insideRestaurant)
                {
                    texture.SetPixel(29 - i, 29 - j, new Color(0, 0, 0, 0));
                    continue;
                }
                float cellScore = StatsToScore(cell.stats);
                // Both the primary and the secondary object of an occupied cell are tinted; null
                // lookups are skipped in AddColorObject.
                if (cell.occupied)
                {
                    ObjectInfo obj = manager.GetObject(cell.objectID);
                    ObjectInfo obj2 = manager.GetObject(cell.secondaryObjectID);
                    AddColorObject(obj);
                    AddColorObject(obj2);
                }
                // Example: with Decor 325 the cell score is 0.5, which PercentageToColor turns
                // into alpha 0, so neutral cells show nothing.
                texture.SetPixel(29 - i, 29 - j, PercentageToColor(cellScore, 0));
            }
        }

        for (int i = 0; i < manager.wallAndWindowDecorations.Count; i++)
        {
            AddColorObject(manager.wallAndWindowDecorations[i]);
        }

        // Uploads all SetPixel changes to the GPU; without it the plate keeps showing the old
        // pixels.
        texture.Apply();
    }


    /// <summary>
    /// Maps an object's own stats to a tint. Decor uses half the cell divisor, 325, and a neutral
    /// score of 0.5 adds no tint. Example: Decor 65 gives 0.2 + 0.5 = 0.7, and Lerp(-1, 2, 0.7) =
    /// 1.1, which clamps to full green.
    /// </summary>
    private void AddColorObject(ObjectInfo obj)
    {
        if (obj != null)
        {
            float val = StatsToScore(obj.objectItem.stats) + 0.5f;
            if (overlay == Overlays.Decor)
                val = (obj.objectItem.stats.Decor / 325f) + 0.5f;

            if (val != 0.5f)
                OutlineManager.instance.AddColorObject(obj.obj, PercentageToColor(Mathf.Lerp(-1f, 2f, val), 0.1f));
        }
    }

    /// <summary>
    /// Blends red at 0 to green at 1, with alpha equal to the distance from 0.5, so mid values fade
    /// out; for example 0.25 is three quarters red at alpha 0.25.
    /// </summary>
    private Color PercentageToColor(float percentage, float alphaOffset)
    {
        percentage = Mathf.Clamp01(percentage);

        float alpha = Mathf.Abs(percentage - 0.5f);
        Color minRed = new Color(0.9f, 0.1f, 0.1f, alpha);
        Color green = new Color(0.2f, 0.7f, 0.2f, alpha);
        
        Color color = Color.Lerp(minRed, green,(percentage));

        // Hygiene shows only red, stronger as the score drops: alpha 0.4 at 0 and 0 at 1.
        if(overlay == Overlays.Hygene)
        {
            alpha = Mathf.Abs(1 - percentage)* 0.4f;
            color = new Color(0.9f, 0.1f, 0.1f, alpha);
        }

        return color;
    }

    /// <summary>
    /// Decor is divided by 650 while hygiene and sound are used raw; with no overlay selected the
    /// score is 0.
    /// </summary>
    private float StatsToScore(CellStats stats)
    {
        float val = 0;

        switch (overlay)
        {
            case Overlays.Decor:
                val = stats.Decor/650f;
                break;
            case Overlays.Hygene:
                val = stats.Hygene;
                break;
            case Overlays.Sound:
                val = stats.Sound;
                break;
        }

        return val;
    }
}
