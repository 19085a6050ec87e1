/*
 * Hosts an application through the shared SandboxClient.Instance. Construction finds the policy
 * file, looks up that file's hash in the version manifest, then initializes the client with both
 * and registers this host with it. Every later call is forwarded to that one shared instance with
 * this host as the first argument. Closed is assigned in SetAppInitArgs and fired through
 * RaiseClosed, and Dispose hands the host back to the client.
 */
using System;
using System.IO;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using System.Security.Permissions;
using System.Security;

namespace PrideMex.Hosting.Sandbox
{
    [SecuritySafeCritical]
    [PermissionSetAttribute(SecurityAction.Assert, Name = "FullTrust")]
    public class SandboxHost : IApplicationHost, IDisposable
    {
        private readonly CreateAppArgs _appArgs;
        private readonly ApplicationDescription _description;
        private readonly IApplicationRepository _repository;
        /// <summary>
        /// Formatted with the "B" specifier, meaning the 32 hex digits are hyphen-grouped and
        /// wrapped in braces.
        /// </summary>
        private readonly string _applicationCookie;
        public const string SandboxPolicyFileName = "manifest.pol";

        internal bool DisposePending { get; set; }

        public SandboxHost(CreateAppArgs appArgs, ApplicationDescription description, Guid applicationCookie)
        {
            _appArgs = appArgs;
            _description = description;
            _applicationCookie = applicationCookie.ToString("B");

            // Tries the bare file name first, which resolves against the current working
            // directory, and only then the application's local directory. If neither exists,
            // construction throws before the client is touched.
            string fileName = SandboxPolicyFileName;
            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(description.LocalDirectory, fileName);
                if (!File.Exists(fileName))
                {
                    throw new InvalidOperationException(string.Format("Unable to find the policy file ({0}) specified.",
                                                                      fileName));
                }
            }
            // The hash stays null when no manifest entry's AppRelativePath equals the bare name
            // exactly, since string == is an ordinal, case-sensitive comparison. Only the first
            // match is used.
            byte[] hash = null;
            foreach (var file in description.VersionManifest.Files)
            {
                if (file.AppRelativePath == SandboxPolicyFileName)
                {
                    hash = file.Hash;
                    break;
                }
            }
            // Initialize runs before Create on the same shared client and receives whichever path
            // was found above.
            SandboxClient.Instance.Initialize(fileName, hash);
            SandboxClient.Instance.Create(this, appArgs, description);
        }

        /// <summary>
        /// Does nothing until Closed has been assigned, which SetAppInitArgs does.
        /// </summary>
        public void RaiseClosed(EventArgs e) { if (Closed != null) Closed.FireEvent(this, e); }

        #region IApplicationHost Members

        public CrossAppDomainEventProxy Closed { get; set; }

        #endregion

        public string ApplicationCookie { get { return _applicationCookie; } }

        public void SetAppInitArgs(object[,] additionalArgs, object svcProviderIn,
            ProcessSCMessageWrapper processSCMessageWrapper, CrossAppDomainEventProxy closed)
        {
            // The proxy is stored before forwarding, so RaiseClosed can fire it from this point
            // on.
            Closed = closed;
            SandboxClient.Instance.SetAppInitArgs(this, additionalArgs, svcProviderIn, processSCMessageWrapper);
        }

        public void CreateApplication(ApplicationDescription appDescription, bool streaming, int timeout, DateTime userTime)
        {
            SandboxClient.Instance.CreateApplication(this, appDescription, streaming, timeout, userTime);
        }

        public void DisplayError(ApplicationDescription appDescription, Exception error)
        {
            SandboxClient.Instance.DisplayError(this, appDescription, error);
        }

        public CreatePropertyInfo CreatePropertiesWindow(IntPtr parentHandle)
        {
            return SandboxClient.Instance.CreatePropertiesWindow(this, parentHandle);
        }

        public void CreateAppCommunicationComponent(CreateAppArgs appArgs)
        {
            SandboxClient.Instance.CreateAppCommunicationComponent(this, appArgs);
        }

        /// <summary>
        /// Only notifies the shared client; DisposePending is left unchanged.
        /// </summary>
        public void Dispose()
        {
            SandboxClient.Instance.Dispose(this);
        }
    }
}
