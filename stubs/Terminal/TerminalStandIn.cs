// Stand-in for the terminal, which is another program and not part of this product. It serves the
// helper service the host calls (WintrvService.xsd on the channels "wintrvsvc" and "log"),
// answering from its own settings and reporting what arrives; it starts the host with the pipe
// names, and sends it the hosting-service requests (ScHostingService.xsd) it is given. It serves
// the talkback pipe ("{cookie}:AppService", ScAppService.xsd) of each application it names, and
// gives applications a window with two panels, whose window messages it reports. On the event bus
// (when its settings name a broker) it publishes its environment info and feature set when the host
// asks for them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;
using Talrotro.Util;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using PrideMex.Hosting;
using PrideMex.Hosting.Schemas.Wrapper;
using App = PrideMex.Hosting.Service.ScAppService.Msg;
using Host = PrideMex.Hosting.Service.ScHostingService.Msg;
using Wintrv = PrideMex.Hosting.Service.WintrvService.Msg;

namespace Terminal
{
    public sealed class TerminalStandIn : IServiceEndPointEventListener, IDisposable
    {
        private const string HostSchema = "ScHostingService.xsd";
        private const string WintrvSchema = "WintrvService.xsd";
        private const string AppSchema = "ScAppService.xsd";

        private readonly Dictionary<string, string> _settings;
        private readonly ConnectionServer _helperService;
        private Process _host;
        private Connection _hostConnection;
        private IServiceEndPoint _hostService;
        private readonly Dictionary<string, AppPipe> _appPipes = new Dictionary<string, AppPipe>();
        private Form _window;
        private readonly Dictionary<string, IntPtr> _panels = new Dictionary<string, IntPtr>();
        private EventBusClient _eventBus;

        /// <summary>What arrived from the host, one line each, in order.</summary>
        public readonly BlockingCollection<string> Events = new BlockingCollection<string>();

        /// <summary>The application id the host gave, or the terminal named, last; "$app" in a request line stands for it.</summary>
        public string LastApplicationId { get; private set; }

        public string HelperPipe { get; private set; }
        public string HostPipe { get; private set; }

        /// <param name="settings">
        /// what the helper service answers: httpport, hfnport, secureport, wsport, download,
        /// loglevel, loggedin, images; and eventbus (the broker's pipe), session, citrix and
        /// features (name=value,...) for the event bus
        /// </param>
        /// <summary>The command-line options (/name:value) that are the terminal's settings.</summary>
        public static readonly string[] SettingNames = { "httpport", "hfnport", "secureport", "wsport", "download", "loglevel", "loggedin", "images", "eventbus", "session", "citrix", "features" };

