using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;
using PrideMex.Hosting.Office;
using PrideMex.Hosting.Remoting;
using PrideMex.Hosting.Schemas.Wrapper;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Hosting.Silverlight;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Msg = PrideMex.Hosting.Service.ScHostingService.Msg;

namespace PrideMex.Hosting
{
    /// <summary>
    /// The host process: it reads its settings from the command line, connects to the terminal's
    /// helper service, serves the hosting service to the terminal on a named pipe (in the Office
    /// host role, the OfficeHost protocol to the add-in), and runs the UI message loop until it is
    /// shut down or the terminal (the add-in) goes away.
    /// </summary>
    /// <remarks>
    /// Command line: /hostsvc:&lt;pipe&gt; (the hosting service pipe to serve),
    /// /wintrvsvc:&lt;pipe&gt; (the terminal's helper service), /repository:&lt;folder&gt;,
    /// /devapps:&lt;folder&gt;, /log:&lt;file&gt;, /wintrvpid:&lt;pid&gt;, /eventbus:&lt;pipe&gt; and
    /// /session:&lt;id&gt; (the event-bus broker and the session of its topics), and MODE:/SBOX:
    /// startup parameters.
    /// </remarks>
    public sealed class HostingController : MarshalByRefObjectNoLifetime, IHostingController, IServiceEndPointEventListener, IConnectionServerEventListener
    {
        private const string ServiceSchemaName = "ScHostingService.xsd";
        private const int ResultOk = 0;
        private const int ResultFailed = 1;

        private static HostingController _instance;
        private static Control _uiThread;

        private readonly Dictionary<string, string> _options;
        private ConnectionServer _hostingService;
        private IServiceEndPoint _terminal;
        private WintrvServiceProxy _wintrvService;
        private EnvironmentInfoMonitor _environmentInfoMonitor;
        private FeatureSetMonitor _featureSetMonitor;

        #region Static members other parts of the host read

        public static HostRole HostRole
        {
            get { return StartupMainData == null ? HostRole.Unknown : StartupMainData.HostRole; }
        }

        internal static StartupMainData StartupMainData { get; set; }

        internal static LocalApplicationRepository Repository { get; private set; }

        public static IApplicationRepository ApplicationRepository
        {
            get { return Repository; }
        }

        internal static ApplicationController ApplicationController { get; private set; }

        internal static OfficeController OfficeController { get; private set; }

        /// <summary>The settings this host hands on to a host it redirects an application to.</summary>
        internal static IEnumerable<string> RedirectArguments
        {
            get
            {
                return _instance._options.Where(o => o.Key != "hostsvc" && o.Key != "log").Select(o => "/" + o.Key + ":" + o.Value)
                    .Concat(new[] { "/log:" + Path.ChangeExtension(Logger.LoggerSink.LogFile, ".redirected" + Path.GetExtension(Logger.LoggerSink.LogFile)) });
            }
        }

        /// <summary>The description of the version of progId that launches by default.</summary>
        public static ApplicationDescription GetApplicationDescription(string progId)
        {
            return ApplicationRepository.GetApplicationDescription(progId, null);
        }

        /// <summary>Ends the message loop, and with it the host.</summary>
        public static void Shutdown()
        {
            Control uiThread = _uiThread;
            if (uiThread != null && uiThread.IsHandleCreated)
            {
                uiThread.BeginInvoke((MethodInvoker)Application.ExitThread);
            }
        }

        public static int Main(string[] args)
        {
            return Run(args, HostRole.Default);
        }

        public static int AddinHostMain(string[] args)
        {
            return Run(args, HostRole.OfficeHost);
        }

        #endregion

        private HostingController(Dictionary<string, string> options)
        {
            _options = options;
        }

        private string Option(string name, string defaultValue = null)
        {
            string value;
            return _options.TryGetValue(name, out value) ? value : defaultValue;
        }

