using UnityEngine;

/// <summary>
/// The meshes of one object with their world matrices, drawn by OutlineManager in one color.
/// </summary>
public class Renderable
{
    public Mesh[] meshes;
    public Matrix4x4[] transforms;
    public Color color;
}
