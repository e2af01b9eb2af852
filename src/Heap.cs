using System;

/// <summary>
/// Binary heap used as a priority queue: RemoveFirst returns the item that compares greatest
/// (CompareTo above 0 means "comes first"). GridCell and Order negate their cost comparison, so the
/// lowest cost comes out first. Each item keeps its own position in HeapIndex, so it can only be
/// in one heap at a time.
/// </summary>
public class Heap<T> where T : class, IHeapItem<T>
{
    T[] items;
    int currentItemCount;

    public Heap(int maxHeapSize)
    {
        items = new T[Math.Max(maxHeapSize, 1)];
    }

    public int Count
    {
        get { return currentItemCount; }
    }

    public void Add(T item)
    {
        // The size given to the constructor is a starting capacity; the array doubles when full.
        if (currentItemCount == items.Length)
        {
            Array.Resize(ref items, items.Length * 2);
        }

        item.HeapIndex = currentItemCount;
        items[currentItemCount] = item;
        currentItemCount++;
        SortUp(item);
    }

    public T RemoveFirst()
    {
        T firstItem = items[0];
        currentItemCount--;
        items[0] = items[currentItemCount];
        items[0].HeapIndex = 0;
        items[currentItemCount] = default(T);
        if (currentItemCount > 0)
        {
            SortDown(items[0]);
        }
        return firstItem;
    }

    /// <summary>
    /// Call after an item's priority rose (a lower cost was found), so it moves up to its place.
    /// </summary>
    public void UpdateItem(T item)
    {
        SortUp(item);
    }

    public bool Contains(T item)
    {
        // The index is checked against this heap's items, since an item may still carry the index
        // it had in an earlier heap.
        int index = item.HeapIndex;
        return index >= 0 && index < currentItemCount && ReferenceEquals(items[index], item);
    }

    void SortDown(T item)
    {
        while (true)
        {
            int childIndexLeft = item.HeapIndex * 2 + 1;
            int childIndexRight = item.HeapIndex * 2 + 2;

            if (childIndexLeft >= currentItemCount)
            {
                return;
            }

            int swapIndex = childIndexLeft;
            if (childIndexRight < currentItemCount && items[childIndexLeft].CompareTo(items[childIndexRight]) < 0)
            {
                swapIndex = childIndexRight;
            }

            if (item.CompareTo(items[swapIndex]) < 0)
            {
                Swap(item, items[swapIndex]);
            }
            else
            {
                return;
            }
        }
    }

    void SortUp(T item)
    {
        while (item.HeapIndex > 0)
        {
            int parentIndex = (item.HeapIndex - 1) / 2;
            T parentItem = items[parentIndex];
            if (item.CompareTo(parentItem) > 0)
            {
                Swap(item, parentItem);
            }
            else
            {
                return;
            }
        }
    }

    void Swap(T itemA, T itemB)
    {
        items[itemA.HeapIndex] = itemB;
        items[itemB.HeapIndex] = itemA;
        int itemAIndex = itemA.HeapIndex;
        itemA.HeapIndex = itemB.HeapIndex;
        itemB.HeapIndex = itemAIndex;
    }
}
