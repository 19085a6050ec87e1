using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Talrotro.Messaging;
using PrideMex.Hosting.Schemas;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using GenericResult = PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult;

namespace PrideMex.Hosting.Service.Messaging
{
    /// <summary>
    /// A sandbox target's repository: the host's, reached through the repository service
    /// (ApplicationRepository.xsd) on the target's connection to the host. The files of a version
    /// are on this machine, so their paths are the repository's own.
    /// </summary>
    internal sealed class AppRepositoryProxy : MarshalByRefObjectNoLifetime, IApplicationRepository
    {
        private readonly IServiceEndPoint _service;

        public AppRepositoryProxy(IServiceEndPoint service)
        {
            _service = service;
        }

        /// <summary>Never raised: the host does not tell a target of its refreshes.</summary>
        public event EventHandler MetadataRefreshed { add { } remove { } }

        private Schemas.Response Invoke(Action<Schemas.Request> fill)
        {
            var request = new AppRepRequestWrapper();
            fill(request.Request);
            Schemas.Response response = ((AppRepResponseWrapper)_service.InvokeRequest(request)).Response;
            var result = response.Selection as GenericResult;
            if (result != null && result.resultCode != 0)
            {
                throw new ApplicationException(result.error);
            }
            return response;
        }

        private static T Deserialize<T>(byte[] data) where T : class
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            using (var stream = new MemoryStream(data))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>The version the repository launches among the allowed ones: its main assembly's description.</summary>
        public ApplicationDescription GetApplicationDescription(string progId, string allowedVersions)
        {
            JaltetraVersion version = GetApplicationVersions(new ApplicationToken { Token = progId, Type = ApplicationTokenType.ProgId }, allowedVersions)
                .SelectMany(a => a.Versions).FirstOrDefault();
            return version == null ? null : GetMatchingAppDescription(Path.GetFileNameWithoutExtension(version.MainAssembly), version.Version);
        }

        public ApplicationDescription GetMatchingAppDescription(string assemblyName, Version version)
        {
            return Deserialize<ApplicationDescription>(Invoke(r => r.GetMatchingAppDescription = new GetMatchingAppDescriptionRequest
            {
                assemblyName = assemblyName,
                version = version == null ? "" : version.ToString()
            }).GetMatchingAppDescription);
        }

        public JaltetraAppVersions[] GetApplicationVersions(ApplicationToken application, string version)
        {
            var parameters = new GetApplicationVersionsParams
            {
                Application = new TokenValueAndType { tokenValue = application == null ? "" : application.Token, tokenType = application == null ? "" : application.Type.ToString() },
                Version = new TokenValueAndType { tokenValue = version ?? "", tokenType = "" }
            };
            return Deserialize<JaltetraAppVersions[]>(Invoke(r => r.GetApplicationVersions = new GetApplicationVersionsRequest { @params = parameters }).GetApplicationVersions)
                   ?? new JaltetraAppVersions[0];
        }

        public bool IsVersionInstalled(string applicationId, string versionId)
        {
            return GetApplicationVersions(new ApplicationToken { Token = applicationId, Type = ApplicationTokenType.AppId }, null)
                .SelectMany(a => a.Versions).Any(v => string.Equals(v.Id, versionId, StringComparison.OrdinalIgnoreCase));
        }

        public ForcedVersion GetForcedVersion(string progId)
        {
            throw new NotSupportedException("The repository service does not give the forced version");
        }

        public void ForceCurrentVersion(string progId, string version)
        {
            Invoke(r => r.ForceCurrentVersion = new ForceCurrentVersionRequest { progId = progId, number = version });
        }

        public void UpdateInfo(JaltetraApplication application, JaltetraVersion version)
        {
            throw new NotSupportedException("The repository service does not update metadata");
        }

        public void ExportVersion(string progId, string version, string path)
        {
            throw new NotSupportedException("The repository service does not export versions");
        }

        public string GetMetadataFile(string progId, string version)
        {
            throw new NotSupportedException("The repository service does not give metadata files");
        }

        public string DemandFilePath(ApplicationDescription description, JaltetraFile file, bool keepAlive)
        {
            return Path.Combine(description.LocalDirectory, file.AppRelativePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        public void ReportHit(string applicationId, uint launchTime, string progId, string version, string launchMethod, bool isDevApp)
        {
            Invoke(r => r.SetHitForApplication = new SetHitForApplicationRequest { progId = progId, version = version });
        }

        public void SetLastAccessDate(string applicationId, string versionId, DateTime lastAccess)
        {
            Invoke(r => r.SetLastAccessDate = new SetLastAccessDateRequest { appId = applicationId, versionId = versionId, now = lastAccess.ToOADate() });
        }

        public void ReportHitAndSetLastAccessDate(string progId, string version, uint launchTime, string launchMethod, bool isDevApp, DateTime now)
        {
            Invoke(r => r.ReportHitAndSetLastAccessDate = new ReportHitAndSetLastAccessDateRequest
            {
                progId = progId, version = version, launchTime = launchTime, launchMethod = launchMethod, isDevApp = isDevApp, now = now.ToOADate()
            });
        }

        public void CancelApplicationInstall2(string applicationId)
        {
            Logger.WriteLine(ILoggingLevel.Info, "No installation of {0} is in progress", applicationId);
        }

        /// <summary>Sends a log entry of the target to the host's log.</summary>
        public void WriteLogEntry(ILoggingCategory category, ILoggingLevel level, string message, string source)
        {
            var request = new AppRepRequestWrapper();
            request.Request.WriteLogEntry = new Service.WintrvService.Msg.WriteLogEntryRequest { category = (int)category, logLevel = (int)level, message = message };
            _service.SendOneWayRequest(request);
        }
    }
}
