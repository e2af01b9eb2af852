/*
 * Reads back the binary save stream value by value, so every call must come in exactly the order
 * the matching writes were made. Vectors, quaternions and colours are read as consecutive floats.
 * Plates and glasses are rebuilt from a leading int before their own Load reads the rest, and
 * types are resolved from stored names. The version field is not set here; loaders check it to
 * skip fields that older files lack.
 */
using System.IO;
using System;
using UnityEngine;

public class GameDataReader
{
    private BinaryReader reader;

    /// <summary>
    /// The version of the save file. This is used to support saving and loading for older saves after making significant changes.
    /// </summary>
    public int version;

    public GameDataReader(BinaryReader reader)
    {
        this.reader = reader;
    }

    public string ReadString()
    {
        return reader.ReadString();
    }

    public bool ReadBool()
    {
        return reader.ReadBoolean();
    }

    public float ReadFloat()
    {
        return reader.ReadSingle();
    }

    public int ReadInt()
    {
        return reader.ReadInt32();
    }

    public double ReadDouble()
    {
        return reader.ReadDouble();
    }

    public Quaternion ReadQuaternion()
    {
        Quaternion value;
        // Components come in x, y, z, w order, the same order the writer uses.
        value.x = reader.ReadSingle();
        value.y = reader.ReadSingle();
        value.z = reader.ReadSingle();
        value.w = reader.ReadSingle();
        return value;
    }

    public Vector3 ReadVector3()
    {
        Vector3 value;
        value.x = reader.ReadSingle();
        value.y = reader.ReadSingle();
        value.z = reader.ReadSingle();
        return value;
    }

    public Color ReadColor()
    {
        Color value;
        value.r = reader.ReadSingle();
        value.g = reader.ReadSingle();
        value.b = reader.ReadSingle();
        value.a = reader.ReadSingle();
        return value;
    }

    public Plate ReadPlate(Transform parent)
    {
        // The leading int is the plate state the writer puts before the plate's own data;
        // CreatePlate uses it before Load reads the rest.
        Plate plate = Plate.CreatePlate((PlateState)ReadInt(), parent);
        plate.Load(this);
        return plate;
    }

    public Glass ReadBeer(Transform parent)
    {
        // The glass type is read first to choose between the beer glass and wine glass prefabs,
        // and it is assigned again after Load.
        glasstypes _glass = (glasstypes)ReadInt();
        GameObject Prefab = _glass == glasstypes.beerglass ? Singleton<ObjectSpawner>.Instance.beer : Singleton<ObjectSpawner>.Instance.WineGlass;
        Glass beer = GameObject.Instantiate(Prefab).GetComponent<Glass>();
        beer.Load(this);
        beer.glasstype = _glass;
        // Parented, then placed at the parent's origin.
        beer.transform.parent = parent;
        beer.transform.localPosition = Vector3.zero;
        return beer;
    }

    public System.Type ReadType()
    {
        string val = reader.ReadString();
        // Type.GetType returns null for an unknown name; an error is then logged and null
        // returned, so callers must handle null.
        var type = Type.GetType(val);
        if (type != null)
            return type;

        Debug.LogError("Type doesn't existname: " + val);
        return null;
    }
}
