/*
 * Makes OriginalHostingDomains usable as HostingDomains by locking on that one shared instance.
 * GetRecordFor returns a record that has already taken the lock and looked up a shareable domain.
 * Domain is null when none fits, and the caller then supplies one with SetDomain. The lock stays
 * held until the record is disposed, so lookup, creation and registration happen as one step.
 * Release and the CAS report take the same lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    class SynchronizedHostingDomains:HostingDomains
    {
        class Record : IRecord, IDisposable
        {
            readonly OriginalHostingDomains _domains;
            readonly object _sharingKey;
            readonly JaltetraFile[] _files;

            public Record( OriginalHostingDomains domains, object sharingKey, JaltetraFile[] files, bool check )
            {
                // Taken here and released in Dispose; if FindShared throws, the lock is released
                // before rethrowing, since no record reaches the caller.
                Monitor.Enter(domains);
                _domains = domains;
                _sharingKey = sharingKey;
                _files = files;
                try
                {
                    Domain = _domains.FindShared(_sharingKey, _files, check);
                }
                catch
                {
                    Monitor.Exit(domains);
                    throw;
                }
            }

            /// <summary>
            /// This implementation never returns blur study assemblies.
            /// </summary>
            public IList<string> BlurStudyPacAssemblies { get { return null; } }

            public HostingDomain Domain { get; private set; }
            public void SetDomain(HostingDomain domain)
            {
                // A record can register only one domain, and only when the lookup found none,
                // since a found domain has already counted this use.
                if (Domain != null) { throw new InvalidOperationException("Repeated HostingDomain.IRecord.SetDomain call"); }
                _domains.Add(domain, _sharingKey, _files);
                Domain = domain;
            }

            public void Dispose()
            {
                Monitor.Exit(_domains);
            }
        }

        readonly OriginalHostingDomains _domains = new OriginalHostingDomains();

        public SynchronizedHostingDomains()
            : base()
        {
            Logger.WriteLine(Logger.LOG_DEBUG,"Using SynchronizedHostingDomains");
        }

        public override IRecord GetRecordFor(object sharingKey, JaltetraFile[] files, bool checkAssembliesConflict, bool? isDataLayerAppInBlurStudy)
        {
            // The outer lock ends on return, but the record's own Monitor.Enter keeps the lock
            // held until Dispose.
            lock (_domains) { return new Record(_domains, sharingKey, files, checkAssembliesConflict); }
        }

        public override void Release( HostingDomain domain, bool synch )
        {
            lock (_domains) { _domains.Release(domain, synch); }
        }

        public override void ReportCasSecurityInfo()
        {
            lock (_domains) { _domains.ReportCasSecurityInfo(); }
        }
    }
}
