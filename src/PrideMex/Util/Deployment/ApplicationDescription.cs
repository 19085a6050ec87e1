using System;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// Everything needed to start one application version: what the repository knows of it, and
    /// what the launch adds (windows, thread, launch mode). The repository hands out a new
    /// instance for every launch.
    /// </summary>
    [Serializable]
    public sealed class ApplicationDescription
    {
        public string ApplicationId { get; set; }
        public string VersionId { get; set; }
        public string ProgId { get; set; }
        public string Name { get; set; }
        public ApplicationType AppType { get; set; }
        public JaltetraVersionNumber Version { get; set; }
        public ReleaseType ReleaseType { get; set; }
        public string LocalDirectory { get; set; }
        public string MainAssembly { get; set; }
        public string MainClass { get; set; }
        public int EntryToken { get; set; }
        public int WpfEntryToken { get; set; }
        public byte TrustLevel { get; set; }
        public bool IsFullTrust { get; set; }
        public bool IsDevApp { get; set; }
        public bool UsesConfigFile { get; set; }
        public bool CustomStudySupportsPipeClient { get; set; }
        public VersionManifest VersionManifest { get; set; }
        public JaltetraSecurityPolicy SecurityPolicy { get; set; }

        // Set by the launch.
        public string LaunchMode { get; set; }
        public IntPtr ParentHandleWnd { get; set; }
        public IntPtr PopupSplashWnd { get; set; }
        public uint MainUIThreadID { get; set; }
        public bool IsRunningInPanel { get; set; }
        public bool IsStartedByBig { get; set; }
    }
}
