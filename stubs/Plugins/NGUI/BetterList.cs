// Stand-in for NGUI's BetterList: the list type UIGrid.GetChildList returns (read by size and index).
using System.Collections.Generic;

public class BetterList<T>
{
    private readonly List<T> items = new List<T>();

    public int size { get { return items.Count; } }

    public T this[int i]
    {
        get { return items[i]; }
        set { items[i] = value; }
    }

    internal void Add(T item) { items.Add(item); }
    internal void Sort(System.Comparison<T> comparison) { items.Sort(comparison); }
}
