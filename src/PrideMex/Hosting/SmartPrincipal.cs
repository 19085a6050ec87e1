/*
 * Wraps an IPrincipal and passes role and identity checks to it. It also acts as a dictionary
 * backed by a synchronized Hashtable, so code that holds the principal can attach data to it.
 */
using System;
using System.Security.Principal;
using System.Collections;

namespace PrideMex.Hosting
{
    [Serializable]
    public class SmartPrincipal : IPrincipal, IDictionary
    {
        readonly IPrincipal _principal;

        /// <summary>
        /// This field is not serialized. A deserialized instance has a null table, because field
        /// initialisation happens only in the constructor.
        /// </summary>
        [NonSerialized]
        readonly Hashtable _data;

		public SmartPrincipal(IPrincipal principal) 
        {
            _principal = principal;
			// The synchronized wrapper makes single operations thread-safe. Enumerating still
			// needs a lock on SyncRoot.
			_data = Hashtable.Synchronized(new Hashtable());
		}

        #region IPrincipal members

        public bool IsInRole(string role)
        {
            return _principal.IsInRole(role);
        }

        public IIdentity Identity
        {
            get { return _principal.Identity; }
        }

        #endregion

        #region IDictionary members

        public bool Contains(object key)
        {
            return _data.Contains(key);
        }

        public void Add(object key, object value)
        {
            _data.Add(key, value);
        }

        public void Clear()
        {
            _data.Clear();
        }

        /// <summary>
        /// Implemented explicitly so that it does not clash with the public IEnumerable
        /// GetEnumerator; both return the table's enumerator.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        public void Remove(object key)
        {
            _data.Remove(key);
        }

        public object this[object key]
        {
            get { return _data[key]; }
            set { _data[key] = value; }
        }

        public ICollection Keys
        {
            get { return _data.Keys; }
        }

        public ICollection Values
        {
            get { return _data.Values; }
        }

        public bool IsReadOnly
        {
            get { return _data.IsReadOnly; }
        }

        public bool IsFixedSize
        {
            get { return _data.IsFixedSize; }
        }

        #endregion

        #region ICollection members

        public void CopyTo(Array array, int index)
        {
            _data.CopyTo(array, index);
        }

        public int Count
        {
            get { return _data.Count; }
        }

        /// <summary>
        /// Returns the table's own sync root, so callers lock the same object that the synchronized
        /// wrapper uses.
        /// </summary>
        public object SyncRoot
        {
            get { return _data.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return _data.IsSynchronized; }
        }

        #endregion

        #region IEnumerable members

        public IEnumerator GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        #endregion
    }
}
