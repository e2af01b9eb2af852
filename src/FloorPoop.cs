/*
 * Each frame clamps selectedPoop into the valid range of meshes and shows that mesh, so the index
 * can be changed from anywhere.
 */
using UnityEngine;

public class FloorPoop : MonoBehaviour
{
    MeshFilter meshFilter;
    public Mesh[] meshes;

    public int selectedPoop;

    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
    }

    void Update()
    {
        selectedPoop = Mathf.Clamp(selectedPoop, 0, meshes.Length - 1);
        meshFilter.mesh = meshes[selectedPoop];
    }
}
