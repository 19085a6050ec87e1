/*
 * Keeps reference-counted hosting domains that callers with the same sharing key can share. Each
 * key maps to a linked chain of entries, newest first, and a reverse map from domain to key lets
 * Release find that chain. FindShared reuses an entry whose assembly paths fit the requested files
 * and counts one more use; when it returns null the caller creates a domain and calls Add. Release
 * removes one use; when the count reaches zero it unlinks the entry and disposes the domain. No
 * locking is done here.
 */
using System;
using System.Collections.Generic;

using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    
    class OriginalHostingDomains
    {
        /// <summary>
        /// Head entry of each key's chain; further entries hang off Entry.Next.
        /// </summary>
        readonly Dictionary<object, Entry> _byKey = new Dictionary<object, Entry>();
        /// <summary>
        /// Reverse lookup used by Release; Dictionary.Add throws if the same domain is added twice.
        /// </summary>
        readonly Dictionary<HostingDomain, object> _byDomain = new Dictionary<HostingDomain, object>();


        class Entry
        {
            readonly HostingDomain _domain;
            readonly AssemblyPaths _paths;

            int _useCount;

            public Entry Next { get; set; }

            public Entry( HostingDomain domain, AssemblyPaths paths )
            {
                _domain = domain;
                _paths = paths;
                //A permanent hosting system is initialized with a refcount of two.
                //The first one is decremented then the host is disposed,
                // which allows to destroy the assemblies but keep the app domain,
                // we need to keep it in case of reconnect. 
                //The second one is decremented when the whole host is disposed.
                _useCount = domain.IsPermanent ? 2 : 1;
            }

            public bool IsCompatibleWith(JaltetraFile[] files) { return _paths.IsCompatibleWith(files); }
            public void MergeWith(JaltetraFile[] files) { _paths.MergeWith(files); }

            public bool Wraps( HostingDomain domain ) { return _domain == domain;  }

            /// <summary>
            /// Called on every reuse in FindShared; each use must be balanced by one Release call.
            /// </summary>
            public HostingDomain Aquire()
            {
                _useCount++;
                return _domain;
            }

            /// <summary>
            /// True only on the decrement that reaches zero, which tells Release to unlink and
            /// dispose.
            /// </summary>
            public bool Release() { return --_useCount == 0; }
        }

        public OriginalHostingDomains()
        {
        }

        public HostingDomain FindShared(
            object sharingKey, JaltetraFile[] files, bool checkAssembliesConflict )
        {
            Entry e;
            _byKey.TryGetValue(sharingKey, out e);
            // Without conflict checking only the head entry is considered, and its paths absorb
            // the new files whether or not they fit.
            if (!checkAssembliesConflict && e != null)
            {
                e.MergeWith(files);
                return e.Aquire();
            }

            // Walks the chain newest first and takes the first compatible entry; null means no
            // entry fits or the key is unknown.
            while (e != null)
            {
                if (e.IsCompatibleWith(files))
                {
                    e.MergeWith(files);
                    return e.Aquire();
                }
                e = e.Next;
            }
            return null;
        }

        public void Add( HostingDomain domain, object sharingKey, JaltetraFile[] files )
        {
            Entry entry;
            _byKey.TryGetValue(sharingKey, out entry);
            // The new entry becomes the head and points to the old head: key K holding A, after
            // adding B, gives K -> B -> A.
            _byKey[sharingKey] = new Entry(domain, new AssemblyPaths(files)) { Next = entry };
            _byDomain.Add(domain, sharingKey);
        }

        /// <summary>
        /// Recult this HostingDomain from being shared
        /// </summary>
        public void Release( HostingDomain domain, bool synch )
        {
            object key;
            // A domain that was never added or was already fully released is ignored.
            if (!_byDomain.TryGetValue(domain, out key)) { return; }

            Entry entry = _byKey[key];

            //find entry that wraps hosting domain
            Entry curr = entry;
            // prev trails curr so that an entry in the middle of the chain can be unlinked; when
            // the head matches, prev is not used.
            Entry prev = entry;
            for (; ; )
            {
                if (curr.Wraps(domain)) { break; }
                prev = curr;
                curr = curr.Next;
                if (curr == null) { throw new ArgumentException("Domain not found", "domain"); }
            }
            
            // Earlier releases only lower the count: a permanent domain starts at 2, so its first
            // Release returns here and the domain stays alive.
            if (!curr.Release()) { return; }

            // Removing the head either moves the key to the next entry or drops the key when
            // nothing follows.
            if (curr == entry)
            {
                if (curr.Next != null) { _byKey[key] = curr.Next; }
                else { _byKey.Remove(key); }
            }
            else { prev.Next = curr.Next; }
            _byDomain.Remove(domain);
            // Disposed only after both maps have dropped it, so no later FindShared can hand it
            // out.
            domain.Dispose(synch);
        }

        public void ReportCasSecurityInfo()
        {
            foreach( HostingDomain d in _byDomain.Keys )
                d.ReportCasSecurityInfo();
        }
    }
}