        private static int Run(string[] args, HostRole role)
        {
            var options = ParseOptions(args);
            uint wintrvPid;
            uint.TryParse(options.ContainsKey("wintrvpid") ? options["wintrvpid"] : "0", out wintrvPid);
            StartupMainData = new StartupMainData
            {
                HostRole = role,
                DotnetMode = DotnetMode.MSRuntime2,
                WintrvPID = wintrvPid,
                ParentProcessID = wintrvPid
            };

            _uiThread = new Control();
            _uiThread.CreateControl();
            _instance = new HostingController(options);
            try
            {
                _instance.Start();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            Logger.WriteLine(ILoggingLevel.Info, "Host {0} started as {1}", Process.GetCurrentProcess().Id, role);
            Application.Run();
            _instance.Stop();
            Logger.WriteLine(ILoggingLevel.Info, "Host {0} stopped", Process.GetCurrentProcess().Id);
            return 0;
        }

        private void Start()
        {
            LoggerSink sink = Logger.LoggerSink;
            // Beside the Silverlight host's log: a folder "PrideMex" in the temp folder would clash,
            // on Mono, with the socket of the legacy IPC channel "PrideMex" (RemotingServer).
            sink.LogFile = Option("log", Path.Combine(Path.GetTempPath(), "Talrotro", "Log", string.Format("PrideMex.{0}.log", Process.GetCurrentProcess().Id)));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sink.LogFile)));

            if (!ScCrashReport.Init())
            {
                Logger.WriteLine(ILoggingLevel.Info, ScCrashReport.GetErrorString());
            }
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptions.Domain_UnhandledException;
            Application.ThreadException += UnhandledExceptions.Application_ThreadException;

            Repository = new LocalApplicationRepository(Option("repository", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Applications")), Option("devapps"));
            ApplicationController = new ApplicationController(Repository);
            ApplicationController.ApplicationDestroyed += OnApplicationDestroyed;

            string wintrvPipe = Option("wintrvsvc");
            if (wintrvPipe != null)
            {
                _wintrvService = new WintrvServiceProxy();
                _wintrvService.Connect(wintrvPipe, true);
                WintrvHelperSvcWrapper.WintrvHelperSvc = _wintrvService;
                Logger.LoggerSink.ManagedLogger = _wintrvService;
                SetLogLevel(_wintrvService.GetLogLevel(ILoggingCategory.SmartClient).ToString());
            }

            string hostPipe = Option("hostsvc");
            if (hostPipe == null)
            {
                throw new ArgumentException("The command line names no hosting service pipe (/hostsvc:<pipe>)");
            }
            _hostingService = new ConnectionServer(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Server,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = hostPipe }
            });
            _hostingService.ServerEventListener = this;
            if (HostRole == HostRole.OfficeHost)
            {
                OfficeController = new OfficeController(ApplicationController);
                _hostingService.set_EventListener("", OfficeController, new OfficeHostMsgFactory());
            }
            else
            {
                _hostingService.set_EventListener("", this, new RequestOnlyServiceMsgFactory<Msg.Request>(ServiceSchemaName, "request"));
            }
            _hostingService.Start();
            if (OfficeController != null)
            {
                OfficeController.StartSession();
            }

