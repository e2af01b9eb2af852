/*
 * Wraps a BinaryWriter to write save data as a flat binary stream that the reader mirrors call for
 * call. Composite values become consecutive floats. Plates and glasses are preceded by an int tag
 * the reader uses to rebuild them, and types are stored by assembly-qualified name.
 */
using System.IO;
using UnityEngine;

public class GameDataWriter
{
    private BinaryWriter writer;

    public GameDataWriter (BinaryWriter writer)
    {
        this.writer = writer;
    }

    public void Write (bool value)
    {
        writer.Write(value);
    }

    public void Write (string value)
    {
        writer.Write(value);
    }

    public void Write(float value)
    {
        writer.Write(value);
    }

    public void Write (double value)
    {
        writer.Write(value);
    }

    public void Write (int value)
    {
        writer.Write(value);
    }

    public void Write (Quaternion value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
        writer.Write(value.w);
    }

    public void Write (Vector3 value)
    {
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
    }

    public void Write (Color value)
    {
        writer.Write(value.r);
        writer.Write(value.g);
        writer.Write(value.b);
        writer.Write(value.a);
    }

    public void Write(Plate plate)
    {
        // This state is consumed by the reader to create the plate; Plate.Save writes the state
        // again within its own data.
        writer.Write((int)plate.plateState);
        plate.Save(this);
    }

    public void Write(Glass beer)
    {
        // The glass type tag lets the reader pick the right prefab before loading the glass.
        Write((int)beer.glasstype);
        beer.Save(this);
    }
    public void Write(System.Type type)
    {
        // The assembly-qualified name lets Type.GetType resolve the type on load.
        writer.Write(type.AssemblyQualifiedName);
    }
}
