/*
 * Gives an object its own colour on one material slot: Awake copies the starting colour from the
 * shared material, Update pushes it through a MaterialPropertyBlock each frame, and Save and Load
 * persist it.
 */
using UnityEngine;

public class MenuContainer : MonoBehaviour
{
    public GameObject menuPrefab;
    public bool menu;
}

public class ColorPickingObject : MenuContainer, ISaveable
{
    public Color color;
    public Renderer rend;
    public int materialIndex;
    MaterialPropertyBlock block;

    void Awake()
    {
        block = new MaterialPropertyBlock();
        // The index is clamped to the renderer's slots, e.g. materialIndex 5 on a two-material
        // renderer uses slot 1.
        color = rend.sharedMaterials[Mathf.Clamp(materialIndex, 0, rend.sharedMaterials.Length - 1)].color;
    }

    void Update()
    {
        block.SetColor("_Color", color);

        rend.SetPropertyBlock(block, Mathf.Clamp(materialIndex, 0, rend.sharedMaterials.Length - 1));
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(color);
    }

    public void Load(GameDataReader reader)
    {
        color = reader.ReadColor();
    }
}
