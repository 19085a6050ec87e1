using System;
using System.Collections.Generic;
using System.Linq;
using Talrotro;
using Talrotro.Messaging;
using ObteRex.SmartClient.Constants;
using PrideMex.Hosting.Office.SessionMgr;
using PrideMex.Util;

namespace PrideMex.Hosting.Office
{
    /// <summary>
    /// The Office host's side of the add-in (OfficeHost.xsd): creates the applications the add-in
    /// asks for, UI-less ones in an OfficeUiLessHost, each known by the pipe name the add-in gave
    /// it, which is also its router pipe; routes the add-in's messages to them by that name;
    /// destroys them; and tells the add-in what became of them. The session controller it starts
    /// stops or checks the App Portal applications as the policy manager says.
    /// </summary>
    internal sealed class OfficeController : IServiceEndPointEventListener, IDisposable
    {
        /// <summary>The schema name under which SendMessage carries the add-in's session events (ExcelAddIn).</summary>
        public const string AddInSchema = "ExcelAddIn";

        private sealed class OfficeApp
        {
            public string Cookie;
            public string ProgId;
            public bool IsAppPortal;
            public IServiceEndPoint AddIn;
            public Connection Router;
            public IServiceEndPoint RouterEndPoint;
        }

        private readonly ApplicationController _applications;
        private readonly Dictionary<string, OfficeApp> _apps = new Dictionary<string, OfficeApp>(StringComparer.OrdinalIgnoreCase);
        private OfficeSessionController _session;

        public OfficeController(ApplicationController applications)
        {
            _applications = applications;
            _applications.ApplicationDestroyed += OnApplicationDestroyed;
        }

        /// <summary>
        /// The proxy and local URIs the add-in gave in its InitInfo; the domains created from then
        /// on take them as the applications' proxy and web-service root.
        /// </summary>
        public static string[] InitInfo { get; private set; }

        /// <summary>Runs in a new domain: stores the add-in's URIs where WebServiceUrl reads them.</summary>
        public static void ApplyInitInfo(string[] initInfo)
        {
            AppDomain.CurrentDomain.SetData(WebServiceUrl.HfnProxyKey, new Uri(initInfo[0]));
            AppDomain.CurrentDomain.SetData(WebServiceUrl.HttpProxyKey, new Uri(initInfo[1]));
        }

        /// <summary>
        /// Whether the user is logged in. The host of the Windows terminal asks WMI for the owner
        /// of the interactive session; Mono has no WMI, so the host answers from the terminal's
        /// login status, as the repository reports it.
        /// </summary>
        public static bool IsUserLogIn()
        {
            return HostingController.Repository != null && HostingController.Repository.GetUserLoginStatus();
        }

        /// <summary>Starts the session controller, which starts the policy manager application.</summary>
        public void StartSession()
        {
            _session = new OfficeSessionController(this);
        }

        public void Dispose()
        {
            if (_session != null)
            {
                _session.Dispose();
            }
        }