            RemotingServer.Initialize(Repository);
            StartMonitors();
        }

        /// <summary>
        /// Follows the environment info and the feature set that the terminal publishes on the
        /// event bus, when the command line names its broker.
        /// </summary>
        private void StartMonitors()
        {
            string brokerPipe = Option("eventbus");
            if (brokerPipe == null)
            {
                return;
            }
            try
            {
                SmartClientEventBus.Connect(brokerPipe, Option("session", ""), "PrideMex");
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return;
            }
            _environmentInfoMonitor = new EnvironmentInfoMonitor();
            _environmentInfoMonitor.EnvironmentInfoChanged += (sender, e) => ConfigSettings.Instance.SetEnvironmentInfo(e.EnvironmentInfo);
            _environmentInfoMonitor.Start();
            _featureSetMonitor = new FeatureSetMonitor();
            _featureSetMonitor.Start();
        }

        private void Stop()
        {
            ApplicationController.DestroyAll();
            if (OfficeController != null)
            {
                OfficeController.Dispose();
            }
            _hostingService.Dispose();
            if (_wintrvService != null)
            {
                Logger.LoggerSink.ManagedLogger = null;
                _wintrvService.Dispose();
            }
        }

        internal static Dictionary<string, string> ParseOptions(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args.Where(a => a.StartsWith("/") && a.IndexOf(':') > 1))
            {
                int colon = arg.IndexOf(':');
                options[arg.Substring(1, colon - 1)] = arg.Substring(colon + 1);
            }
            return options;
        }

        #region The hosting service

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            _terminal = sender;
            var request = (RequestWrapper<Msg.Request>)args.Request;
            var response = new ResponseWrapper<Msg.Response>(ServiceSchemaName, "response") { CorrelationId = request.CorrelationId };
            try
            {
                Handle(request.Request, response.Response);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                Failed(response.Response, request.Request.GetSelectionId(), e);
            }
            if (!request.IsOneWay)
            {
                sender.SendResponse(response);
            }
        }

        private void Handle(Msg.Request request, Msg.Response response)
        {
            switch (request.GetSelectionId())
            {
                case Msg.Request.SelectionId.Initialize:
                    Msg.InititializeRequest init = request.Initialize;
                    Initialize(new object[,]
                    {
                        { "secureProxyPort", init.secureProxyPort }, { "term_sn", init.term_sn },
                        { "term_sid", init.term_sid }, { "term_sidInstance", init.term_sidInstance },
                        { "term_firmId", init.term_firmId }, { "user_uuid", init.user_uuid },
                        { "user_firmId", init.user_firmId }, { "user_sid", init.user_sid },
                        { "user_sidInstance", init.user_sidInstance }, { "wintrv_pid", init.wintrv_pid },
                        { "useHfnProxy", init.useHfnProxy }
                    });
                    response.Initialize = Ok();
                    break;
                case Msg.Request.SelectionId.CreateSmartClientApplication:
                    Msg.CreateSmartClientApplicationRequest create = request.CreateSmartClientApplication;
                    string applicationId = create.applicationId;
                    object svcProviderOut;
                    CreateSmartClientApplication(ref applicationId, null, out svcProviderOut, new object[,]
                    {
                        { "UIThreadId", (uint)create.uiThreadId }, { "ProgID", create.progId },
                        { "Arguments", create.arguments ?? "" }, { "Language", create.language },
                        { "LaunchMode", create.launchMode }, { "HWndParent", (uint)create.hWndParent },
                        { "Security1", create.security1 }, { "Security2", create.security2 },
                        { "UserTime", DateTime.FromOADate(create.userTime) }, { "KeyboardType", create.keyboardType },
                        { "ColorPalette", create.colorPalette.Select(c => (uint)c).ToArray() }
                    }, ToAdditionalMessages(create.additionalMessages));
                    response.CreateSmartClientApplication = new Msg.CreateSmartClientApplicationResponse { result = Ok(), applicationId = applicationId };
                    break;
                case Msg.Request.SelectionId.CreateSmartClientWindowlessApplication:
                    Msg.CreateSmartClientWindowlessApplicationRequest windowless = request.CreateSmartClientWindowlessApplication;
                    string windowlessId = windowless.applicationId;
                    object windowlessProviderOut;
                    CreateSmartClientWindowlessApplication(ref windowlessId, null, out windowlessProviderOut, new object[,]
                    {
                        { "ProgID", windowless.progId }, { "InstalledVersionNumber", windowless.installedVersionNumber },
                        { "Language", windowless.language }, { "IsSharedDomain", (uint)windowless.isSharedDomain },
                        { "Luw", windowless.luw }, { "ChartAcid", (uint)windowless.chartAcid },
                        { "UserTime", DateTime.FromOADate(windowless.userTime) },
                        { "PublicBlob", windowless.publicBlob }, { "PrivateBlob", windowless.privateBlob },
                        { "Arguments", "" }
                    });
                    response.CreateSmartClientWindowlessApplication = new Msg.CreateSmartClientWindowlessApplicationResponse { result = Ok(), applicationId = windowlessId };
                    break;
                case Msg.Request.SelectionId.CreateSmartClientApplicationOutOfPanel:
                    Msg.CreateSmartClientApplicationOutOfPanelRequest outOfPanel = request.CreateSmartClientApplicationOutOfPanel;
                    // The terminal names the application it will destroy it by.
                    CreateOutOfPanel(outOfPanel.xml, DateTime.FromOADate(outOfPanel.userTime), (uint)outOfPanel.uiThreadId,
                        (uint)outOfPanel.hWndSplash.GetValueOrDefault(), outOfPanel.applicationId);
                    response.CreateSmartClientApplicationOutOfPanel = Ok();
                    break;
                case Msg.Request.SelectionId.CreateSmartClientApplicationInPanel:
                    Msg.CreateSmartClientApplicationInPanelRequest inPanel = request.CreateSmartClientApplicationInPanel;
                    object inPanelProviderOut;
                    string inPanelId = CreateInPanel(inPanel.xml, DateTime.FromOADate(inPanel.userTime), (uint)inPanel.uiThreadId,
                        (uint)inPanel.hwndParent, null, inPanel.applicationId, out inPanelProviderOut);
                    response.CreateSmartClientApplicationInPanel = new Msg.CreateSmartClientApplicationInPanelResponse { result = Ok(), applicationId = inPanelId };
                    break;
                case Msg.Request.SelectionId.CreateSmartClientProperty:
                    uint status, height, width;
                    CreateSmartClientProperty(request.CreateSmartClientProperty.applicationId, (uint)request.CreateSmartClientProperty.hWndParent, out status, out height, out width);
                    response.CreateSmartClientProperty = new Msg.CreateSmartClientPropertyResponse { result = Ok(), status = (int)status, height = (int)height, width = (int)width };
                    break;
                case Msg.Request.SelectionId.DestroyApplication:
                    DestroyApplication(request.DestroyApplication);
                    break;
                case Msg.Request.SelectionId.GetSmartClientVersion:
                    response.GetSmartClientVersion = new Msg.GetVersionResponse { result = Ok(), version = GetSmartClientVersion() };
                    break;
                case Msg.Request.SelectionId.GetSilverlightVersion:
                    response.GetSilverlightVersion = new Msg.GetVersionResponse { result = Ok(), version = GetSilverlightVersion() };
                    break;
                case Msg.Request.SelectionId.CurrentApplicationVersion:
                    string version = request.CurrentApplicationVersion.version;
                    CurrentApplicationVersion(request.CurrentApplicationVersion.progId, ref version);
                    response.CurrentApplicationVersion = new Msg.GetVersionResponse { result = Ok(), version = version };
                    break;
                case Msg.Request.SelectionId.LoadDevApps:
                    LoadDevApps();
                    response.LoadDevApps = Ok();
                    break;
                case Msg.Request.SelectionId.RefreshApplicationMetadata:
                    string metadataResult = request.RefreshApplicationMetadata.metadataResult;
                    RefreshApplicationMetadata(request.RefreshApplicationMetadata.progId, ref metadataResult);
                    response.RefreshApplicationMetadata = new Msg.RefreshApplicationMetadataResponse { result = Ok(), metadataResult = metadataResult };
                    break;
                case Msg.Request.SelectionId.GatewayCommand:
                    GatewayCommand(request.GatewayCommand.command, request.GatewayCommand.synchronous);
                    response.GatewayCommand = Ok();
                    break;
                case Msg.Request.SelectionId.SetLogLevel:
                    SetLogLevel(request.SetLogLevel);
                    response.SetLogLevel = Ok();
                    break;
                case Msg.Request.SelectionId.GenerateDebugDump:
                    GenerateDebugDump(request.GenerateDebugDump.dumpType, request.GenerateDebugDump.dumpFile);
                    response.GenerateDebugDump = Ok();
                    break;
                case Msg.Request.SelectionId.ProcessImageById:
                    Msg.ProcessImageByIdRequest image = request.ProcessImageById;
                    ProcessImageById(image.imageId, image.correlationId, image.imagePath, image.errorMessage);
                    response.ProcessImageById = Ok();
                    break;
                default:
                    throw new NotSupportedException("The host does not serve " + request.GetSelectionId());
            }
        }

        private static Msg.GenericResult Ok()
        {
            return new Msg.GenericResult { resultCode = ResultOk, error = "" };
        }

        /// <summary>
        /// Answers the request with the error, in the response of its own kind; requests that have
        /// none (the one-way ones) get nothing.
        /// </summary>
        private static void Failed(Msg.Response response, Msg.Request.SelectionId selection, Exception e)
        {
            Msg.Response.SelectionId responseSelection;
            if (!Enum.TryParse(selection.ToString(), out responseSelection))
            {
                return;
            }
            var result = new Msg.GenericResult { resultCode = ResultFailed, error = e.Message };
            response.makeSelection((int)responseSelection);
            if (response.Selection is Msg.GenericResult)
            {
                typeof(Msg.Response).GetProperty(responseSelection.ToString()).SetValue(response, result, null);
            }
            else
            {
                response.Selection.GetType().GetProperty("result").SetValue(response.Selection, result, null);
            }
        }

        private static object[,] ToAdditionalMessages(IList<Msg.Message> messages)
        {
            var result = new object[messages.Count, 2];
            for (int i = 0; i < messages.Count; i++)
            {
                result[i, 0] = messages[i].header;
                result[i, 1] = messages[i].body;
            }
            return result;
        }

        private void OnApplicationDestroyed(string applicationId)
        {
            IServiceEndPoint terminal = _terminal;
            if (terminal == null)
            {
                return;
            }
            var request = new RequestWrapper<Msg.Request>(ServiceSchemaName, "request");
            request.Request.ApplicationDestroyed = new Msg.ApplicationDestroyed
            {
                applicationId = applicationId,
                hostPid = Process.GetCurrentProcess().Id
            };
            try
            {
                terminal.SendOneWayRequest(request);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }

        public void OnConnectionAccepted(ConnectionServer server, IConnection connection)
        {
            Logger.WriteLine(ILoggingLevel.Info, "Terminal connected to the hosting service");
        }

        /// <summary>The terminal went away: the host goes with it.</summary>
        public void OnConnectionRemoved(ConnectionServer server, IConnection connection)
        {
            Logger.WriteLine(ILoggingLevel.Info, "Terminal disconnected from the hosting service");
            _terminal = null;
            Shutdown();
        }

        public void OnError(ConnectionServer server, Exception error)
        {
            Logger.LogException(error);
        }

        #endregion

        #region IHostingController

        public void Initialize(object[,] initializeArgs)
        {
            var settings = ConfigSettings.Instance.UserTerminal;
            for (int i = 0; i < initializeArgs.GetLength(0); i++)
            {
                object value = initializeArgs[i, 1];
                switch ((string)initializeArgs[i, 0])
                {
                    case "secureProxyPort": settings.SecureProxyPort = Convert.ToUInt32(value); break;
                    case "term_sn": settings.Terminal.SerialNumber = Convert.ToUInt32(value); break;
                    case "term_sid": settings.Terminal.Sid = Convert.ToInt32(value); break;
                    case "term_sidInstance": settings.Terminal.SidInstance = Convert.ToInt32(value); break;
                    case "term_firmId": settings.Terminal.FirmId = Convert.ToInt32(value); break;
                    case "user_uuid": settings.User.Uuid = Convert.ToInt32(value); break;
                    case "user_firmId": settings.User.FirmId = Convert.ToInt32(value); break;
                    case "user_sid": settings.User.Sid = Convert.ToInt32(value); break;
                    case "user_sidInstance": settings.User.SidInstance = Convert.ToInt32(value); break;
                    case "wintrv_pid": settings.WintrvPid = Convert.ToUInt32(value); break;
                    case "useHfnProxy": settings.UseHfnProxy = Convert.ToBoolean(value); break;
                }
            }
            Logger.WriteLine(ILoggingLevel.Info, "Initialized for terminal {0}, user {1}", settings.Terminal.SerialNumber, settings.User.Uuid);
        }

        public void CreateSmartClientApplication(ref string applicationId, object svcProviderIn, out object svcProviderOut, object[,] createArgs, object[,] additionalMessages)
        {
            var appArgs = new CreateAppArgs(createArgs, additionalMessages ?? new object[0, 2]);
            ApplicationController.CreateApplication(appArgs, svcProviderIn, applicationId, out svcProviderOut, additionalMessages);
            applicationId = appArgs.ApplicationId;
        }

        public void CreateSmartClientWindowlessApplication(ref string applicationId, object svcProviderIn, out object svcProviderOut, object[,] createArgs)
        {
            var appArgs = new CreateAppArgs(createArgs, new object[0, 2]);
            try
            {
                ApplicationController.CreateApplication(appArgs, svcProviderIn, applicationId, out svcProviderOut, null);
                applicationId = appArgs.ApplicationId;
                NotifyCustomStudyLaunchStatus(appArgs, ResultOk, "");
            }
            catch (Exception e)
            {
                NotifyCustomStudyLaunchStatus(appArgs, ResultFailed, e.Message);
                throw;
            }
        }

        private static void NotifyCustomStudyLaunchStatus(CreateAppArgs appArgs, int errorCode, string errorMessage)
        {
            WintrvHelperSvcWrapper.NotifyLegacyCustomStudyLaunchStatus(appArgs.ProgId, appArgs.PublicBlob, appArgs.PrivateBlob,
                appArgs.InstalledVersionNumber, appArgs.Language, appArgs.Luw, appArgs.IsSharedDomain, appArgs.ChartAcid,
                errorCode, errorMessage);
        }

        public void CreateSmartClientApplicationOutOfPanel(string xml, DateTime userTime, uint uiThreadId)
        {
            CreateOutOfPanel(xml, userTime, uiThreadId, 0, null);
        }

        public void CreateSmartClientApplicationOutOfPanelWithSplash(string xml, DateTime userTime, uint uiThreadId, uint hWndSplash)
        {
            CreateOutOfPanel(xml, userTime, uiThreadId, hWndSplash, null);
        }

        private void CreateOutOfPanel(string xml, DateTime userTime, uint uiThreadId, uint hWndSplash, string applicationId)
        {
            try
            {
                var message = new DataMessage();
                message.FromXml(xml);
                var appArgs = new CreateAppArgs((CreateOutOfPanel)message.Item, userTime, uiThreadId, hWndSplash) { CreateInfo = xml };
                object svcProviderOut;
                ApplicationController.CreateApplication(appArgs, null, applicationId, out svcProviderOut, null);
                WintrvHelperSvcWrapper.NotifyCreateOutOfPanelCompletion(xml, userTime.ToOADate(), (int)uiThreadId, (int)hWndSplash, ResultOk, "");
            }
            catch (Exception e)
            {
                WintrvHelperSvcWrapper.NotifyCreateOutOfPanelCompletion(xml, userTime.ToOADate(), (int)uiThreadId, (int)hWndSplash, ResultFailed, e.Message);
                throw;
            }
        }

        public void CreateSmartClientApplicationInPanel(string xml, DateTime userTime, uint uiThreadId, uint hWndParent, object svcProviderIn, out object svcProviderOut, out string applicationId)
        {
            applicationId = CreateInPanel(xml, userTime, uiThreadId, hWndParent, svcProviderIn, null, out svcProviderOut);
        }

        /// <summary>
        /// The terminal may name the application, and with it the pipe of its talkback; else a
        /// new cookie names it. Returns the cookie.
        /// </summary>
        private string CreateInPanel(string xml, DateTime userTime, uint uiThreadId, uint hWndParent, object svcProviderIn, string applicationId, out object svcProviderOut)
        {
            var message = new DataMessage();
            message.FromXml(xml);
            var inPanel = message.Item as CreateInPanel;
            if (inPanel == null)
            {
                throw new ArgumentException("The XML holds no CreateInPanel");
            }
            var appArgs = new CreateAppArgs(inPanel, userTime, uiThreadId, (IntPtr)hWndParent) { CreateInfo = xml };
            ApplicationController.CreateApplication(appArgs, svcProviderIn, applicationId, out svcProviderOut, null);
            return appArgs.ApplicationId;
        }

        public void CreateSmartClientProperty(string applicationId, uint hWndParent, out uint status, out uint height, out uint width)
        {
            IApplicationHost host = ApplicationController.FindHost(applicationId);
            if (host == null)
            {
                throw new ArgumentException("No application " + applicationId);
            }
            CreatePropertyInfo info = host.CreatePropertiesWindow((IntPtr)hWndParent) ?? new CreatePropertyInfo(CreatePropertyStatus.NOT_SUPPORTED);
            status = (uint)info.CreatePropertyStatus;
            height = (uint)info.Height;
            width = (uint)info.Width;
        }

        public void DestroyApplication(string applicationId)
        {
            if (!ApplicationController.DestroyApplication(applicationId))
            {
                throw new ArgumentException("No application " + applicationId);
            }
        }

        public void GatewayCommand(string command, bool synchronous)
        {
            Repository.GatewayCommand(command, synchronous);
        }

        public void CurrentApplicationVersion(string progId, ref string version)
        {
            ApplicationDescription description = ApplicationRepository.GetApplicationDescription(progId, version);
            if (description == null)
            {
                throw new ArgumentException("No installed version of " + progId);
            }
            version = description.Version.ToString();
        }

        public string GetSmartClientVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string GetSilverlightVersion()
        {
            return SilverHostController.GetSilverlightVersion();
        }

        public void LoadDevApps()
        {
            Repository.LoadDevApps();
            MetadataCache.Clear();
        }

        /// <summary>Re-reads the metadata of every version; the result lists the versions of progId then installed.</summary>
        public void RefreshApplicationMetadata(string progId, ref string result)
        {
            MetadataCache.Clear();
            Repository.RefreshMetadata();
            result = string.Join(",", Repository.GetApplicationVersions(new ApplicationToken { Token = progId, Type = ApplicationTokenType.ProgId }, null)
                .SelectMany(a => a.Versions).Select(v => v.Version.ToString()));
        }

        /// <summary>Sets the level by name (Verbose, Info, ...) or by number.</summary>
        public void SetLogLevel(string logLevel)
        {
            ILoggingLevel level;
            if (!Enum.TryParse(logLevel, true, out level) || !Enum.IsDefined(typeof(ILoggingLevel), level))
            {
                throw new ArgumentException("Unknown log level " + logLevel);
            }
            Logger.LoggerSink.Level = level;
            ConfigSettings.Instance.LogLevel = level;
            Logger.WriteLine(ILoggingLevel.Info, "Log level set to {0}", level);
        }

        public void GenerateDebugDump(string dumpType, string dumpFile)
        {
            DebugDump.Write(dumpType, dumpFile);
        }

        public void ProcessImageById(int imageId, int correlationId, string imagePath, string errorMessage)
        {
            ApplicationController.ProcessImageById((uint)imageId, (uint)correlationId, imagePath, errorMessage);
        }

        #endregion
    }
}
