using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using PrideMex.Hosting;
using PrideMex.Util.Deployment;

namespace PrideMex.Util
{
    /// <summary>
    /// Per-domain data the host's API keeps for the applications of a domain, found under
    /// API_DATA_SLOT_KEY.
    /// </summary>
    [Serializable]
    public sealed class APIAppInfoData
    {
        public const string API_DATA_SLOT_KEY = "{3C1B7D8E-2A4F-4E6B-9C0D-5F8E7A6B4C21}";
    }

    /// <summary>Hands the terminal's serial number to an application's domain.</summary>
    public sealed class ApiSerialNumberMarshaller
    {
        public const string SerialNumberKey = "{7A2E4C19-6B3D-4F58-8E1A-0C9D2B5F3E74}";

        private readonly int _serialNumber;

        public ApiSerialNumberMarshaller(int serialNumber)
        {
            _serialNumber = serialNumber;
        }

        public void MarshalToDomain(AppDomain domain)
        {
            domain.SetData(SerialNumberKey, _serialNumber);
        }
    }

    /// <summary>The code-access security model the runtime uses.</summary>
    public static class CasUtil
    {
        /// <summary>
        /// The legacy model gives the default domain a policy of its own, so the domain is not
        /// homogeneous.
        /// </summary>
        public static bool UseLegacyCasModel
        {
            get { return !AppDomain.CurrentDomain.IsHomogenous; }
        }
    }

    /// <summary>Logs the security state of the domain it is created in.</summary>
    public sealed class CasUtilReport : MarshalByRefObject
    {
        public void ReportCurrentAppDomainSecurityInfo()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            Logger.WriteLine(ILoggingLevel.Info, "AppDomain {0}: fully trusted={1}, homogeneous={2}",
                domain.FriendlyName, domain.IsFullyTrusted, domain.IsHomogenous);
        }
    }

    /// <summary>Locale names of the terminal's languages.</summary>
    public static class JaltetraLocales
    {
        public static string GetLocaleName(JaltetraLanguage language)
        {
            switch (language)
            {
                case JaltetraLanguage.BLPLANG_JAPANESE: return "ja-JP";
                case JaltetraLanguage.BLPLANG_FRENCH: return "fr-FR";
                case JaltetraLanguage.BLPLANG_GERMAN: return "de-DE";
                case JaltetraLanguage.BLPLANG_SPANISH: return "es-ES";
                case JaltetraLanguage.BLPLANG_PORTUGUESE: return "pt-BR";
                case JaltetraLanguage.BLPLANG_ITALIAN: return "it-IT";
                case JaltetraLanguage.BLPLANG_TRADCHINESE: return "zh-TW";
                case JaltetraLanguage.BLPLANG_KOREAN: return "ko-KR";
                case JaltetraLanguage.BLPLANG_SIMPCHINESE: return "zh-CN";
                case JaltetraLanguage.BLPLANG_RUSSIAN: return "ru-RU";
                default: return "en-US";
            }
        }
    }

    /// <summary>Launch and close figures of applications, written to the log as statistics.</summary>
    public static class MetricsUtil
    {
        public static void ReportAppStart(string progId, string applicationCookie)
        {
            Logger.WriteStats(string.Format("APPSTART|{0}|{1}", progId, applicationCookie));
        }

        public static void ReportAppClose(string progId, string applicationCookie)
        {
            Logger.WriteStats(string.Format("APPCLOSE|{0}|{1}", progId, applicationCookie));
        }
    }

    /// <summary>How long an application took to launch, written to the log as statistics.</summary>
    public static class AppLaunchProfiler
    {
        public static void Report(string progId, IntPtr hWnd, int launchTimeMs)
        {
            Logger.WriteStats(string.Format("LAUNCH|{0}|{1}|{2}", progId, hWnd, launchTimeMs));
        }
    }

    /// <summary>A lock per name: callers holding the same name run one at a time.</summary>
    public static class NameLock
    {
        private static readonly Dictionary<string, object> _locks = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static IDisposable Aquire(string name)
        {
            object nameLock;
            lock (_locks)
            {
                if (!_locks.TryGetValue(name, out nameLock))
                {
                    _locks[name] = nameLock = new object();
                }
            }
            Monitor.Enter(nameLock);
            return new Holder(nameLock);
        }

        private sealed class Holder : IDisposable
        {
            private object _nameLock;

            public Holder(object nameLock)
            {
                _nameLock = nameLock;
            }

            public void Dispose()
            {
                object nameLock = Interlocked.Exchange(ref _nameLock, null);
                if (nameLock != null)
                {
                    Monitor.Exit(nameLock);
                }
            }
        }
    }

    public static class FileUtil
    {
        public static byte[] ComputeSHA1Hash(byte[] contents)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(contents);
            }
        }
    }

    /// <summary>
    /// The web services reach the network through the terminal's local proxies, whose addresses
    /// the host puts into each application domain.
    /// </summary>
    public static class WebServiceUrl
    {
        internal const string HttpProxyKey = "{49D564C4-034C-4f01-B9AF-B62C84B6010B}";
        internal const string HfnProxyKey = "{8A5A1626-8743-4414-BDE6-6C47C42DB436}";

        public static string Root
        {
            get { return Convert.ToString(AppDomain.CurrentDomain.GetData(HttpProxyKey)); }
        }

        public static string Proxy
        {
            get { return Convert.ToString(AppDomain.CurrentDomain.GetData(HfnProxyKey)); }
        }

        public static string GetUrl(string path)
        {
            return Root + path;
        }
    }

    /// <summary>
    /// Writes the assembly bindings of a version as the runtime's configuration section, so a
    /// domain configured by the application finds the version's assemblies.
    /// </summary>
    public static class AssemblyBindingHelper
    {
        public static string GenerateAssemblyBindingConfiguration(ApplicationDescription description, bool includeCodeBases, bool includeRedirects, IApplicationRepository repository)
        {
            var xml = new StringBuilder("<assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\">");
            foreach (JaltetraFile file in description.VersionManifest.Files)
            {
                if (string.IsNullOrEmpty(file.FullAssemblyName))
                {
                    continue;
                }
                var name = new System.Reflection.AssemblyName(file.FullAssemblyName);
                xml.AppendFormat("<dependentAssembly><assemblyIdentity name=\"{0}\" culture=\"neutral\" />", name.Name);
                if (includeRedirects && name.Version != null)
                {
                    xml.AppendFormat("<bindingRedirect oldVersion=\"0.0.0.0-{0}\" newVersion=\"{0}\" />", name.Version);
                }
                if (includeCodeBases)
                {
                    xml.AppendFormat("<codeBase version=\"{0}\" href=\"{1}\" />", name.Version,
                        new Uri(repository.DemandFilePath(description, file, false)).AbsoluteUri);
                }
                xml.Append("</dependentAssembly>");
            }
            return xml.Append("</assemblyBinding>").ToString();
        }
    }
}