        #region The add-in's requests

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            TopLevelMessage message = ((OfficeHostRequestWrapper)args.Request).Message;
            try
            {
                switch (message.GetSelectionId())
                {
                    case TopLevelMessage.SelectionId.CreateApplication:
                        Create(sender, message.CreateApplication, false);
                        break;
                    case TopLevelMessage.SelectionId.CreateAppPortalApplication:
                        Create(sender, message.CreateAppPortalApplication, true);
                        break;
                    case TopLevelMessage.SelectionId.CreateBlurApplication:
                        Create(sender, message.CreateBlurApplication, false);
                        break;
                    case TopLevelMessage.SelectionId.SendMessage:
                        Route(message.SendMessage);
                        break;
                    case TopLevelMessage.SelectionId.DestroyApplication:
                        DestroyOfficeApp(message.DestroyApplication.PipeName);
                        break;
                    case TopLevelMessage.SelectionId.InitInfo:
                        InitInfo = new[] { message.InitInfo.proxiUri, message.InitInfo.localUri };
                        Logger.WriteLine(ILoggingLevel.Info, "InitInfo: proxy {0}, local {1}", InitInfo[0], InitInfo[1]);
                        break;
                    default:
                        Logger.WriteLine(ILoggingLevel.Warning, "The Office host takes no {0}", message.GetSelectionId());
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }

        /// <summary>
        /// Creates the application, and reports through its talkback how it started: the add-in
        /// gets AppCreationFailed when it did not.
        /// </summary>
        private void Create(IServiceEndPoint addIn, CreateApplication request, bool isAppPortal)
        {
            var talkback = new OfficeTalkback(OnStartupResult, request.ProgId, request.PipeName, addIn);
            try
            {
                CreateBlurApp(request.ProgId, null, request.AppData, request.PipeName, request.ParentHwnd,
                              (CreateAppArgs.OfficeAppCreationFlags)(request.Flags ?? 0), talkback, isAppPortal, addIn);
                talkback.SCAppStartupInfo((uint)OnInitStatus.OnInitStatusSucceeded, 0, 0, 0, "");
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                talkback.SetErrorDescription(e.Message);
                talkback.SCAppStartupInfo((uint)OnInitStatus.OnInitStatusFailed, 0, 0, 0, "");
            }
        }

        private void OnStartupResult(IServiceEndPoint addIn, string pipeName, bool succeeded, string message)
        {
            if (succeeded)
            {
                Logger.WriteLine(ILoggingLevel.Info, "Office application {0} started", pipeName);
                return;
            }
            var failed = new OfficeHostRequestWrapper();
            failed.Message.AppCreationFailed = new AppCreationFailed { PipeName = pipeName, Reason = message };
            addIn.SendOneWayRequest(failed);
        }

        #endregion

        /// <summary>
        /// Creates an Office application known by the pipe name, which is also its router pipe. One
        /// without a parent window is UI-less.
        /// </summary>
        public void CreateBlurApp(string progId, string versions, string appData, string pipeName, long? parentHwnd, CreateAppArgs.OfficeAppCreationFlags flags)
        {
            CreateBlurApp(progId, versions, appData, pipeName, parentHwnd, flags, null, false, null);
        }

        private void CreateBlurApp(string progId, string versions, string appData, string pipeName, long? parentHwnd,
                                   CreateAppArgs.OfficeAppCreationFlags flags, object talkback, bool isAppPortal, IServiceEndPoint addIn)
        {
            CreateAppArgs appArgs = CreateAppArgs.OfficeApp(progId, versions, appData, (IntPtr)(parentHwnd ?? 0), flags);
            appArgs.InputProperties["RouterPipeName"] = pipeName;
            appArgs.InputProperties["RouterEndPointName"] = "";
            var app = new OfficeApp { Cookie = Guid.NewGuid().ToString("B"), ProgId = progId, IsAppPortal = isAppPortal, AddIn = addIn };
            lock (_apps)
            {
                if (_apps.ContainsKey(pipeName))
                {
                    throw new ArgumentException("An application already has the pipe " + pipeName);
                }
                _apps[pipeName] = app;
            }
            try
            {
                object svcProviderOut;
                _applications.CreateApplication(appArgs, talkback, app.Cookie, out svcProviderOut, null);
            }
            catch (Exception)
            {
                lock (_apps)
                {
                    _apps.Remove(pipeName);
                }
                throw;
            }
        }

        /// <summary>Hands the message to the application it names, on the application's router pipe.</summary>
        private void Route(SendMessage message)
        {
            OfficeApp app;
            lock (_apps)
            {
                if (!_apps.TryGetValue(message.to, out app))
                {
                    throw new ArgumentException("No Office application has the pipe " + message.to);
                }
                if (app.Router == null)
                {
                    app.Router = new Connection(new ConnectionInfo
                    {
                        Type = ConnectionType.NamedPipe,
                        Mode = ConnectionMode.Client,
                        PipeInfo = new NamedPipeConnectionInfo { PipeName = message.to }
                    });
                    app.RouterEndPoint = app.Router.GetPassthroughChannel().CreateServiceEndPoint(new OfficeHostMsgFactory());
                    app.Router.EndConnect(app.Router.BeginConnect(true, null, null));
                }
            }
            var request = new OfficeHostRequestWrapper();
            request.Message.SendMessage = message;
            app.RouterEndPoint.SendOneWayRequest(request);
        }

        public void DestroyOfficeApp(string pipeName)
        {
            OfficeApp app;
            lock (_apps)
            {
                if (!_apps.TryGetValue(pipeName, out app))
                {
                    Logger.WriteLine(ILoggingLevel.Warning, "No Office application has the pipe {0}", pipeName);
                    return;
                }
            }
            _applications.DestroyApplication(app.Cookie);
        }

        /// <summary>Forgets an application once it is gone, whoever destroyed it.</summary>
        private void OnApplicationDestroyed(string cookie)
        {
            lock (_apps)
            {
                foreach (var entry in _apps.Where(a => a.Value.Cookie == cookie).ToList())
                {
                    if (entry.Value.Router != null)
                    {
                        entry.Value.Router.Dispose();
                    }
                    _apps.Remove(entry.Key);
                }
            }
        }

        #region The policy manager's events

        /// <summary>Stops every App Portal application; each add-in is told with AllAppsShutdown.</summary>
        public void StopAppPortalApps()
        {
            List<OfficeApp> portalApps = AppPortalApps();
            foreach (OfficeApp app in portalApps)
            {
                _applications.DestroyApplication(app.Cookie);
            }
            foreach (IServiceEndPoint addIn in portalApps.Select(a => a.AddIn).Where(a => a != null).Distinct())
            {
                TellAddIn(addIn, new ExcelAddIn.TopLevelMessage { AllAppsShutdown = new ExcelAddIn.AllAppsShutdown { Reason = "Stopped by policy" } });
            }
        }

        /// <summary>
        /// Stops the App Portal applications the user may no longer run: all of them when the user
        /// is not logged in, else those no longer installed. Each add-in is told with AppShutdown.
        /// </summary>
        public void VerifyRunningApps()
        {
            bool loggedIn = IsUserLogIn();
            foreach (OfficeApp app in AppPortalApps())
            {
                string reason = !loggedIn ? "The user is not logged in"
                    : HostingController.ApplicationRepository.GetApplicationDescription(app.ProgId, null) == null ? "The application is not installed"
                    : null;
                if (reason == null)
                {
                    continue;
                }
                _applications.DestroyApplication(app.Cookie);
                if (app.AddIn != null)
                {
                    TellAddIn(app.AddIn, new ExcelAddIn.TopLevelMessage { AppShutdown = new ExcelAddIn.AppShutdown { ProgId = app.ProgId, Reason = reason } });
                }
            }
        }

        private List<OfficeApp> AppPortalApps()
        {
            lock (_apps)
            {
                return _apps.Values.Where(a => a.IsAppPortal).ToList();
            }
        }

        private static void TellAddIn(IServiceEndPoint addIn, ExcelAddIn.TopLevelMessage message)
        {
            addIn.SendOneWayRequest(OfficeProxy.Envelope("", AddInSchema, message));
        }

        #endregion
    }
}
