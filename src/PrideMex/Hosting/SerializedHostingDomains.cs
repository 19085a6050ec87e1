/*
 * Shares reference-counted hosting domains by sharing key, using a chain of records per key and
 * one lock for all work on them. GetRecordFor finds or creates a record and counts the use under
 * the lock, then leaves the lock. It may wait at the record's blur study barrier, then takes the
 * lock again and returns the record still holding it; disposing the record releases the lock. A
 * new record has no domain until the caller calls SetDomain, which also makes it findable by
 * Release. Release removes one use and, at zero, unlinks the record and disposes the domain.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    class SerializedHostingDomains : HostingDomains
    {
        /// <summary>
        /// A record returned by GetRecordFor holds the owner's lock until Dispose, so SetDomain and
        /// the caller's other work run in turn with every lookup and release.
        /// </summary>
        class Record: IRecord, IDisposable
        {
            readonly SerializedHostingDomains _owner;
            readonly AssemblyPaths _paths;
            readonly BlurStudyBarrier _blurStudyBarrier = new BlurStudyBarrier();

            /// <summary>
            /// Starts at zero; SetDomain adds one, or two for a permanent domain, and each lookup
            /// that reuses the record adds one.
            /// </summary>
            int _useCount;

            public Record( object key, SerializedHostingDomains owner, AssemblyPaths paths )
            {
                Key = key;
                _owner = owner;
                _paths = paths;
            }

            public object Key { get; private set; }
            public Record Next { get; set; }

            public HostingDomain Domain { get; private set; }
            public void SetDomain(HostingDomain domain)
            {
                Domain = domain;
                // Registering in _byDomain is what lets Release find this record; until then
                // Release ignores the domain.
                _owner._byDomain[domain] = this;
                // Uses are added, not assigned, because lookups that reused this record may
                // already have counted themselves.
                _useCount += domain.IsPermanent ? 2 : 1;
            }

            public IList<string> BlurStudyPacAssemblies { get { return _blurStudyBarrier.PacAssemblies; } }

            public void MergeWith(JaltetraFile[] files) { _paths.MergeWith(files); }
            public bool IsCompatibleWith(JaltetraFile[] files) { return _paths.IsCompatibleWith(files); }

            public IRecord Acquire( bool increaseUseCount, bool? isDataLayerAppInBlurStudy, JaltetraFile[] files )
            {
                // The barrier wait runs before the lock is taken, so a waiting caller does not
                // block other lookups or releases.
                if (isDataLayerAppInBlurStudy.HasValue) { _blurStudyBarrier.Wait(this, files, isDataLayerAppInBlurStudy.Value); }

                // Still held on return; the caller must dispose the record to release it, and
                // because Monitor is re-entrant, Release can still lock on the same thread.
                Monitor.Enter(_owner._syncObj);
                if (increaseUseCount) { _useCount++; }
                return this;
            }

            /// <summary>
            /// True only when the last use goes: a permanent domain with one reuse counts 3, 2, 1,
            /// 0 over three Release calls.
            /// </summary>
            public bool Release() { return --_useCount == 0; }

            public void AddUse() { _useCount++; }

            public void Dispose()
            {
                Monitor.Exit(_owner._syncObj);
            }
        }

        /// <summary>
        /// Head record of each key's chain; a record added on conflict is pushed in front.
        /// </summary>
        readonly Dictionary<object, Record> _byKey = new Dictionary<object, Record>();
        readonly Dictionary<HostingDomain, Record> _byDomain = new Dictionary<HostingDomain, Record>();

        readonly object _syncObj = new object();

        public SerializedHostingDomains()
            : base()
        {
            Logger.WriteLine(Logger.LOG_INFO, "Using SerializedHostingDomains");
        }

        public override IRecord GetRecordFor(object sharingKey, JaltetraFile[] files, bool checkAssembliesConflict, bool? isDataLayerAppInBlurStudy)
        {
            bool increaseUseCount = false;
            Record record;
            lock (_syncObj)
            {
                if (_byKey.TryGetValue(sharingKey, out record))
                {
                    // Without conflict checking the head record is reused and its paths absorb the
                    // files.
                    if (!checkAssembliesConflict)
                    {
                        record.MergeWith(files);
                    }
                    else
                    {
                        while (record != null)
                        {
                            if (record.IsCompatibleWith(files))
                            {
                                record.MergeWith(files);
                                break;
                            }
                            record = record.Next;
                        }

                        // No compatible record exists, so a new one is pushed to the front: K -> A
                        // becomes K -> B -> A.
                        if (record == null)
                        {
                            record = new Record(sharingKey, this, new AssemblyPaths(files)) { Next = _byKey[sharingKey] };
                            increaseUseCount = true;

                            //and put this record back at the front of the list
                            _byKey[sharingKey] = record;
                        }
                    }
                }
                else
                {
                    record = new Record(sharingKey, this, new AssemblyPaths(files));
                    increaseUseCount = true;

                    _byKey.Add(sharingKey, record);
                }

                // The use is counted before the lock is left, so a concurrent Release cannot bring
                // a reused record to zero in between.
                if (!increaseUseCount) { record.AddUse(); }
            }

            // Newly created records get their count in SetDomain, and reused records were
            // counted above under the lock.
            return record.Acquire(false, isDataLayerAppInBlurStudy, files);
        }

        /// <summary>
        /// Recult this HostingDomain from being shared
        /// </summary>
        public override void Release( HostingDomain domain, bool synch )
        {
            lock (_syncObj)
            {
                Record record;
                if (!_byDomain.TryGetValue(domain, out record)) { return; }
                // A stale mapping is ignored if the record has since been given a different domain
                // by a later SetDomain.
                if (record.Domain != domain) { return; }
                if (!record.Release()) { return; }

                Record rPrev = null;
                // Finds the record in its key's chain: if it is the head, the next record takes
                // its place or the key is dropped; otherwise its predecessor skips over it.
                for (Record r = _byKey[record.Key]; r != null; r = r.Next)
                {
                    if (r == record)
                    {
                        if (rPrev == null)
                        {
                            if (r.Next == null) { _byKey.Remove(record.Key); }
                            else { _byKey[record.Key] = r.Next; }
                        }
                        else { rPrev.Next = r.Next; }
                    }
                    rPrev = r;
                }
                _byDomain.Remove(domain);
                // Disposed while the lock is still held, after both maps have dropped the domain.
                domain.Dispose();
            }
        }

        public override void ReportCasSecurityInfo()
        {
            lock (_syncObj)
            {
                foreach (HostingDomain d in _byDomain.Keys)
                    d.ReportCasSecurityInfo();
            }
        }
    }
}
