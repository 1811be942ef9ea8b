// Stand-in for Unity's UNET SyncList<T>, SyncListInt and SyncListUInt: lists a server keeps in step on its
// clients. The host's client shares the server's object, so the list itself is what both read.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [Serializable]
    public abstract class SyncList<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count { get { return items.Count; } }

        public T this[int i]
        {
            get { return items[i]; }
            set { items[i] = value; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }
    }

    public class SyncListInt : SyncList<int> { }

    public class SyncListUInt : SyncList<uint> { }
}
