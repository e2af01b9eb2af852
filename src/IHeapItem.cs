using System;

/// <summary>
/// An item of a Heap: it keeps its own index in the heap, and the item that compares greater comes
/// out first.
/// </summary>
public interface IHeapItem<T> : IComparable<T>
{
    int HeapIndex { get; set; }
}
