/// <summary>
/// Raised by ObjectManager when an object is placed or removed.
/// </summary>
public delegate void ObjectPlaced(ObjectInfo info);
