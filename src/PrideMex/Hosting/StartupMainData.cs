using System;
using PrideMex.Util;

namespace PrideMex.Hosting {
    /// <summary>
    /// Container to be posted to child's STAThread
    /// </summary>
    [Serializable]
    sealed class StartupMainData {
        /// <summary>
        /// Marked Serializable so it can be passed to the child's STA thread; these defaults hold
        /// whenever the sender leaves a field unset.
        /// </summary>
        public StartupMainData() {
            ScRunMode = ScRunMode.Normal; //set a "good default value in case that it is not set manually before sending
            ParentProcessHandle = IntPtr.Zero;
            BundleOnlyDocumentBuilder = true;
        }

        public string ClassidSC {get; set;}
        public string ClassidSP { get; set; }
        public ScRunMode ScRunMode { get; set; }
        public uint WintrvPID{get; set;}
        public uint ParentProcessID{get; set;}
        public IntPtr ParentProcessHandle{get; set;}
        public DotnetMode DotnetMode { get; set; }
        public HostRole HostRole { get; set; }
        public HfnEnv? HfnEnv { get; set; }
        public bool BundleOnlyDocumentBuilder { get; set; }

        public bool IsStandAloneMode {
            get {
                // Any HostRole other than Unknown, Default and Deployment counts as stand-alone, so a
                // newly added role is stand-alone unless it is listed here.
                return HostRole != HostRole.Unknown && HostRole != HostRole.Default && HostRole != HostRole.Deployment;
            }
        }
    }
}
