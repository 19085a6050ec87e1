using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Talrotro.Messaging;
using PrideMex.Hosting.Sandbox.Process.Schemas.Wrapper;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Wire = PrideMex.Hosting.Sandbox.Process.Schemas;

namespace PrideMex.Hosting.Sandbox
{
    /// <summary>
    /// The target role (HostRole.SandboxTarget), built as Sandbox.exe: the process the broker
    /// spawns under a sandboxed application's policy. It starts its target services, connects to
    /// the pipe the host named (/hostsvc:), lowers its token, and hosts the application as the
    /// host's calls over the sandbox process protocol say. It reaches the repository, and logs,
    /// through the host's repository service, and the terminal's helper service on its own pipe. It ends with its application, or when the host goes.
    /// </summary>
    public sealed class SandboxTarget : IServiceEndPointEventListener
    {
        private sealed class Application
        {
            public ApplicationDescription Description;
            public IApplicationHost Host;
            public ProcessSCMessageWrapper ScMessages;
        }

        private static Control _uiThread;

        private readonly IServiceEndPoint _host;
        private readonly AppRepositoryProxy _repository;
        private readonly ApplicationController _applications;
        private readonly Dictionary<string, Application> _running = new Dictionary<string, Application>();

        private SandboxTarget(IServiceEndPoint host, AppRepositoryProxy repository)
        {
            _host = host;
            _repository = repository;
            _applications = new ApplicationController(repository);
        }

        [STAThread]
        public static int Main(string[] args)
        {
            Dictionary<string, string> options = HostingController.ParseOptions(args);
            string pipeName = options["hostsvc"];
            HostingController.StartupMainData = new StartupMainData { HostRole = HostRole.SandboxTarget, DotnetMode = DotnetMode.MSRuntime2 };
            ITargetServices services = new SandboxInterface();
            Check(services.InitTarget(), "InitTarget");

            _uiThread = new Control();
            _uiThread.CreateControl();
            var connection = new Connection(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName }
            });
            IServiceEndPoint host = connection.CreateChannel(SandboxClient.ProcessChannel).CreateServiceEndPoint(new SBProcessMsgFactory());
            IServiceEndPoint repository = connection.CreateChannel(SandboxClient.RepositoryChannel).CreateServiceEndPoint(new AppRepServiceMsgFactory());
            var proxy = new AppRepositoryProxy(repository);
            var target = new SandboxTarget(host, proxy);
            host.EventListener = target;
            repository.EventListener = target;
            connection.EndConnect(connection.BeginConnect(true, null, null));
            ConnectHelperService(options, host);
            Check(services.LowerToken(), "LowerToken");

