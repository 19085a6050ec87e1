using System;
using System.Collections;

namespace PrideMex.Util
{
    /// <summary>
    /// Data an application's host keeps for the application, in the application's domain.
    /// </summary>
    public static class ApplicationState
    {
        public static void SetData(string name, object data)
        {
            AppDomain.CurrentDomain.SetData(name, data);
        }

        public static object GetData(string name)
        {
            return AppDomain.CurrentDomain.GetData(name);
        }
    }

    /// <summary>
    /// A dictionary that can be read but not changed; writes throw NotSupportedException.
    /// Subclasses fill _original before handing it out.
    /// </summary>
    [Serializable]
    public class ReadOnlyDictionary : IDictionary
    {
        protected readonly IDictionary _original;

        public ReadOnlyDictionary(IDictionary original)
        {
            _original = original;
        }

        public object this[object key]
        {
            get { return _original[key]; }
            set { throw ReadOnly(); }
        }

        public ICollection Keys { get { return _original.Keys; } }
        public ICollection Values { get { return _original.Values; } }
        public bool IsReadOnly { get { return true; } }
        public bool IsFixedSize { get { return true; } }
        public int Count { get { return _original.Count; } }
        public object SyncRoot { get { return _original.SyncRoot; } }
        public bool IsSynchronized { get { return _original.IsSynchronized; } }

        public bool Contains(object key) { return _original.Contains(key); }
        public IDictionaryEnumerator GetEnumerator() { return _original.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _original.GetEnumerator(); }
        public void CopyTo(Array array, int index) { _original.CopyTo(array, index); }

        public void Add(object key, object value) { throw ReadOnly(); }
        public void Clear() { throw ReadOnly(); }
        public void Remove(object key) { throw ReadOnly(); }

        private static NotSupportedException ReadOnly()
        {
            return new NotSupportedException("The dictionary is read-only.");
        }
    }
}
