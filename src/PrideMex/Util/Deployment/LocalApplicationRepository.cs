using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace PrideMex.Util.Deployment
{
    /// <summary>
    /// The applications installed in a folder: one folder per ProgId, in it one folder per version
    /// holding the version's files and its metadata file, application.xml. The version forced for
    /// an application is kept in its folder (forced.txt), and so is what is recorded of its use
    /// (usage.log). Nothing is downloaded: every file is already in place.
    /// </summary>
    public sealed class LocalApplicationRepository : MarshalByRefObjectNoLifetime, IApplicationRepository
    {
        public const string MetadataFileName = "application.xml";
        private const string ForcedVersionFileName = "forced.txt";
        private const string UsageFileName = "usage.log";

        /// <summary>The metadata file of a version, as it is written.</summary>
        [XmlRoot("Application")]
        public sealed class Metadata
        {
            public string AppId;
            public string ProgId;
            public string Name;
            public ApplicationType AppType;
            public string VersionId;
            public string Version;
            public ReleaseType ReleaseType;
            public string MainAssembly;
            public string MainClass;
            public int EntryToken;
            public int WpfEntryToken;
            public byte TrustLevel;
            public bool FullTrust = true;
            public bool UsesConfigFile;
            public bool CustomStudySupportsPipeClient;
            [XmlArrayItem("File")]
            public ManifestFile[] Files = new ManifestFile[0];
        }

        /// <summary>
        /// A file of the version, as the metadata lists it: its path in the version's folder, and
        /// the SHA-1 of its content (base64) when it was installed, if the metadata records one.
        /// </summary>
        public sealed class ManifestFile
        {
            [XmlAttribute("hash")]
            public string Hash;
            [XmlText]
            public string Path;
        }

        private sealed class Entry
        {
            public Metadata Metadata;
            public string Directory;
            public bool IsDevApp;
            public JaltetraVersionNumber Number;
        }

        private const string DevAppPolicyFileName = "devapps.policy";

        private readonly object _lock = new object();
        private readonly string _root;
        private readonly string _devAppsFolder;
        private List<Entry> _entries = new List<Entry>();
        private List<Entry> _devEntries = new List<Entry>();

        public event EventHandler MetadataRefreshed;

        /// <param name="installFolder">the folder the applications are installed in</param>
        /// <param name="devAppsFolder">the folder of the development applications, or null</param>
        public LocalApplicationRepository(string installFolder, string devAppsFolder)
        {
            _root = Path.GetFullPath(installFolder);
            _devAppsFolder = devAppsFolder == null ? null : Path.GetFullPath(devAppsFolder);
            Directory.CreateDirectory(_root);
            _entries = LoadEntries(_root, false);
        }

        public string InstallFolder
        {
            get { return _root; }
        }

        #region Lookups

        public ApplicationDescription GetApplicationDescription(string progId, string allowedVersions)
        {
            Entry[] candidates = VersionsOf(progId).Where(e => IsAllowed(e.Number, allowedVersions)).ToArray();
            if (candidates.Length == 0)
            {
                return null;
            }
            string forced = GetForcedVersion(progId).Version;
            Entry chosen = candidates.FirstOrDefault(e => e.Number.ToString() == forced) ?? candidates[0];
            return Describe(chosen);
        }

        public ApplicationDescription GetMatchingAppDescription(string assemblyName, Version version)
        {
            Entry match = Snapshot().FirstOrDefault(e =>
                string.Equals(Path.GetFileNameWithoutExtension(e.Metadata.MainAssembly), assemblyName, StringComparison.OrdinalIgnoreCase)
                && (version == null || (Version)e.Number == version || MainAssemblyVersion(e) == version));
            return match == null ? null : Describe(match);
        }

        public JaltetraAppVersions[] GetApplicationVersions(ApplicationToken application, string version)
        {
            return Snapshot()
                .Where(e => application == null
                            || (application.Type == ApplicationTokenType.ProgId
                                ? string.Equals(e.Metadata.ProgId, application.Token, StringComparison.OrdinalIgnoreCase)
                                : string.Equals(e.Metadata.AppId, application.Token, StringComparison.OrdinalIgnoreCase)))
                .Where(e => version == null || e.Number.ToString() == JaltetraVersionNumber.Parse(version).ToString())
                .GroupBy(e => e.Metadata.AppId, StringComparer.OrdinalIgnoreCase)
                .Select(g => new JaltetraAppVersions
                {
                    Application = new JaltetraApplication
                    {
                        AppId = g.First().Metadata.AppId,
                        ProgId = g.First().Metadata.ProgId,
                        Name = g.First().Metadata.Name,
                        AppType = g.First().Metadata.AppType
                    },
                    Versions = g.Select(ToVersion).ToArray()
                })
                .ToArray();
        }

        public bool IsVersionInstalled(string applicationId, string versionId)
        {
            return Snapshot().Any(e => string.Equals(e.Metadata.AppId, applicationId, StringComparison.OrdinalIgnoreCase)
                                       && string.Equals(e.Metadata.VersionId, versionId, StringComparison.OrdinalIgnoreCase));
        }

        public string GetMetadataFile(string progId, string version)
        {
            return Path.Combine(Find(progId, version).Directory, MetadataFileName);
        }

        public string DemandFilePath(ApplicationDescription description, JaltetraFile file, bool keepAlive)
        {
            string path = Path.Combine(description.LocalDirectory, file.AppRelativePath.Replace('\\', Path.DirectorySeparatorChar));
            return File.Exists(path) ? path : null;
        }

        #endregion

        #region Forced version

        public ForcedVersion GetForcedVersion(string progId)
        {
            string file = Path.Combine(AppFolder(progId), ForcedVersionFileName);
            string forced = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            return new ForcedVersion
            {
                Version = forced.Length == 0 ? null : forced,
                IsLatestPreferred = true
            };
        }

        /// <summary>
        /// Forces an installed version of the application; an empty version lifts the force.
        /// </summary>
        public void ForceCurrentVersion(string progId, string version)
        {
            string file = Path.Combine(AppFolder(progId), ForcedVersionFileName);
            if (string.IsNullOrEmpty(version))
            {
                File.Delete(file);
                return;
            }
            File.WriteAllText(file, Find(progId, version).Number.ToString());
        }

        #endregion

        #region Use of applications

        public void ReportHit(string applicationId, uint launchTime, string progId, string version, string launchMethod, bool isDevApp)
        {
            RecordUse(progId, "hit {0} launch={1}ms method={2}{3}", version, launchTime, launchMethod, isDevApp ? " dev" : "");
        }

        public void SetLastAccessDate(string applicationId, string versionId, DateTime lastAccess)
        {
            Entry entry = Snapshot().FirstOrDefault(e => string.Equals(e.Metadata.VersionId, versionId, StringComparison.OrdinalIgnoreCase));
            if (entry != null)
            {
                RecordUse(entry.Metadata.ProgId, "access {0} at {1:o}", entry.Number, lastAccess);
            }
        }

        public void ReportHitAndSetLastAccessDate(string progId, string version, uint launchTime, string launchMethod, bool isDevApp, DateTime now)
        {
            Entry entry = Find(progId, version);
            ReportHit(entry.Metadata.AppId, launchTime, progId, version, launchMethod, isDevApp);
            SetLastAccessDate(entry.Metadata.AppId, entry.Metadata.VersionId, now);
        }

        /// <summary>Nothing is ever being installed here, so there is nothing to cancel.</summary>
        public void CancelApplicationInstall2(string applicationId)
        {
            Logger.WriteLine(ILoggingLevel.Info, "No installation of {0} is in progress", applicationId);
        }

        #endregion

        #region Metadata

        /// <summary>Reads the metadata of the version again from its folder.</summary>
        public void UpdateInfo(JaltetraApplication application, JaltetraVersion version)
        {
            lock (_lock)
            {
                Entry entry = _entries.First(e => string.Equals(e.Metadata.VersionId, version.Id, StringComparison.OrdinalIgnoreCase));
                Entry updated = LoadEntry(entry.Directory, entry.IsDevApp);
                _entries[_entries.IndexOf(entry)] = updated;
            }
        }

        public void RefreshMetadata()
        {
            lock (_lock)
            {
                _entries = LoadEntries(_root, false).Concat(_devEntries).ToList();
            }
            EventHandler refreshed = MetadataRefreshed;
            if (refreshed != null)
            {
                refreshed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs a command of the repository's gateway: the requests of the repository protocol
        /// that take no values, by name (RefreshMetadata, LoadDevApps). A command that is not
        /// synchronous runs on a thread of the pool.
        /// </summary>
        public void GatewayCommand(string command, bool synchronous)
        {
            Action run;
            switch (command)
            {
                case "RefreshMetadata": run = RefreshMetadata; break;
                case "LoadDevApps": run = LoadDevApps; break;
                default: throw new ArgumentException("Unknown gateway command " + command);
            }
            if (synchronous)
            {
                run();
            }
            else
            {
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        run();
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                });
            }
        }

        public void ExportVersion(string progId, string version, string path)
        {
            Entry entry = Find(progId, version);
            foreach (string file in Directory.GetFiles(entry.Directory, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(path, file.Substring(entry.Directory.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        #endregion

        #region Development applications

        /// <summary>
        /// Loads the applications of the development folder in place of those loaded before; their
        /// versions launch like installed ones, marked as development applications.
        /// </summary>
        public void LoadDevApps()
        {
            if (_devAppsFolder == null)
            {
                throw new InvalidOperationException("No folder of development applications is set (/devapps:<folder>)");
            }
            List<Entry> devEntries = LoadEntries(_devAppsFolder, true);
            lock (_lock)
            {
                _entries = _entries.Except(_devEntries).Concat(devEntries).ToList();
                _devEntries = devEntries;
            }
            Logger.WriteLine(ILoggingLevel.Info, "Loaded {0} development application versions from {1}", devEntries.Count, _devAppsFolder);
        }

        /// <summary>
        /// Grants the development assembly the trust level. The grant is kept in the development
        /// folder and given to the version whose main assembly it is; Mono enforces no code-access
        /// security, so the level is recorded, not applied.
        /// </summary>
        public void SetDevAppCasPolicy(string asmPath, byte trustLevel)
        {
            Dictionary<string, byte> policy = ReadDevAppPolicy();
            policy[Path.GetFullPath(asmPath)] = trustLevel;
            File.WriteAllLines(DevAppPolicyFile(), policy.Select(p => p.Key + "=" + p.Value));
        }

        public void RemoveDevAppCasPolicy()
        {
            File.Delete(DevAppPolicyFile());
        }

        private string DevAppPolicyFile()
        {
            if (_devAppsFolder == null)
            {
                throw new InvalidOperationException("No folder of development applications is set (/devapps:<folder>)");
            }
            return Path.Combine(_devAppsFolder, DevAppPolicyFileName);
        }

        private Dictionary<string, byte> ReadDevAppPolicy()
        {
            var policy = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
            string file = _devAppsFolder == null ? null : Path.Combine(_devAppsFolder, DevAppPolicyFileName);
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int separator = line.LastIndexOf('=');
                    policy[line.Substring(0, separator)] = byte.Parse(line.Substring(separator + 1));
                }
            }
            return policy;
        }

        /// <summary>Whether the user is logged in to the terminal, as the terminal reports it.</summary>
        public bool GetUserLoginStatus()
        {
            var environment = PrideMex.Hosting.WintrvHelperSvcWrapper.GetEnvironmentInfo();
            return environment != null && environment.isLoggedIn == true;
        }

        #endregion

        #region Private

        private List<Entry> Snapshot()
        {
            lock (_lock)
            {
                return _entries.ToList();
            }
        }

        /// <summary>The versions of the application, newest first.</summary>
        private IEnumerable<Entry> VersionsOf(string progId)
        {
            return Snapshot()
                .Where(e => string.Equals(e.Metadata.ProgId, progId, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(e => e.Number);
        }

        /// <summary>The folder of the application, which holds its version folders.</summary>
        private string AppFolder(string progId)
        {
            Entry newest = VersionsOf(progId).FirstOrDefault();
            return newest == null ? Path.Combine(_root, progId) : Path.GetDirectoryName(newest.Directory);
        }

        private Entry Find(string progId, string version)
        {
            string number = JaltetraVersionNumber.Parse(version).ToString();
            Entry entry = VersionsOf(progId).FirstOrDefault(e => e.Number.ToString() == number);
            if (entry == null)
            {
                throw new ArgumentException(string.Format("Version {0} of {1} is not installed", version, progId));
            }
            return entry;
        }

        /// <summary>
        /// Whether the version is among the allowed versions; none given, obtain-from-server or
        /// latest-installed allows every version.
        /// </summary>
        private static bool IsAllowed(JaltetraVersionNumber number, string allowedVersions)
        {
            if (string.IsNullOrWhiteSpace(allowedVersions) || allowedVersions.Trim() == AllowedVersionStrings.ObtainFromServer
                || allowedVersions.Trim() == AllowedVersionStrings.LatestInstalled)
            {
                return true;
            }
            return allowedVersions.Split(',')
                .Select(entry => entry.Split(';')[0].Trim())
                .Where(v => v.Length > 0)
                .Any(v => JaltetraVersionNumber.Parse(v).Equals(number));
        }

        private void RecordUse(string progId, string format, params object[] args)
        {
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(AppFolder(progId), UsageFileName),
                    DateTime.Now.ToString("o") + " " + string.Format(format, args) + Environment.NewLine);
            }
        }

        private static List<Entry> LoadEntries(string root, bool isDevApp)
        {
            var entries = new List<Entry>();
            foreach (string metadataFile in Directory.GetFiles(root, MetadataFileName, SearchOption.AllDirectories))
            {
                try
                {
                    entries.Add(LoadEntry(Path.GetDirectoryName(metadataFile), isDevApp));
                }
                catch (Exception e)
                {
                    Logger.WriteLine(ILoggingLevel.Error, "Bad application metadata {0}: {1}", metadataFile, e.Message);
                }
            }
            return entries;
        }

        private static Entry LoadEntry(string directory, bool isDevApp)
        {
            using (var stream = File.OpenRead(Path.Combine(directory, MetadataFileName)))
            {
                var metadata = (Metadata)new XmlSerializer(typeof(Metadata)).Deserialize(stream);
                return new Entry
                {
                    Metadata = metadata,
                    Directory = directory,
                    IsDevApp = isDevApp,
                    Number = JaltetraVersionNumber.Parse(metadata.Version)
                };
            }
        }

        private static JaltetraVersion ToVersion(Entry e)
        {
            return new JaltetraVersion
            {
                Id = e.Metadata.VersionId,
                AppId = e.Metadata.AppId,
                Version = e.Number,
                ReleaseType = e.Metadata.ReleaseType,
                MainAssembly = e.Metadata.MainAssembly,
                MainClass = e.Metadata.MainClass,
                TrustLevel = e.Metadata.TrustLevel,
                FullTrustFlag = e.Metadata.FullTrust,
                FormsEntryToken = e.Metadata.EntryToken,
                WpfEntryToken = e.Metadata.WpfEntryToken
            };
        }

        private static Version MainAssemblyVersion(Entry e)
        {
            string path = Path.Combine(e.Directory, e.Metadata.MainAssembly);
            return File.Exists(path) ? AssemblyName.GetAssemblyName(path).Version : null;
        }

        /// <summary>
        /// A new description of the version for one launch; the files of its manifest carry the
        /// assembly name and hash read from the folder.
        /// </summary>
        private ApplicationDescription Describe(Entry e)
        {
            Metadata m = e.Metadata;
            byte devTrustLevel = 0;
            bool granted = e.IsDevApp && ReadDevAppPolicy().TryGetValue(Path.Combine(e.Directory, m.MainAssembly), out devTrustLevel);
            return new ApplicationDescription
            {
                ApplicationId = m.AppId,
                VersionId = m.VersionId,
                ProgId = m.ProgId,
                Name = m.Name,
                AppType = m.AppType,
                Version = e.Number,
                ReleaseType = m.ReleaseType,
                LocalDirectory = e.Directory,
                MainAssembly = m.MainAssembly,
                MainClass = m.MainClass,
                EntryToken = m.EntryToken,
                WpfEntryToken = m.WpfEntryToken,
                TrustLevel = granted ? devTrustLevel : m.TrustLevel,
                IsFullTrust = m.FullTrust,
                IsDevApp = e.IsDevApp,
                UsesConfigFile = m.UsesConfigFile,
                CustomStudySupportsPipeClient = m.CustomStudySupportsPipeClient,
                VersionManifest = new VersionManifest(m.Files.Select(f => DescribeFile(e.Directory, f.Path, f.Hash)).ToArray())
            };
        }

        /// <summary>The file's hash is the one the metadata records, else none.</summary>
        private static JaltetraFile DescribeFile(string directory, string appRelativePath, string recordedHash)
        {
            string path = Path.Combine(directory, appRelativePath.Replace('\\', Path.DirectorySeparatorChar));
            string assemblyName = null;
            if (appRelativePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || appRelativePath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    assemblyName = AssemblyName.GetAssemblyName(path).FullName;
                }
                catch (BadImageFormatException)
                {
                    // A native file holds no assembly.
                }
            }
            return new JaltetraFile
            {
                AppRelativePath = appRelativePath,
                FullAssemblyName = assemblyName,
                Hash = recordedHash != null ? Convert.FromBase64String(recordedHash) : null
            };
        }

        #endregion
    }
}
