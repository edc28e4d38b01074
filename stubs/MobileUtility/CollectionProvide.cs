// Stand-in for MobileUtility.CollectionProvide, a library of the phone build that can't be had.
using System.Collections.Generic;

namespace MobileUtility
{
    /// <summary>
    /// A keyed collection that worker threads and the UI thread may use at once.
    /// </summary>
    public class CollectionProvide<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public int Count
        {
            get { lock (items) { return items.Count; } }
        }

        public TValue this[TKey key]
        {
            get { lock (items) { return items[key]; } }
        }

        public bool Contains(TKey key)
        {
            lock (items) { return items.ContainsKey(key); }
        }

        public void Add(TKey key, TValue value)
        {
            lock (items) { items[key] = value; }
        }

        public void Remove(TKey key)
        {
            lock (items) { items.Remove(key); }
        }

        public void Clear()
        {
            lock (items) { items.Clear(); }
        }
    }
}