            Logger.LoggerSink.Level = ILoggingLevel.Verbose;
            Logger.LoggerSink.ManagedLogger = new LowIntegrityHostLogger(proxy, false);
            Logger.WriteLine(ILoggingLevel.Info, "Sandbox target {0} serves {1}", System.Diagnostics.Process.GetCurrentProcess().Id, pipeName);
            System.Windows.Forms.Application.Run();
            connection.Dispose();
            return 0;
        }

        /// <summary>
        /// Reaches the terminal's helper service on the pipe the host named (/wintrvsvc:), for the
        /// application's image requests. The host gives no pipe handle on Mono: the target then
        /// opens the pipe by its name itself.
        /// </summary>
        private static void ConnectHelperService(Dictionary<string, string> options, IServiceEndPoint host)
        {
            string helperPipe;
            if (options.TryGetValue("wintrvsvc", out helperPipe) && new SandboxPipeProvider(host).GetPipeHandle(helperPipe) == IntPtr.Zero)
            {
                var helper = new WintrvServiceProxy();
                helper.Connect(helperPipe, true);
                WintrvHelperSvcWrapper.WintrvHelperSvc = helper;
            }
        }

        private static void Check(int hresult, string call)
        {
            if (hresult < 0)
            {
                throw new SandboxException(string.Format("The target's {0} failed with 0x{1:X8}", call, hresult));
            }
        }

        private static void Exit()
        {
            _uiThread.BeginInvoke((MethodInvoker)System.Windows.Forms.Application.ExitThread);
        }

        private Application Find(string cookie)
        {
            lock (_running)
            {
                return _running[cookie];
            }
        }

        /// <summary>Answers on a thread of the pool: the host's calls may need the repository service on the same connection.</summary>
        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            var request = (SBProcessRequestWrapper)args.Request;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var response = new SBProcessResponseWrapper { CorrelationId = request.CorrelationId };
                try
                {
                    Answer(request.Request, response.Response);
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                    var result = response.Response.Selection as Wire.GenericResult;
                    if (result != null)
                    {
                        result.resultCode = 1;
                        result.error = e.Message;
                    }
                }
                if (!request.IsOneWay)
                {
                    sender.SendResponse(response);
                }
            });
        }

        private void Answer(Wire.Request request, Wire.Response response)
        {
            Wire.Response.SelectionId selection;
            if (Enum.TryParse(request.GetSelectionId().ToString(), out selection))
            {
                response.makeSelection((int)selection);
                var result = response.Selection as Wire.GenericResult;
                if (result != null)
                {
                    result.error = "";
                }
            }
            switch (request.GetSelectionId())
            {
                case Wire.Request.SelectionId.Create:
                    Wire.CreateRequest create = request.Create;
                    CreateAppArgs appArgs = SandboxWire.FromWire(create.appArgs);
                    ApplicationDescription description = _repository.GetApplicationDescription(create.description.progId, create.description.version);
                    ApplicationController.Prepare(description, appArgs);
                    IApplicationHost host = _applications.CreateHost(appArgs, description, new Guid(create.applicationCookie)).Host;
                    lock (_running)
                    {
                        _running[create.applicationCookie] = new Application { Description = description, Host = host, ScMessages = new ProcessSCMessageWrapper() };
                    }
                    break;
                case Wire.Request.SelectionId.SetAppInitArgs:
                    Wire.SetAppInitArgsRequest init = request.SetAppInitArgs;
                    Application application = Find(init.applicationCookie);
                    var additionalArgs = new object[init.additionalArgs.Count, 2];
                    for (int i = 0; i < init.additionalArgs.Count; i++)
                    {
                        additionalArgs[i, 0] = init.additionalArgs[i].header;
                        additionalArgs[i, 1] = init.additionalArgs[i].body;
                    }
                    string cookie = init.applicationCookie;
                    var closed = new CrossAppDomainEventProxy((s, e) => SendAppClosed(cookie));
                    application.Host.SetAppInitArgs(additionalArgs, null, application.ScMessages, closed);
                    break;
                case Wire.Request.SelectionId.CreateAppCommunicationComponent:
                    Find(request.CreateAppCommunicationComponent.applicationCookie).Host.CreateAppCommunicationComponent(SandboxWire.FromWire(request.CreateAppCommunicationComponent.appArgs));
                    break;
                case Wire.Request.SelectionId.CreateApplication:
                    Wire.CreateApplicationRequest start = request.CreateApplication;
                    Application started = Find(start.applicationCookie);
                    started.Host.CreateApplication(started.Description, start.streaming, start.timeout, new DateTime(start.userTime));
                    break;
                case Wire.Request.SelectionId.DisplayError:
                    Application failed = Find(request.DisplayError.applicationCookie);
                    failed.Host.DisplayError(failed.Description, new ApplicationException(request.DisplayError.errorMsg));
                    break;
                case Wire.Request.SelectionId.CreatePropertiesWindow:
                    CreatePropertyInfo info = Find(request.CreatePropertiesWindow.applicationCookie).Host.CreatePropertiesWindow((IntPtr)request.CreatePropertiesWindow.parentHandle)
                                              ?? new CreatePropertyInfo(CreatePropertyStatus.NOT_SUPPORTED);
                    response.CreatePropertiesWindow = new Wire.CreatePropertyInfo { status = (int)info.CreatePropertyStatus, height = info.Height, width = info.Width };
                    break;
                case Wire.Request.SelectionId.ProcessSCMessage:
                    Find(request.ProcessSCMessage.appCookie).ScMessages.ProcessSCMessage(request.ProcessSCMessage.header, request.ProcessSCMessage.data);
                    break;
                case Wire.Request.SelectionId.ProcessImageById:
                    Wire.ProcessImageByIdRequest image = request.ProcessImageById;
                    Find(image.appCookie).ScMessages.ProcessImageById((uint)image.imageId, (uint)image.cookie, image.imagePath, image.errorMessage);
                    break;
                case Wire.Request.SelectionId.Dispose:
                    lock (_running)
                    {
                        _running.Remove(request.Dispose);
                    }
                    _applications.DestroyApplication(request.Dispose);
                    Exit();
                    break;
            }
        }

        private void SendAppClosed(string cookie)
        {
            var request = new SBProcessRequestWrapper();
            request.Request.AppClosed = cookie;
            try
            {
                _host.SendOneWayRequest(request);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>The host went away: the target goes too.</summary>
        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            if (!sender.Channel.IsConnected)
            {
                Exit();
            }
        }
    }
}
