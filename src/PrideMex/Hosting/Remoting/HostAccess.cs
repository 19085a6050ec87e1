using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Remoting
{
    /// <summary>
    /// This class is used by the host out-of-proc to access information about the hosted
    /// applications
    /// </summary>
    internal static class HostAccess
    {
        /// <summary>
        /// The version number of the assembly hosting smart applications
        /// </summary>
        public static Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// The current time according to Windows TRV server, or approximately so
        /// </summary>
        public static DateTime WinTrvTime
        {
            get { return global::PrideMex.Util.WinTrvTime.Now; }
        }

        public static bool IsTalrotroAnywhere
        {
            get { return ConfigSettings.Instance.IsBBACitrixEnvironment; }
        }

        /// <summary>
        /// Looks up a list of all applications known to the host
        /// </summary>
        /// <returns>An array of <see cref="JaltetraApplication"/> structures</returns>
        public static object[,] GetApplications()
        {
            // Each row has four columns: the AppType as a short, AppId, Name and ProgId.
            // Applications without a ProgId are left out, because the cache lists only its ProgId
            // index.
            return GetData(MetadataCache.Current.GetApplications());
        }
        /// <summary>
        /// Looks up an application by its ProgId, returning null if it has not been cached
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        public static object[,] FindApplication(string progId)
        {
            var app = MetadataCache.Current.FindApplication(progId);
            // A null passed to the params overload would become a one-element array, and filling
            // the row would then throw. The null check keeps "not found" as a null result.
            return app != null ? GetData(app) : null;
        }

        /// <summary>
        /// Looks up the list of versions for a given application
        /// </summary>
        /// <param name="applicationId">The GUID of the application</param>
        /// <returns>an array of <see cref="JaltetraVersion"/> structures</returns>
        public static object[,] GetVersions(Guid applicationId)
        {
            // GetAppEntry throws ArgumentException for an unknown application. The rows come out
            // newest first because the cache sorts each version list in descending order.
            return GetData(MetadataCache.Current.GetVersions(applicationId));
        }

        public static object[,] FindVersion(Guid applicationId, Version number)
        {
            var version = MetadataCache.Current.FindVersion(applicationId, number);
            // This has the same null guard as FindApplication. FindVersion returns null when no
            // cached version matches the number.
            return version != null ? GetData(version) : null;
        }

        /// <summary>
        /// Looks up the latest version of a given application
        /// </summary>
        /// <param name="applicationId">The GUID of the application</param>
        /// <returns>An array of a single <see cref="JaltetraVersion"/> structure</returns>
        public static object[,] GetLatestVersion(Guid applicationId)
        {
            // The cache sorts versions in descending order, so the latest is always at index 0. An
            // application with no versions makes that index throw.
            return GetData(MetadataCache.Current.GetLatestVersion(applicationId));
        }
        /// <summary>
        /// Looks up the default version of a given application
        /// </summary>
        /// <param name="applicationId">The GUID of the application</param>
        /// <returns>An array of a single <see cref="JaltetraVersion"/> structure</returns>
        public static object[,] GetDefaultVersion(Guid applicationId)
        {
            // The default is the forced version if one matches, otherwise the newest installed
            // version unless latest is preferred, otherwise the newest.
            return GetData(MetadataCache.Current.GetDefaultVersion(applicationId));
        }
        public static object[,] GetDefaultVersion2(string progId)
        {
            // This goes through the hosting controller's application description rather than
            // MetadataCache, so it neither reads nor fills the cache.
            var result = GetDefaultVersion(progId);
            return result != null ? GetData(result) : null;
        }
        /// <summary>
        /// This returns null when the controller has no description for the ProgId.
        /// </summary>
        private static JaltetraVersion GetDefaultVersion(string progId)
        {
            var appDescrip = HostingController.GetApplicationDescription(progId);
            if (appDescrip == null)
                return null;
            return new JaltetraVersion
            {
                Id = appDescrip.VersionId,
                AppId = appDescrip.ApplicationId,
                TrustLevel = appDescrip.TrustLevel,
                FullTrustFlag = appDescrip.IsFullTrust,
                MainAssembly = appDescrip.MainAssembly,
                MainClass = appDescrip.MainClass,
                Version = appDescrip.Version,
                FormsEntryToken = appDescrip.EntryToken,
                WpfEntryToken = appDescrip.WpfEntryToken,
                ReleaseType = appDescrip.ReleaseType
            };
        }
        /// <summary>
        /// Sets the default version of a given application
        /// </summary>
        /// <param name="applicationId">The GUID of the application</param>
        /// <param name="versionId">The GUID of the version to set</param>
        public static void SetDefaultVersion(Guid applicationId, Guid versionId)
        {
            var app = MetadataCache.Current.GetApplication(applicationId);
            // Forcing a version is keyed by ProgId in the repository, so an application without a
            // ProgId has nothing to key on.
            if (string.IsNullOrEmpty(app.ProgId))
                throw new NotSupportedException("Versions cannot be forced for applications that do not have a ProgId");
            // GetVersion returns null when versionId is not among the cached versions of this
            // application.
            var version = MetadataCache.Current.GetVersion(applicationId, versionId);
            HostingController.ApplicationRepository.ForceCurrentVersion(app.ProgId, version.Version.ToString());
        }
        public static void SetDefaultVersion2(string progId, string versionString)
        {
            HostingController.ApplicationRepository.ForceCurrentVersion(progId, versionString);
        }
        /// <summary>
        /// Determines if a given version is the latest version
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <returns>true if the version is the latest for the application</returns>
        public static bool IsLatestVersion(Guid applicationId, Guid versionId)
        {
            // Version ids are stored as strings, so the id is parsed into a Guid before comparing.
            // That way case and hyphenation of the stored text do not matter. A malformed id makes
            // the Guid constructor throw.
            return new Guid(MetadataCache.Current.GetLatestVersion(applicationId).Id).Equals(versionId);
        }
        /// <summary>
        /// Determines if a given version is the default version
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <returns>true if the version is the default for the application</returns>
        public static bool IsDefaultVersion(Guid applicationId, Guid versionId)
        {
            return new Guid(MetadataCache.Current.GetDefaultVersion(applicationId).Id).Equals(versionId);
        }
        /// <summary>
        /// Determines if a given version is the default version
        /// </summary>
        /// <param name="progId">the ProgId of the application</param>
        /// <param name="versionString">the version number</param>
        /// <returns>true if the version is the default for the application</returns>
        public static bool IsDefaultVersion2(string progId, string versionString)
        {
            var result = GetDefaultVersion(progId);
            if (result == null)
                return false;
            // The Version constructor throws on a malformed string. Parts that are not given are
            // -1, so "1.2" has Build and Revision of -1 and matches only a stored version whose
            // parts are equal to that. Revision is compared with the stored field named Private.
            var version = new Version(versionString);
            return version.Major == result.Version.Major
                && version.Minor == result.Version.Minor
                && version.Build == result.Version.Build
                && version.Revision == result.Version.Private;
        }

        /// <summary>
        /// Determines if a given version is installed
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <returns>true if the version is installed</returns>
        public static bool IsVersionInstalled(Guid applicationId, Guid versionId)
        {
            // The repository takes string ids, so the GUIDs are passed in the default hyphenated
            // lowercase form.
            return HostingController.ApplicationRepository.IsVersionInstalled(applicationId.ToString(), versionId.ToString());
        }

        /// <summary>
        /// Determines the release type of a given version
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <returns>an instance of the ReleaseType enum</returns>
        public static Enum GetVersionReleaseType(Guid applicationId, Guid versionId)
        {
            // The release type is returned boxed as Enum here, whereas GetData converts it to a
            // short.
            return MetadataCache.Current.GetVersion(applicationId, versionId).ReleaseType;
        }

        /// <summary>
        /// Starts a particular application from the host
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <param name="arguments">A list of key-value pairs designating arguments to the application</param>
        /// <param name="svcProviderIn">information for the client's IPC channel</param>
        /// <param name="svcProviderOut">returns the information from the server's IPC channel</param>
        public static void CreateApplication(Guid applicationId, Guid versionId, object[,] arguments, string applicationCookie, object svcProviderIn, out object svcProviderOut, object[,] additionalMessages)
        {
            var application = MetadataCache.Current.GetApplication(applicationId);
            var version = MetadataCache.Current.GetVersion(applicationId, versionId);
            // The repository is handed the cached application and version first. The launch itself
            // then goes through the same ProgId and version-string path as CreateApplication2.
            HostingController.ApplicationRepository.UpdateInfo(application, version);
            CreateApplication2(application.ProgId, version.Version.ToString(), arguments,
                applicationCookie, svcProviderIn,
                out svcProviderOut, additionalMessages);
        }

        public static void CreateApplication2(string progId, string versionString, object[,] arguments, string applicationCookie, object svcProviderIn, out object svcProviderOut, object[,] additionalMessages)
        {
            // A null version means the server chooses the version. Any other string is turned into
            // a specific-version request.
            if (versionString != null)
            {
                versionString = AllowedVersionStrings.ComposeSpecificVersion(versionString);
            }
            else
            {
                versionString = "obtain-from-server";
            }
            // Missing keys read as null from the Hashtable. The "as string" casts also turn
            // non-string values into null, so each field falls back to its default.
            var data = ToDictionary(arguments);
            var createAppArgs = new CreateAppArgs(
                new CreateOutOfPanel
                    {
                        TargetingInfo =
                            new TargetingInfo
                                {
                                    ProgId = progId,
                                    Tails = data["Arguments"] as string ?? string.Empty,
                                    Versions = versionString,
                                },
                        LocaleName = data["Language"] as string ?? "en-US",
                        Parsekeyable1 = data["Security1"] as string ?? string.Empty,
                        Parsekeyable2 = data["Security2"] as string ?? string.Empty,
                    },
                WinTrvTime,
                (uint)(data["UIThreadId"] ?? 0u),
                0);
            HostingController.ApplicationController.CreateApplication(createAppArgs, svcProviderIn, applicationCookie, out svcProviderOut, additionalMessages);
        }

        public static void Export(Guid applicationId, Guid versionId, string path)
        {
            var application = MetadataCache.Current.GetApplication(applicationId);
            var version = MetadataCache.Current.GetVersion(applicationId, versionId);
            HostingController.ApplicationRepository.UpdateInfo(application, version);
            HostingController.ApplicationRepository.ExportVersion(application.ProgId, version.Version.ToString(), path);
        }
        public static void Export2(string progId, string version, string path)
        {
            HostingController.ApplicationRepository.ExportVersion(progId, version, path);
        }
        public static string GetMetadataFile(Guid applicationId, Guid versionId)
        {
            var application = MetadataCache.Current.GetApplication(applicationId);
            var version = MetadataCache.Current.GetVersion(applicationId, versionId);
            HostingController.ApplicationRepository.UpdateInfo(application, version);
            return HostingController.ApplicationRepository.GetMetadataFile(application.ProgId, version.Version.ToString());
        }
        public static string GetMetadataFile2(string progId, string version)
        {
            return HostingController.ApplicationRepository.GetMetadataFile(progId, version);
        }
        /// <summary>
        /// Increments the count of times an application was used
        /// </summary>
        /// <param name="applicationId">Application GUID</param>
        /// <param name="version">Version being used</param>
        /// <param name="launchMethod">Web</param>
        public static void ReportHit(Guid applicationId, Version version, string launchMethod)
        {
            var app = MetadataCache.Current.GetApplication(applicationId);
            // GetApplication has already thrown for an unknown application. This check rejects a
            // version number the cache does not know, because the repository call below takes only
            // strings.
            if (MetadataCache.Current.FindVersion(applicationId, version) == null)
            {
                throw new ArgumentException("Invalid version number", "version");
            }
            HostingController.ApplicationRepository.ReportHitAndSetLastAccessDate(app.ProgId, version.ToString(), 0u,
                                                                                  launchMethod, false, WinTrvTime);
        }
        public static void ReportHit2(string progId, string version, string launchMethod)
        {
            HostingController.ApplicationRepository.ReportHitAndSetLastAccessDate(progId, version, 0u,
                                                                                  launchMethod, false, WinTrvTime);
        }
        public static void Shutdown()
        {
            HostingController.Shutdown();
        }
        public static void RefreshMetadata()
        {
            // The cache is dropped before the refresh so the next access rebuilds it.
            // RefreshMetadata2 keeps the cache. Any MetadataRefreshed event clears it only when it
            // is older than five minutes.
            MetadataCache.Clear();
            HostingController.Repository.RefreshMetadata();
        }
        public static void RefreshMetadata2()
        {
            HostingController.Repository.RefreshMetadata();
        }
        public static void LoadDevApps()
        {
            HostingController.Repository.LoadDevApps();
        }
        public static void RemoveDevAppCasPolicy()
        {
            HostingController.Repository.RemoveDevAppCasPolicy();
        }
        public static void SetDevAppCasPolicy(string asmPath, byte trustLevel)
        {
            HostingController.Repository.SetDevAppCasPolicy(asmPath, trustLevel);
        }
        public static bool GetUserLoginStatus()
        {
            return HostingController.Repository.GetUserLoginStatus();
        }
        /// <summary>
        /// Each row has four columns: AppType, AppId, Name and ProgId. The enum goes through int to
        /// reach short. An empty input gives a 0x4 array.
        /// </summary>
        private static object[,] GetData(params JaltetraApplication[] applications)
        {
            var result = new object[applications.Length, 4];
            for (int index = 0; index < applications.Length; index++)
            {
                result[index, 0] = (short) (int) applications[index].AppType;
                result[index, 1] = applications[index].AppId;
                result[index, 2] = applications[index].Name;
                result[index, 3] = applications[index].ProgId;
            }
            return result;
        }
        /// <summary>
        /// Each row has three columns: Id, the version converted to System.Version, and ReleaseType
        /// as a short.
        /// </summary>
        private static object[,] GetData(params JaltetraVersion[] versions)
        {
            var result = new object[versions.Length, 3];
            for (int index = 0; index < versions.Length; index++)
            {
                result[index, 0] = versions[index].Id;
                result[index, 1] = (Version)versions[index].Version;
                result[index, 2] = (short)(int)versions[index].ReleaseType;
            }
            return result;
        }
        /// <summary>
        /// Column 0 is the key and column 1 the value, and later rows overwrite earlier ones with
        /// the same key. A null key makes the Hashtable throw ArgumentNullException, and an array
        /// with fewer than two columns throws IndexOutOfRangeException.
        /// </summary>
        private static IDictionary ToDictionary(object[,] data)
        {
            var result = new Hashtable(data.GetLength(0));
            for (int index = 0; index < data.GetLength(0); index++)
            {
                result[data[index, 0]] = data[index, 1];
            }
            return result;
        }
    }
}
