/*
 * Paints floor cells with FloorPaint assets, each holding texture variants, a tint, a price and a
 * decor value. SelectTexture enters painting mode, Update paints the hovered cell on left click or
 * cancels the mode, and SetTexture applies the look and adjusts decor. The string overload finds
 * paints by asset name in a map built in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[CreateAssetMenu]
public class FloorPaint : ScriptableObject
{
    public string paintName;
    public Texture2D icon;
    public Texture2D[] textures;
    public Color color;
    public int price;
    public int decor;
}

public class FloorPainter : MonoBehaviour
{
    FloorPaint currentSelectedPaint;

    public Grid grid;

    public FloorPaint[] floorPaints;
    Dictionary<string, FloorPaint> floorPaintMap = new Dictionary<string, FloorPaint>();
    private void Awake()
    {
        for (int i = 0; i < floorPaints.Length; i++)
        {
            // Keyed by the asset's object name, not paintName; two assets with the same name make
            // Add throw.
            floorPaintMap.Add(floorPaints[i].name, floorPaints[i]);
        }
    }

    void Update()
    {
        GridCell cell = grid.GetCell(grid.MouseGridPosition, grid.currentLayer);

        // && binds tighter than ||: cancels on right-button release when the camera was not
        // rotated, or on a left press over a UI element.
        if (Input.GetMouseButtonUp(1) && !CameraControlls.Instance.rotated || Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject())
        {
            Grid.Instance.selectorIsActive = false;
            ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
            currentSelectedPaint = null;
        }

        if (cell == null || cell.insideRestaurant == false) return;

        // Evaluation stops at the first false term, so SpendMoney runs only after the click,
        // selection and differing-paint checks pass.
        if (Input.GetMouseButtonDown(0)
             && currentSelectedPaint != null
             && cell.paint != currentSelectedPaint
             && MoneyManager.Instance.SpendMoney(grid.MouseWorldPosition, currentSelectedPaint.price, MoneyType.Other)
             && ObjectManager.placementMode == PlacementMode.Painting)
        {
            SetTexture(cell, currentSelectedPaint);
        }
    }

    public void SetTexture(GridCell cell, FloorPaint floorPaint)
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        Renderer floorRenderer = cell.floorObject.GetComponent<Renderer>();

        // Reading the existing block first keeps other properties already set on the renderer.
        floorRenderer.GetPropertyBlock(block);

        block.SetTexture("_MainTex", floorPaint.textures[GetIndex((int)cell.gridPosition.x, (int)cell.gridPosition.y, floorPaint.textures.Length)]);
        block.SetColor("_Color", floorPaint.color);

        floorRenderer.SetPropertyBlock(block);

        CellStats stat = new CellStats();
        // Decor shifts by the difference, e.g. old decor 2 and new 5 add 3; cell.paint must
        // already hold a paint and is replaced only afterwards.
        stat.Decor = floorPaint.decor - cell.paint.decor;
        grid.AddCellStats(cell, stat);

        cell.paint = floorPaint;
    }

    public void SetTexture(GridCell cell, string floorPaint)
    {
        FloorPaint p = floorPaintMap[floorPaint];
        SetTexture(cell, p);
    }

    public void SelectTexture(FloorPaint paint)
    {
        Grid.Instance.selectorIsActive = true;
        currentSelectedPaint = paint;
        ObjectManager.Instance.SetPlacementMode(PlacementMode.Painting);
    }

    int GetIndex(int xpos, int ypos, int lenght)
    {
        if (lenght == 3)
        {
            // Three textures form stripes along y: rows 0, 1, 2 use textures 0, 1, 2, and row 3
            // starts again at 0.
            return (ypos % lenght);
        }
        else if (lenght == 4)
        {
            // Four textures alternate on x and y parity: x 0 and y 0 gives index 3, x 1 and y 1
            // gives 0.
            return 1 - (xpos % 2) + 2 * ((ypos + 1) % 2);
        }

        return 0;
    }
}