        /// <summary>The terminal's settings among the command-line options; the others are the host's.</summary>
        public static Dictionary<string, string> Settings(string[] args, List<string> hostArgs)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args)
            {
                int colon = arg.IndexOf(':');
                string name = arg.StartsWith("/") && colon > 1 ? arg.Substring(1, colon - 1) : null;
                if (name != null && SettingNames.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    settings[name] = arg.Substring(colon + 1);
                }
                else
                {
                    hostArgs.Add(arg);
                }
            }
            return settings;
        }

        public TerminalStandIn(Dictionary<string, string> settings)
        {
            _settings = settings;
            string prefix = "terminal-" + Guid.NewGuid().ToString("N");
            HelperPipe = prefix + "-wintrvsvc";
            HostPipe = prefix + "-hostsvc";

            _helperService = new ConnectionServer(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Server,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = HelperPipe }
            });
            var factory = new RequestOnlyServiceMsgFactory<Wintrv.Request>(WintrvSchema, "request");
            _helperService.set_EventListener("wintrvsvc", this, factory);
            _helperService.set_EventListener("log", this, factory);
            _helperService.Start();
            ServeEventBus();
        }

        /// <summary>
        /// Answers the host's commands on the event bus ("sc_cmd"): publishes the environment info
        /// ("sc_env") and the feature set ("sc_features") from the settings.
        /// </summary>
        private void ServeEventBus()
        {
            if (Setting("eventbus", null) == null)
            {
                return;
            }
            _eventBus = new EventBusClient();
            _eventBus.Connect(Setting("eventbus", null), Setting("session", "terminal"), "Terminal", false);
            _eventBus.Subscribe("sc_cmd", (sender, args) =>
            {
                if (args.TopicEvent.Content.Contains("\"pub_sc_env\""))
                {
                    var info = new EnvironmentInfoData
                    {
                        proxyInfo = new ProxyInfo { httpProxyPort = int.Parse(Setting("httpport", "18080")), hfnProxyPort = int.Parse(Setting("hfnport", "18081")) },
                        downloadDirectory = Setting("download", Path.GetTempPath()),
                        isBBACitrix = bool.Parse(Setting("citrix", "false")),
                        isLoggedIn = bool.Parse(Setting("loggedin", "true"))
                    };
                    _eventBus.Publish(new TopicEvent { Topic = "sc_env", Content = Json(info) });
                }
                else if (args.TopicEvent.Content.Contains("\"pub_sc_features\""))
                {
                    string features = Setting("features", "");
                    var featureSet = new FeatureSetData
                    {
                        application = "PrideMex",
                        hash = features.GetHashCode().ToString(),
                        features = features.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(f => f.Split('=')).ToDictionary(f => f[0], f => f.Length > 1 ? f[1] : "")
                    };
                    _eventBus.Publish(new TopicEvent { Topic = "sc_features", Content = Json(featureSet) });
                }
            });
        }

        private static string Json<T>(T data)
        {
            var serializer = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, data);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private string Setting(string name, string defaultValue)
        {
            string value;
            return _settings.TryGetValue(name, out value) ? value : defaultValue;
        }

        /// <summary>Starts the host with the pipe names and the given arguments, and connects to it.</summary>
        public void StartHost(string hostExe, IEnumerable<string> hostArgs)
        {
            var args = new List<string> { Quote(hostExe), "/wintrvsvc:" + HelperPipe, "/hostsvc:" + HostPipe,
                                          "/wintrvpid:" + Process.GetCurrentProcess().Id };
            if (_eventBus != null)
            {
                args.Add("/eventbus:" + Setting("eventbus", null));
                args.Add("/session:" + Setting("session", "terminal"));
            }
            args.AddRange(hostArgs.Select(Quote));
            _host = Process.Start(new ProcessStartInfo("mono", string.Join(" ", args)) { UseShellExecute = false });

            _hostService = Connect(HostPipe, _host, new ServiceMsgFactory<Host.Request, Host.Response>(HostSchema, "request"), this, out _hostConnection);
        }

        /// <summary>
        /// Connects to the pipe the started host serves, trying again until it does; gives up
        /// when the host has exited, or after 30 seconds.
        /// </summary>
        public static IServiceEndPoint Connect(string pipeName, Process host, IServiceMsgFactory factory, IServiceEndPointEventListener listener, out Connection connection)
        {
            var info = new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName }
            };
            for (int attempt = 0; ; attempt++)
            {
                connection = new Connection(info);
                IServiceEndPoint endPoint = connection.GetPassthroughChannel().CreateServiceEndPoint(factory);
                endPoint.EventListener = listener;
                endPoint.DefaultInvokeTimeoutMilliseconds = 120000;
                try
                {
                    connection.EndConnect(connection.BeginConnect(true, null, null));
                    return endPoint;
                }
                catch (Exception)
                {
                    connection.Dispose();
                    if (attempt == 300 || host.HasExited)
                    {
                        throw new TimeoutException("The host does not serve " + pipeName + (host.HasExited ? "; it exited with " + host.ExitCode : ""));
                    }
                    Thread.Sleep(100);
                }
            }
        }

        private static string Quote(string arg)
        {
            return arg.Contains(" ") ? "\"" + arg + "\"" : arg;
        }

        /// <summary>
        /// Sends a request to the host and waits for its response; requests without one (those the
        /// host answers no response for) are sent one-way and give null.
        /// </summary>
        public Host.Response Send(Host.Request request)
        {
            var wrapper = new RequestWrapper<Host.Request>(HostSchema, "request") { Request = request };
            Host.Response.SelectionId responseSelection;
            if (!Enum.TryParse(request.GetSelectionId().ToString(), out responseSelection))
            {
                _hostService.SendOneWayRequest(wrapper);
                return null;
            }
            return ((ResponseWrapper<Host.Response>)_hostService.InvokeRequest(wrapper)).Response;
        }

        /// <summary>
        /// Sends the request a line describes: the selection's name, then field=value pairs for a
        /// record, or the value itself for a string or number. A value starting with '&lt;' runs
        /// to the end of the line. Returns the response as text, or "sent" for one-way requests.
        /// </summary>
        public string Send(string line)
        {
            line = line.Trim().Replace("$app", LastApplicationId);
            if (line.Contains("$panel") || line.Contains("$properties"))
            {
                line = line.Replace("$panel", Panel("panel").ToString()).Replace("$properties", Panel("properties").ToString());
            }
            var request = new Host.Request();
            Fill(request, line);
            if (request.Selection is Encodeable)
            {
                NameApplication(request.Selection);
            }
            Host.Response response = Send(request);
            if (response == null)
            {
                return "sent";
            }
            PropertyInfo applicationId = response.Selection.GetType().GetProperty("applicationId");
            if (applicationId != null)
            {
                LastApplicationId = (string)applicationId.GetValue(response.Selection, null);
            }
            return Text(response);
        }

        /// <summary>
        /// A request that leaves its applicationId empty gets a new cookie, whose talkback pipe
        /// the terminal then serves.
        /// </summary>
        private void NameApplication(object record)
        {
            PropertyInfo applicationId = record.GetType().GetProperty("applicationId");
            if (applicationId == null || !string.IsNullOrEmpty((string)applicationId.GetValue(record, null)))
            {
                return;
            }
            string cookie = Guid.NewGuid().ToString("B");
            var pipe = new AppPipe(cookie, this);
            pipe.Start();
            lock (_appPipes)
            {
                _appPipes[cookie] = pipe;
            }
            applicationId.SetValue(record, cookie, null);
            LastApplicationId = cookie;
        }

        /// <summary>Serves an application's talkback pipe, and keeps its end point for what the terminal sends the application.</summary>
        private sealed class AppPipe : ConnectionServer
        {
            public IServiceEndPoint EndPoint { get; private set; }

            public AppPipe(string cookie, TerminalStandIn terminal)
                : base(new ConnectionInfo
                {
                    Type = ConnectionType.NamedPipe,
                    Mode = ConnectionMode.Server,
                    PipeInfo = new NamedPipeConnectionInfo { PipeName = cookie + ":AppService" }
                })
            {
                set_EventListener("", terminal, new RequestOnlyServiceMsgFactory<App.Request>(AppSchema, "request"));
            }

            protected override bool ConfigChannel(ConfigItem configItem, IConnection connection)
            {
                EndPoint = connection.CreateChannel(configItem.m_channelName).CreateServiceEndPoint(configItem.m_serviceMsgFactory);
                EndPoint.EventListener = (IServiceEndPointEventListener)configItem.m_handler;
                return true;
            }
        }

        /// <summary>
        /// Sends the last application named a request of its talkback pipe (ScAppService.xsd),
        /// as the line after "app " describes it (see Send); byte fields take UTF-8 text, in which
        /// \n stands for a line break. Returns "sent".
        /// </summary>
        public string SendToApplication(string line)
        {
            var request = new App.Request();
            Fill(request, line);
            AppPipe pipe;
            lock (_appPipes)
            {
                pipe = _appPipes[LastApplicationId];
            }
            pipe.EndPoint.SendOneWayRequest(new RequestWrapper<App.Request>(AppSchema, "request") { Request = request });
            return "sent";
        }

        /// <summary>The file of the terminal's image folder (the setting "images") that has the image's id as its name.</summary>
        private void FindImage(int imageId, out string imagePath, out string errorMessage)
        {
            string folder = Setting("images", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images"));
            imagePath = Directory.Exists(folder) ? Directory.GetFiles(folder, imageId + ".*").FirstOrDefault() ?? "" : "";
            errorMessage = imagePath.Length == 0 ? "No image " + imageId : "";
        }

        /// <summary>Answers image requests of the helper service with ProcessImageById requests to the host.</summary>
        private void AnswerImages(int[] imageIds, int[] correlationIds)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                for (int i = 0; i < imageIds.Length; i++)
                {
                    var answer = new Host.ProcessImageByIdRequest { imageId = imageIds[i], correlationId = correlationIds[i] };
                    string imagePath, errorMessage;
                    FindImage(imageIds[i], out imagePath, out errorMessage);
                    answer.imagePath = imagePath;
                    answer.errorMessage = errorMessage;
                    Send(new Host.Request { ProcessImageById = answer });
                }
            });
        }

        /// <summary>Answers image requests of an application's talkback on its pipe.</summary>
        private void AnswerImages(IServiceEndPoint pipe, IList<int> imageIds, IList<int> correlationIds)
        {
            for (int i = 0; i < imageIds.Count; i++)
            {
                var answer = new App.ProcessImageById { imageId = imageIds[i], correlationId = correlationIds[i] };
                string imagePath, errorMessage;
                FindImage(imageIds[i], out imagePath, out errorMessage);
                answer.imagePath = imagePath;
                answer.errorMessage = errorMessage;
                pipe.SendOneWayRequest(new RequestWrapper<App.Request>(AppSchema, "request") { Request = new App.Request { ProcessImageById = answer } });
            }
        }

        /// <summary>
        /// The handle of one of the terminal's two panels ("panel" for applications, "properties"
        /// for property pages), in a window on a thread of its own; "$panel" and "$properties" in a
        /// request line stand for them.
        /// </summary>
        public IntPtr Panel(string name)
        {
            lock (_panels)
            {
                if (_window == null)
                {
                    var ready = new ManualResetEvent(false);
                    var thread = new Thread(() =>
                    {
                        _window = new Form { Text = "Terminal", ClientSize = new System.Drawing.Size(1000, 400) };
                        foreach (string panel in new[] { "properties", "panel" })
                        {
                            var window = new PanelWindow(panel, Events) { Dock = DockStyle.Left, Width = 500 };
                            _window.Controls.Add(window);
                            _panels[panel] = window.Handle;
                        }
                        _window.Show();
                        ready.Set();
                        Application.Run(_window);
                    }) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    ready.WaitOne();
                }
                return _panels[name];
            }
        }

        /// <summary>A panel of the terminal: reports the host's notifications (WM_APP and up) that reach it.</summary>
        private sealed class PanelWindow : Panel
        {
            private readonly string _name;
            private readonly BlockingCollection<string> _events;

            public PanelWindow(string name, BlockingCollection<string> events)
            {
                _name = name;
                _events = events;
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg >= (int)WM.APP)
                {
                    _events.Add(string.Format("{0} {1} {2} {3}", _name, (WM)m.Msg, m.WParam, m.LParam));
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Makes the choice the line describes (see Send): the selection its first word names, and
        /// the record's fields or the value from the rest of the line.
        /// </summary>
        public static void Fill(EncodeableChoice choice, string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1] : "";
            object selection = Enum.Parse(choice.GetType().GetNestedType("SelectionId"), parts[0], true);
            choice.makeSelection((int)selection);
            object record = choice.GetType().GetProperty("Selection").GetValue(choice, null);
            if (record is Encodeable)
            {
                SetFields(record, rest);
            }
            else
            {
                PropertyInfo property = choice.GetType().GetProperty(selection.ToString());
                property.SetValue(choice, Parse(rest, property.PropertyType), null);
            }
        }

        private static void SetFields(object record, string text)
        {
            while (text.Length > 0)
            {
                int equals = text.IndexOf('=');
                string name = text.Substring(0, equals).Trim();
                text = text.Substring(equals + 1);
                string value;
                if (text.StartsWith("<"))
                {
                    value = text;
                    text = "";
                }
                else
                {
                    int space = text.IndexOf(' ');
                    value = space < 0 ? text : text.Substring(0, space);
                    text = space < 0 ? "" : text.Substring(space + 1).TrimStart();
                }
                PropertyInfo field = record.GetType().GetProperties().First(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                field.SetValue(record, Parse(value, field.PropertyType), null);
            }
        }

        private static object Parse(string value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string))
            {
                return value;
            }
            if (target == typeof(byte[]))
            {
                return Encoding.UTF8.GetBytes(value.Replace("\\n", "\n"));
            }
            return Convert.ChangeType(value.Length == 0 ? "0" : value, target, CultureInfo.InvariantCulture);
        }

        public static string Text(Encodeable message)
        {
            return PlainTextEncoderUtil.encodeToString(message);
        }

        #region The helper service, and one-way requests of the host

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            object request = args.Request;
            var hostRequest = request as RequestWrapper<Host.Request>;
            if (hostRequest != null)
            {
                Events.Add(string.Format("host {0}: {1}", hostRequest.Request.GetSelectionId(), Text(hostRequest.Request)));
                return;
            }
            var appRequest = request as RequestWrapper<App.Request>;
            if (appRequest != null)
            {
                App.ProcessSCMessage message = appRequest.Request.GetSelectionId() == App.Request.SelectionId.ProcessSCMessage ? appRequest.Request.ProcessSCMessage : null;
                Events.Add(string.Format("app {0}: {1}{2}", appRequest.Request.GetSelectionId(), Text(appRequest.Request), message == null ? ""
                    : string.Format(" header = '{0}' body = '{1}'", Encoding.UTF8.GetString(message.header ?? new byte[0]), Encoding.UTF8.GetString(message.body ?? new byte[0]))));
                if (appRequest.Request.GetSelectionId() == App.Request.SelectionId.GetImageById)
                {
                    AnswerImages(sender, new[] { appRequest.Request.GetImageById.imageId }, new[] { appRequest.Request.GetImageById.correlationId });
                }
                else if (appRequest.Request.GetSelectionId() == App.Request.SelectionId.GetImageByIdBulk)
                {
                    AnswerImages(sender, appRequest.Request.GetImageByIdBulk.imageIds, appRequest.Request.GetImageByIdBulk.correlationIds);
                }
                return;
            }
            var wintrvRequest = ((RequestWrapper<Wintrv.Request>)request).Request;
            string channel = sender.Channel.Name;
            Events.Add(string.Format("{0} {1}: {2}", channel, wintrvRequest.GetSelectionId(), Text(wintrvRequest)));
            if (wintrvRequest.GetSelectionId() == Wintrv.Request.SelectionId.GetImageById)
            {
                AnswerImages(new[] { wintrvRequest.GetImageById.imageId }, new[] { wintrvRequest.GetImageById.correlationId });
            }
            else if (wintrvRequest.GetSelectionId() == Wintrv.Request.SelectionId.GetImageByIdBulk)
            {
                AnswerImages(wintrvRequest.GetImageByIdBulk.imageIds.ToArray(), wintrvRequest.GetImageByIdBulk.correlationIds.ToArray());
            }
            if (args.Request.IsOneWay)
            {
                return;
            }
            var response = new ResponseWrapper<Wintrv.Response>(WintrvSchema, "response") { CorrelationId = args.Request.CorrelationId };
            Answer(wintrvRequest, response.Response);
            sender.SendResponse(response);
        }

        private void Answer(Wintrv.Request request, Wintrv.Response response)
        {
            var proxyInfo = new Wintrv.ProxyInfo
            {
                httpProxyPort = int.Parse(Setting("httpport", "18080")),
                hfnProxyPort = int.Parse(Setting("hfnport", "18081")),
                secureProxyPort = int.Parse(Setting("secureport", "18443")),
                webSocketPort = int.Parse(Setting("wsport", "18082"))
            };
            switch (request.GetSelectionId())
            {
                case Wintrv.Request.SelectionId.GetLogLevel:
                    response.GetLogLevel = int.Parse(Setting("loglevel", "3"));
                    break;
                case Wintrv.Request.SelectionId.GetTime:
                    response.GetTime = DateTime.Now.ToOADate();
                    break;
                case Wintrv.Request.SelectionId.GetHttpProxyPort:
                    response.GetHttpProxyPort = proxyInfo.httpProxyPort;
                    break;
                case Wintrv.Request.SelectionId.GetHFNProxyPort:
                    response.GetHFNProxyPort = proxyInfo.hfnProxyPort;
                    break;
                case Wintrv.Request.SelectionId.GetProxyInfo:
                    response.GetProxyInfo = proxyInfo;
                    break;
                case Wintrv.Request.SelectionId.GetEnvironmentInfo:
                    response.GetEnvironmentInfo = new Wintrv.EnvironmentInfo
                    {
                        proxyInfo = proxyInfo,
                        downloadDirectory = Setting("download", Path.GetTempPath()),
                        isLoggedIn = bool.Parse(Setting("loggedin", "true"))
                    };
                    break;
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }

        #endregion

        /// <summary>Goes away: the host sees the terminal go and stops. Returns the host's exit code.</summary>
        public int Close(int timeoutMilliseconds)
        {
            if (_hostConnection != null)
            {
                _hostConnection.Dispose();
            }
            int exitCode = -1;
            if (_host != null)
            {
                if (_host.WaitForExit(timeoutMilliseconds))
                {
                    exitCode = _host.ExitCode;
                }
                else
                {
                    _host.Kill();
                }
            }
            _helperService.Dispose();
            EventBusClient eventBus = _eventBus;
            _eventBus = null;
            if (eventBus != null)
            {
                eventBus.Dispose();
            }
            lock (_appPipes)
            {
                _appPipes.Values.ToList().ForEach(pipe => pipe.Dispose());
            }
            Form window = _window;
            _window = null;
            if (window != null)
            {
                window.Invoke((MethodInvoker)window.Close);
            }
            return exitCode;
        }

        public void Dispose()
        {
            Close(10000);
        }
    }
}
