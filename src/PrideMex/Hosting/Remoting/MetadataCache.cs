using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Remoting
{
    /// <summary>
    /// An in-memory cache of application information
    /// </summary>
    internal class MetadataCache
    {
        /// <summary>
        /// The current cache
        /// </summary>
        public static MetadataCache Current
        {
            // One instance is shared by all callers and created lazily. The static field and the
            // instance maps are guarded by the single ReaderWriterLock. Every write happens under
            // an upgrade from a reader lock.
            get
            {
                using (var reader = new ReaderLock())
                {
                    if (_current == null)
                    {
                        // The upgrade is disposed first and downgrades back to a reader lock,
                        // which the outer using then releases. Nesting must keep that order.
                        using (reader.Upgrade())
                        {
                            _current = new MetadataCache();
                        }
                    }
                    return _current;
                }
            }
        }
        /// <summary>
        /// Clears the current cache
        /// </summary>
        public static void Clear()
        {
            using (var reader = new ReaderLock())
            {
                if (_current != null)
                {
                    using (reader.Upgrade())
                    {
                        _current = null;
                    }
                }
            }
        }

        /// <summary>
        /// Invalidate the cache when metadata has been refreshed,
        /// unless it's a very new cache (to avoid infinite loops between repeated refreshes)
        /// </summary>
        /// <param name="sender">is ignored</param>
        /// <param name="e">isn't used</param>
        public static void OnMetadataRefreshed(object sender, EventArgs e)
        {
            using (var reader = new ReaderLock())
            {
                if (_current != null)
                {
                    // A refresh within five minutes of creation keeps the cache, so refreshes
                    // triggered by a rebuild do not discard it again. The age uses local time.
                    if (DateTime.Now - _current._created > TimeSpan.FromMinutes(5))
                    {
                        using (reader.Upgrade())
                        {
                            _current = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns a list of all applications
        /// </summary>
        /// <returns></returns>
        public JaltetraApplication[] GetApplications()
        {
            using (var reader = new ReaderLock())
            {
                // LoadAll replaces every entry. Once the full set is loaded, a miss is final and
                // the repository is not asked again.
                if (!_isFullSet) LoadAll(reader);
                // Only entries with a ProgId are in this map, so applications without one are not
                // listed. The order is case-insensitive by ProgId.
                return _byProgId.Values.Select(entry => entry.Application).ToArray();
            }
        }
        /// <summary>
        /// Returns information about a specific application by Id, or null
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public JaltetraApplication GetApplication(Guid applicationId)
        {
            return GetAppEntry(applicationId).Application;
        }
        /// <summary>
        /// Finds an application by ProgId or returns null
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        public JaltetraApplication FindApplication(string progId)
        {
            using (var reader = new ReaderLock())
            {
                AppEntry result;
                if (_byProgId.TryGetValue(progId, out result)) return result.Application;
                if (!_isFullSet)
                {
                    // An unknown ProgId comes back as an empty entry whose Application is null.
                    // Nothing is cached for it, so every repeated miss queries the repository
                    // again.
                    return LoadApp(reader, new AppInfoGetter(GetAppAndVersionsByProgId), progId).Application;
                }
                return null;
            }
        }
        /// <summary>
        /// Looks up information of all versions of a specific application
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public JaltetraVersion[] GetVersions(Guid applicationId)
        {
            return GetAppEntry(applicationId).Versions;
        }
        /// <summary>
        /// Looks up a specific version, returning null if the number is not known
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="number">the version number</param>
        /// <returns>version info or null</returns>
        public JaltetraVersion FindVersion(Guid applicationId, Version number)
        {
            return GetAppEntry(applicationId).Versions.FirstOrDefault(jaltetraVer => jaltetraVer.Version == number);
        }
        /// <summary>
        /// Determines the latest version # for a given application
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <returns>information about the latest version</returns>
        public JaltetraVersion GetLatestVersion(Guid applicationId)
        {
            // An empty version array makes this index throw IndexOutOfRangeException.
            return GetAppEntry(applicationId).Versions[0];
        }
        /// <summary>
        /// Determines the default version # for a given application
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <returns>information about the default version</returns>
        public JaltetraVersion GetDefaultVersion(Guid applicationId)
        {
            var app = GetAppEntry(applicationId);
            var versions = app.Versions;
            var forced = HostingController.ApplicationRepository.GetForcedVersion(app.Application.ProgId);
            JaltetraVersion result = null;
            if (forced.Version != null)
            {
                result = versions.FirstOrDefault(v => v.Version.ToString() == forced.Version);
            }
            else if (!forced.IsLatestPreferred)
            {
                // The repository is asked once per version, newest first, stopping at the first
                // installed one.
                result = versions.FirstOrDefault(v => HostingController.ApplicationRepository.IsVersionInstalled(v.AppId, v.Id));
            }
            // No match, or a preference for latest, falls back to the newest version.
            return result ?? versions[0];
        }
        /// <summary>
        /// Looks up a specific version, returning null if the version is unknown
        /// </summary>
        /// <param name="applicationId">the GUID of the application</param>
        /// <param name="versionId">the GUID of the version</param>
        /// <returns>version info or null</returns>
        public JaltetraVersion GetVersion(Guid applicationId, Guid versionId)
        {
            // Stored ids are compared with the lowercase hyphenated Guid text, so an id stored in
            // another case or format never matches.
            return GetAppEntry(applicationId).Versions.FirstOrDefault(jaltetraVer => jaltetraVer.Id == versionId.ToString());
        }
        private MetadataCache()
        {
            _created = DateTime.Now;
            _byAppId = new Dictionary<Guid, AppEntry>();
            // ProgId keys are matched ignoring case.
            _byProgId = new SortedDictionary<string, AppEntry>(StringComparer.InvariantCultureIgnoreCase);
        }
        private void LoadAll(ReaderLock reader)
        {
            using (reader.Upgrade())
            {
                // clear out everything
                _byAppId.Clear();
                _byProgId.Clear();

                // descend the full tree to populate it again
                var appsAndVersions = HostingController.ApplicationRepository.GetApplicationVersions(null, null);
                var entries = appsAndVersions.Select(result => new AppEntry(result.Application, result.Versions));

                foreach (var entry in entries)
                {
                    // The repository's array is sorted in place, newest first.
                    Array.Sort(entry.Versions, ByVersionNumberDescending);
                    if (!string.IsNullOrEmpty(entry.Application.ProgId))
                    {
                        _byProgId[entry.Application.ProgId] = entry;
                    }
                    // A malformed AppId makes the Guid constructor throw. The flag below then
                    // stays false and lookups keep loading on demand.
                    _byAppId[new Guid(entry.Application.AppId)] = entry;
                }
                _isFullSet = true;
            }
        }
        private delegate JaltetraAppVersions AppInfoGetter(string key);

        private AppEntry LoadApp(ReaderLock reader, AppInfoGetter getter, string key)
        {
            using (reader.Upgrade())
            {
                var appAndVersions = getter(key);
                if (appAndVersions == null)
                {
                    // A not-found result is not cached. Callers detect it by the null Application.
                    return new AppEntry(null, null);
                }

                var entry = new AppEntry(appAndVersions.Application, appAndVersions.Versions);

                Array.Sort(entry.Versions, ByVersionNumberDescending);
                if (!string.IsNullOrEmpty(entry.Application.ProgId))
                {
                    _byProgId[entry.Application.ProgId] = entry;
                }
                _byAppId[new Guid(entry.Application.AppId)] = entry;
                return entry;
            }
        }
        private AppEntry GetAppEntry(Guid applicationId)
        {
            using (var reader = new ReaderLock())
            {
                // fast path: pull from the cache if it's there
                AppEntry result;
                if (_byAppId.TryGetValue(applicationId, out result))
                {
                    return result;
                }
                if (!_isFullSet)
                {
                    // slow path: acquire lock and load the app
                    result = LoadApp(reader, new AppInfoGetter(GetAppAndVersionsByAppId), applicationId.ToString());
                    if (result.Application != null)
                    {
                        return result;
                    }
                }
                throw new ArgumentException("Application not found", "applicationId");
            }
        }
        private JaltetraAppVersions GetAppAndVersionsByAppId(string appId)
        {
            return GetAppAndVersions(new ApplicationToken {Token = appId, Type = ApplicationTokenType.AppId});
        }
        private JaltetraAppVersions GetAppAndVersionsByProgId(string progId)
        {
            return GetAppAndVersions(new ApplicationToken {Token = progId, Type = ApplicationTokenType.ProgId});
        }
        private JaltetraAppVersions GetAppAndVersions(ApplicationToken app)
        {
            var results = HostingController.ApplicationRepository.GetApplicationVersions(app, null);
            // Zero matches and several matches are both treated as not found.
            if (results != null && results.Length == 1)
            {
                return results[0];
            }
            return null;
        }
        private static int ByVersionNumberDescending(JaltetraVersion x, JaltetraVersion y)
        {
            // Swapping the arguments reverses the order, so the highest version sorts first.
            return y.CompareTo(x);
        }

        private struct AppEntry
        {
            public readonly JaltetraApplication Application;
            public readonly JaltetraVersion[] Versions;

            public AppEntry(JaltetraApplication application, JaltetraVersion[] versions)
            {
                Application = application;
                Versions = versions;
            }
        }

        /// <summary>
        /// This takes a reader lock with no timeout and releases it on dispose. ReaderWriterLock is
        /// reentrant per thread, so nested ReaderLocks on one thread do not block each other.
        /// </summary>
        private class ReaderLock : IDisposable
        {
            public ReaderLock()
            {
                _lock.AcquireReaderLock(-1);
            }
            public IDisposable Upgrade()
            {
                return new UpgradedLock();
            }
            public void Dispose()
            {
                _lock.ReleaseReaderLock();
            }
            private class UpgradedLock : IDisposable
            {
                public UpgradedLock()
                {
                    // An upgrade may let other writers run first, so state read before Upgrade can
                    // change before the writer lock is held.
                    _cookie = _lock.UpgradeToWriterLock(-1);
                }
                public void Dispose()
                {
                    _lock.DowngradeFromWriterLock(ref _cookie);
                }

                private LockCookie _cookie;
            }
        }
        private readonly Dictionary<Guid, AppEntry> _byAppId;
        private readonly SortedDictionary<string, AppEntry> _byProgId;
        private readonly DateTime _created;
        private bool _isFullSet;

        private static MetadataCache _current;
        private static readonly ReaderWriterLock _lock = new ReaderWriterLock();
    }
}
