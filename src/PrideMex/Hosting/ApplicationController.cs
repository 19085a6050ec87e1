using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using PrideMex.Hosting.ValueObjects;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Creates applications in app domains and destroys them. An application is found in the
    /// repository, placed in a domain its sharing policy allows (a new one when none is there),
    /// and started by an application host created in that domain.
    /// </summary>
    internal sealed class ApplicationController
    {
        internal sealed class RunningApplication
        {
            public IApplicationHost Host;
            public HostingDomain Domain;
            public ApplicationThread Thread;
            public ProcessSCMessageWrapper ScMessages;
            public RedirectedHost Redirected;
            public bool Released;
        }

        private readonly IApplicationRepository _repository;
        private readonly HostingDomains _domains = HostingDomains.CreateInstance();
        private readonly Dictionary<string, RunningApplication> _applications = new Dictionary<string, RunningApplication>(StringComparer.OrdinalIgnoreCase);

        public ApplicationController(IApplicationRepository repository)
        {
            _repository = repository;
        }

        /// <summary>Raised with the cookie of an application once it is gone.</summary>
        public event Action<string> ApplicationDestroyed;

        /// <summary>
        /// Creates the application the arguments name. The cookie identifies it from then on (a
        /// new one is made when it is empty); svcProviderOut takes SC messages in to it.
        /// </summary>
        public void CreateApplication(CreateAppArgs appArgs, object svcProviderIn, string cookie,
                                      out object svcProviderOut, object[,] additionalMessages)
        {
            Guid cookieGuid;
            if (!Guid.TryParse(cookie, out cookieGuid))
            {
                cookieGuid = Guid.NewGuid();
            }
            cookie = cookieGuid.ToString("B");
            appArgs.ApplicationId = cookie;

            ApplicationDescription description = _repository.GetApplicationDescription(appArgs.ProgId, appArgs.AllowedVersions);
            if (description == null)
            {
                throw new ApplicationException(string.Format("No installed version of {0} is allowed ({1})", appArgs.ProgId, appArgs.AllowedVersions));
            }
            Prepare(description, appArgs);

            StartupParameters startupParameters;
            if (appArgs.NeedRedirect(description.Version, appArgs.Arguments, out startupParameters)
                && startupParameters.Mode.StartsWith("OOP", StringComparison.OrdinalIgnoreCase))
            {
                Redirect(appArgs, description, startupParameters, cookie, additionalMessages);
                svcProviderOut = null;
                return;
            }
            RunningApplication application = string.IsNullOrEmpty(startupParameters.Sandbox)
                ? CreateHost(appArgs, description, cookieGuid)
                : Register(cookie, new RunningApplication { Host = new Sandbox.SandboxHost(appArgs, description, cookieGuid) });

            var processScMessage = new ProcessSCMessageWrapper();
            application.ScMessages = processScMessage;
            try
            {
                string closedCookie = cookie;
                var closed = new CrossAppDomainEventProxy((sender, e) => ThreadPool.QueueUserWorkItem(_ => DestroyApplication(closedCookie)));
                application.Host.SetAppInitArgs(additionalMessages ?? new object[0, 2], svcProviderIn, processScMessage, closed);
                // A Silverlight host opens the Blur port of its application, which only a Blur
                // application has.
                if (!appArgs.IsSilverlightApp || appArgs.IsBlurApp)
                {
                    application.Host.CreateAppCommunicationComponent(appArgs);
                }
                application.Host.CreateApplication(description, false, -1, appArgs.UserTime);
            }
            catch (Exception)
            {
                DestroyApplication(cookie, application);
                throw;
            }
            svcProviderOut = processScMessage;
        }

        /// <summary>
        /// Launches the application in a host process of its own, started with the version's
        /// startup parameters. It gets the out-of-panel XML, or the SC properties of a launch with
        /// arguments, with the startup options in place of the version's, so it does not redirect
        /// again.
        /// </summary>
        private void Redirect(CreateAppArgs appArgs, ApplicationDescription description, StartupParameters startupParameters, string cookie, object[,] additionalMessages)
        {
            string version = description.Version.ToString();
            var redirected = new RedirectedHost(startupParameters, HostingController.RedirectArguments,
                () => ThreadPool.QueueUserWorkItem(_ => DestroyApplication(cookie)));
            Register(cookie, new RunningApplication { Redirected = redirected });
            try
            {
                if (appArgs.CreateInfo != null)
                {
                    redirected.CreateOutOfPanel(cookie, CreateAppArgs.GetCreateOutOfPanelXmlForRedirect(appArgs.CreateInfo, version, startupParameters),
                        appArgs.UserTime, appArgs.UIThreadID);
                }
                else
                {
                    var messages = new object[additionalMessages == null ? 0 : additionalMessages.GetLength(0), 2];
                    for (int i = 0; i < messages.GetLength(0); i++)
                    {
                        string header = Encoding.ASCII.GetString((byte[])additionalMessages[i, 0]);
                        messages[i, 0] = additionalMessages[i, 0];
                        messages[i, 1] = header.Contains("sc_properties") && header.Contains("xml")
                            ? Encoding.ASCII.GetBytes(CreateAppArgs.GetScPropertiesForRedirect(Encoding.ASCII.GetString((byte[])additionalMessages[i, 1]), version, startupParameters))
                            : additionalMessages[i, 1];
                    }
                    redirected.CreateApplication(cookie, appArgs, messages);
                }
            }
            catch (Exception)
            {
                DestroyApplication(cookie);
                throw;
            }
            Logger.WriteLine(ILoggingLevel.Info, "Redirected {0} {1} as {2} to a host started with {3}", description.ProgId, version, cookie, startupParameters);
        }

        /// <summary>Sets what a launch decides of the version's description: its mode and windows.</summary>
        internal static void Prepare(ApplicationDescription description, CreateAppArgs appArgs)
        {
            description.LaunchMode = appArgs.LaunchMode;
            description.ParentHandleWnd = appArgs.HWndParent;
            description.PopupSplashWnd = (IntPtr)appArgs.SplashWnd;
            description.MainUIThreadID = appArgs.UIThreadID;
            description.IsRunningInPanel = appArgs.HWndParent != IntPtr.Zero;
            description.IsStartedByBig = appArgs.HWndParent != IntPtr.Zero;
            appArgs.IsSilverlightApp = description.AppType == ApplicationType.Silverlight;
        }

        /// <summary>
        /// Creates the application's host in a domain its sharing policy allows (a new one when
        /// none is there), with the application's UI thread, and registers it under its cookie.
        /// </summary>
        internal RunningApplication CreateHost(CreateAppArgs appArgs, ApplicationDescription description, Guid cookieGuid)
        {
            string cookie = cookieGuid.ToString("B");
            var policy = new DomainSharingPolicy(appArgs, description);
            Logger.WriteLine(ILoggingLevel.Info, "Creating {0} {1} ({2}) as {3}", description.ProgId, description.Version, policy.DescriptionText, cookie);

            var application = new RunningApplication();
            using (HostingDomains.IRecord record = _domains.GetRecordFor(policy.Key, description.VersionManifest.Files, policy.EnforceAssembliesCompatablity))
            {
                if (record.Domain == null)
                {
                    var setup = new AppDomainSetup
                    {
                        ApplicationName = policy.DescriptionText,
                        ApplicationBase = AppDomain.CurrentDomain.BaseDirectory
                    };
                    // An Office application's domain takes the URIs the add-in gave in place of
                    // the terminal's environment.
                    bool useInitInfo = appArgs.IsOfficeApp && Office.OfficeController.InitInfo != null;
                    if (useInitInfo)
                    {
                        setup.AppDomainInitializer = Office.OfficeController.ApplyInitInfo;
                        setup.AppDomainInitializerArguments = Office.OfficeController.InitInfo;
                    }
                    record.SetDomain(new HostingDomain(setup, policy.IsPossible, appArgs.IsUIless, !useInitInfo, appArgs.UsesPermanentDomain, description.ProgId));
                }
                application.Domain = record.Domain;
            }
            try
            {
                // A Silverlight application's window belongs to the Silverlight host process.
                if (!appArgs.IsUIless && !appArgs.IsSilverlightApp)
                {
                    application.Thread = (ApplicationThread)application.Domain.CreateInstanceAndUnwrap(typeof(ApplicationThread), new object[] { description.ProgId });
                }
                application.Host = appArgs.IsOfficeUiLessApp
                    ? (IApplicationHost)application.Domain.CreateInstanceAndUnwrap(typeof(Office.OfficeUiLessHost),
                        new object[] { description, _repository, appArgs, cookieGuid })
                    : appArgs.IsSilverlightApp
                    ? (IApplicationHost)application.Domain.CreateInstanceAndUnwrap(typeof(Silverlight.SilverApplicationHost),
                        new object[] { appArgs, description, _repository, cookieGuid })
                    : (IApplicationHost)application.Domain.CreateInstanceAndUnwrap(typeof(ApplicationHost),
                        new object[] { application.Thread, description, _repository, appArgs, cookieGuid });
            }
            catch (Exception)
            {
                DestroyApplication(cookie, application);
                throw;
            }
            return Register(cookie, application);
        }

        private RunningApplication Register(string cookie, RunningApplication application)
        {
            lock (_applications)
            {
                _applications[cookie] = application;
            }
            return application;
        }

        public IApplicationHost FindHost(string cookie)
        {
            lock (_applications)
            {
                RunningApplication application;
                return _applications.TryGetValue(cookie, out application) ? application.Host : null;
            }
        }

        /// <summary>
        /// Hands the terminal's answer to an image request into each domain that runs an
        /// application, and to each sandboxed application; the one that asked for the image calls
        /// the callback it registered.
        /// </summary>
        public void ProcessImageById(uint imageId, uint correlationId, string imagePath, string errorMessage)
        {
            List<ProcessSCMessageWrapper> domains;
            lock (_applications)
            {
                // An application with no domain of this host's (a sandboxed one) gets its own answer.
                domains = _applications.Values.Where(a => a.ScMessages != null).GroupBy(a => (object)a.Domain ?? a).Select(g => g.First().ScMessages).ToList();
            }
            foreach (ProcessSCMessageWrapper domain in domains)
            {
                domain.ProcessImageById(imageId, correlationId, imagePath, errorMessage);
            }
        }

        /// <summary>Destroys every application, as the host stops.</summary>
        public void DestroyAll()
        {
            List<string> cookies;
            lock (_applications)
            {
                cookies = _applications.Keys.ToList();
            }
            cookies.ForEach(cookie => DestroyApplication(cookie));
        }

        /// <summary>
        /// Closes the application, releases its domain (which unloads it when no other
        /// application uses it) and raises ApplicationDestroyed. Unknown cookies are ignored.
        /// </summary>
        public bool DestroyApplication(string cookie)
        {
            RunningApplication application;
            lock (_applications)
            {
                if (!_applications.TryGetValue(cookie, out application))
                {
                    return false;
                }
            }
            DestroyApplication(cookie, application);
            return true;
        }

        private void DestroyApplication(string cookie, RunningApplication application)
        {
            lock (_applications)
            {
                if (application.Released)
                {
                    return;
                }
                application.Released = true;
                _applications.Remove(cookie);
            }
            try
            {
                if (application.Host != null)
                {
                    application.Host.Dispose();
                }
                if (application.Thread != null)
                {
                    application.Thread.Dispose();
                }
                if (application.Redirected != null)
                {
                    application.Redirected.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            if (application.Domain != null)
            {
                _domains.Release(application.Domain, false);
            }
            Logger.WriteLine(ILoggingLevel.Info, "Destroyed application {0}", cookie);
            Action<string> destroyed = ApplicationDestroyed;
            if (destroyed != null)
            {
                destroyed(cookie);
            }
        }
    }
}
