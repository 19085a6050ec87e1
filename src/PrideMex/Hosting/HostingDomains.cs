/*
 * Abstract base for hosting-domain managers that hand out per-sharing-key records and release
 * domains. CreateInstance picks the implementation: while _useOriginal is true, the legacy CAS
 * model gives SynchronizedHostingDomains and any other model gives SerializedHostingDomains;
 * otherwise ConcurrentHostingDomains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting;

using Talrotro.Util;

using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    internal abstract class HostingDomains
    {
        public interface IRecord: IDisposable {
            HostingDomain Domain { get; }
            void SetDomain( HostingDomain domain );
            IList<string> BlurStudyPacAssemblies { get; }
        }

        public static void UseOriginal()
        {
            _useOriginal = true;
        }


        public abstract IRecord GetRecordFor(
            object sharingKey,
            JaltetraFile[] files,
            bool checkAssembliesConflict,
            bool? isDataLayerAppInBlurStudy = null);
        public abstract void Release(HostingDomain domain, bool synch);

        public abstract void ReportCasSecurityInfo();

        private static bool _useOriginal = true;

        public static HostingDomains CreateInstance()
        {
            if (_useOriginal) {
                // The cast gives both branches of the conditional the common type HostingDomains.
                return CasUtil.UseLegacyCasModel ? new SynchronizedHostingDomains() : (HostingDomains)new SerializedHostingDomains();
            }
            return new ConcurrentHostingDomains();
        }
    }
}
