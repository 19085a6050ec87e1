using System;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// The installed applications: their metadata, their files, the version each launches with,
    /// and what is recorded of their use.
    /// </summary>
    public interface IApplicationRepository
    {
        event EventHandler MetadataRefreshed;

        /// <summary>
        /// The version of progId to launch among allowedVersions (see AllowedVersionStrings); null
        /// when none is installed.
        /// </summary>
        ApplicationDescription GetApplicationDescription(string progId, string allowedVersions);

        /// <summary>The version whose main assembly has the given name and version, or null.</summary>
        ApplicationDescription GetMatchingAppDescription(string assemblyName, Version version);

        /// <summary>All applications, or the one named, with their versions, or the one given.</summary>
        JaltetraAppVersions[] GetApplicationVersions(ApplicationToken application, string version);

        bool IsVersionInstalled(string applicationId, string versionId);
        ForcedVersion GetForcedVersion(string progId);
        void ForceCurrentVersion(string progId, string version);
        void UpdateInfo(JaltetraApplication application, JaltetraVersion version);
        void ExportVersion(string progId, string version, string path);
        string GetMetadataFile(string progId, string version);

        /// <summary>The local path of a file of the version.</summary>
        string DemandFilePath(ApplicationDescription description, JaltetraFile file, bool keepAlive);

        void ReportHit(string applicationId, uint launchTime, string progId, string version, string launchMethod, bool isDevApp);
        void SetLastAccessDate(string applicationId, string versionId, DateTime lastAccess);
        void ReportHitAndSetLastAccessDate(string progId, string version, uint launchTime, string launchMethod, bool isDevApp, DateTime now);
        void CancelApplicationInstall2(string applicationId);
    }
}
