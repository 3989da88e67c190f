// Stand-in for the Biggy package (not served by any registry here): a list kept in a JSON file,
// with only the members that RoverPrintDb's callers use.
using System.Collections;
using System.Collections.Generic;
using Biggy.JSON;

namespace Biggy
{
    public class BiggyList<T> : IEnumerable<T>
    {
        private readonly JsonStore<T> store;
        private readonly List<T> items;

        public BiggyList(JsonStore<T> store)
        {
            this.store = store;
            this.items = store.Load();
        }

        public void Add(T item)
        {
            lock (items) { items.Add(item); store.Save(items); }
        }

        /// <summary>The item is the list's own instance, changed in place: the file is written again.</summary>
        public void Update(T item)
        {
            lock (items) { store.Save(items); }
        }

        public void Remove(T item)
        {
            lock (items) { items.Remove(item); store.Save(items); }
        }

        public void Remove(List<T> remove)
        {
            lock (items) { remove.ForEach(item => items.Remove(item)); store.Save(items); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (items) { return new List<T>(items).GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
