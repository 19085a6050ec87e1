using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talrotro.Messaging;
using PrideMex.Hosting.Sandbox.Process.Schemas.Wrapper;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Wire = PrideMex.Hosting.Sandbox.Process.Schemas;

namespace PrideMex.Hosting.Sandbox
{
    /// <summary>
    /// Runs sandboxed applications in target processes. The broker (sandbox_wrapper) spawns each
    /// target (Sandbox.exe) under the policy of the version's manifest.pol; the target connects to
    /// the pipe the host serves for it, where the host sends it the calls of the application's
    /// host (channel "process", the sandbox process protocol) and answers its requests of the
    /// repository (channel "repository", the repository service).
    /// </summary>
    internal sealed class SandboxClient
    {
        public const string TargetExe = "Sandbox.exe";
        public const string ProcessChannel = "process";
        public const string RepositoryChannel = "repository";
        private const int StartTimeoutMilliseconds = 60000;

        public static readonly SandboxClient Instance = new SandboxClient();

        private readonly object _lock = new object();
        private readonly Dictionary<SandboxHost, Target> _targets = new Dictionary<SandboxHost, Target>();
        private IBrokerServices _broker;
        private SandboxPolicy _policy;

        /// <summary>The host's end of one target process: the pipe it serves the target on.</summary>
        private sealed class Target : ConnectionServer, IServiceEndPointEventListener, IConnectionServerEventListener, IProcessSCMessage, ISCServiceProvider
        {
            private readonly ManualResetEvent _connected = new ManualResetEvent(false);
            private bool _closing;

            public readonly SandboxHost Host;
            public IServiceEndPoint Process { get; private set; }

            public Target(SandboxHost host, string pipeName)
                : base(new ConnectionInfo
                {
                    Type = ConnectionType.NamedPipe,
                    Mode = ConnectionMode.Server,
                    PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName }
                })
            {
                Host = host;
                ServerEventListener = this;
                set_EventListener(ProcessChannel, this, new SBProcessMsgFactory());
                set_EventListener(RepositoryChannel, new AppRepositoryService(HostingController.Repository), new AppRepServiceMsgFactory());
            }

            protected override bool ConfigChannel(ConfigItem configItem, IConnection connection)
            {
                if (configItem.m_channelName != ProcessChannel)
                {
                    return base.ConfigChannel(configItem, connection);
                }
                Process = connection.CreateChannel(ProcessChannel).CreateServiceEndPoint(configItem.m_serviceMsgFactory);
                Process.EventListener = this;
                return true;
            }

            public bool WaitForTarget()
            {
                return _connected.WaitOne(StartTimeoutMilliseconds);
            }

            /// <summary>Sends the request the filler makes and returns the response; a failed one throws.</summary>
            public Wire.Response Invoke(Action<Wire.Request> fill)
            {
                var request = new SBProcessRequestWrapper();
                fill(request.Request);
                Wire.Response response = ((SBProcessResponseWrapper)Process.InvokeRequest(request)).Response;
                var result = response.Selection as Wire.GenericResult;
                if (result != null && result.resultCode != 0)
                {
                    throw new SandboxException(result.error);
                }
                return response;
            }

            /// <summary>Tells the target to close its application and end; the target goes.</summary>
            public void Close(string cookie)
            {
                _closing = true;
                var request = new SBProcessRequestWrapper();
                request.Request.Dispose = cookie;
                Process.SendOneWayRequest(request);
            }

            public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
            {
                Wire.Request request = ((SBProcessRequestWrapper)args.Request).Request;
                switch (request.GetSelectionId())
                {
                    case Wire.Request.SelectionId.AppClosed:
                        Host.RaiseClosed(EventArgs.Empty);
                        break;
                    case Wire.Request.SelectionId.GetPipeHandle:
                        // No handle crosses processes on Mono: the answer is none, and the target
                        // opens the pipe itself.
                        var response = new SBProcessResponseWrapper { CorrelationId = args.Request.CorrelationId };
                        response.Response.GetPipeHandle = 0;
                        sender.SendResponse(response);
                        break;
                }
            }

            public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
            {
            }

            public void OnConnectionAccepted(ConnectionServer server, IConnection connection)
            {
                _connected.Set();
            }

            /// <summary>The target went away: its application is closed, unless the host closed it.</summary>
            public void OnConnectionRemoved(ConnectionServer server, IConnection connection)
            {
                if (!_closing)
                {
                    Host.RaiseClosed(EventArgs.Empty);
                }
            }

            public void OnError(ConnectionServer server, Exception error)
            {
                Logger.LogException(error);
            }

            #region The SC messages and images of the application, sent on to the target

            public object GetService(string service)
            {
                return service == "IProcessSCMessage" ? this : null;
            }

            public void ProcessSCMessage(byte[] header, byte[] data)
            {
                Invoke(r => r.ProcessSCMessage = new Wire.ProcessSCMessageRequest { appCookie = Host.ApplicationCookie, header = header, data = data });
            }

            public void ProcessImageById(uint imageId, uint cookie, string imagePath, string errorMessage)
            {
                Invoke(r => r.ProcessImageById = new Wire.ProcessImageByIdRequest
                {
                    appCookie = Host.ApplicationCookie, imageId = (int)imageId, cookie = (int)cookie, imagePath = imagePath ?? "", errorMessage = errorMessage ?? ""
                });
            }

            #endregion
        }

        private Target TargetOf(SandboxHost host)
        {
            lock (_lock)
            {
                return _targets[host];
            }
        }

        /// <summary>
        /// Reads the policy the next target is spawned under; a file whose hash is not the one
        /// the version's manifest records is refused. The broker starts with the first policy.
        /// </summary>
        public void Initialize(string policyFile, byte[] hash)
        {
            var policy = new SandboxPolicy(policyFile, hash);
            lock (_lock)
            {
                _policy = policy;
                if (_broker == null)
                {
                    var broker = new SandboxInterface();
                    Check(broker.InitBroker(), "InitBroker");
                    _broker = broker;
                }
            }
        }

        /// <summary>Spawns the target process of the application, and has it create the application's host.</summary>
        public void Create(SandboxHost host, CreateAppArgs appArgs, ApplicationDescription description)
        {
            var target = new Target(host, "sandbox-" + host.ApplicationCookie);
            target.Start();
            lock (_lock)
            {
                ITargetPolicy policy;
                Check(_broker.CreatePolicy(out policy), "CreatePolicy");
                _policy.CopyTo((TargetPolicy)policy);
                var process = new PROCESSINFORMATION();
                string commandLine = string.Format("/hostsvc:{0}", "sandbox-" + host.ApplicationCookie);
                var helperService = WintrvHelperSvcWrapper.WintrvHelperSvc as WintrvServiceProxy;
                if (helperService != null)
                {
                    commandLine += " /wintrvsvc:" + helperService.PipeName;
                }
                Check(_broker.SpawnTarget(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TargetExe), commandLine, policy, ref process), "SpawnTarget");
                Logger.WriteLine(ILoggingLevel.Info, "Sandbox target {0} spawned for {1}", process.dwProcessId, host.ApplicationCookie);
                _targets[host] = target;
            }
            if (!target.WaitForTarget())
            {
                target.Dispose();
                throw new SandboxException("The sandbox target did not connect to " + host.ApplicationCookie);
            }
            target.Invoke(r => r.Create = new Wire.CreateRequest
            {
                applicationCookie = host.ApplicationCookie,
                appArgs = SandboxWire.ToWire(appArgs),
                description = SandboxWire.ToWire(description)
            });
        }

        public void SetAppInitArgs(SandboxHost host, object[,] additionalArgs, object svcProviderIn, ProcessSCMessageWrapper processSCMessageWrapper)
        {
            Target target = TargetOf(host);
            var messages = new List<Wire.Message>();
            for (int i = 0; additionalArgs != null && i < additionalArgs.GetLength(0); i++)
            {
                messages.Add(new Wire.Message { header = (byte[])additionalArgs[i, 0], body = (byte[])additionalArgs[i, 1] });
            }
            target.Invoke(r => r.SetAppInitArgs = new Wire.SetAppInitArgsRequest { applicationCookie = host.ApplicationCookie, additionalArgs = messages });
            processSCMessageWrapper.InitScServiceProviderWrapper(target);
        }

        public void CreateApplication(SandboxHost host, ApplicationDescription appDescription, bool streaming, int timeout, DateTime userTime)
        {
            TargetOf(host).Invoke(r => r.CreateApplication = new Wire.CreateApplicationRequest
            {
                applicationCookie = host.ApplicationCookie,
                appDescription = SandboxWire.ToWire(appDescription),
                streaming = streaming,
                timeout = timeout,
                userTime = userTime.Ticks
            });
        }

        public void DisplayError(SandboxHost host, ApplicationDescription appDescription, Exception error)
        {
            TargetOf(host).Invoke(r => r.DisplayError = new Wire.DisplayErrorRequest
            {
                applicationCookie = host.ApplicationCookie,
                appDescription = SandboxWire.ToWire(appDescription),
                innerException = error.ToString(),
                errorMsg = error.Message
            });
        }

        public CreatePropertyInfo CreatePropertiesWindow(SandboxHost host, IntPtr parentHandle)
        {
            Wire.CreatePropertyInfo info = TargetOf(host).Invoke(r => r.CreatePropertiesWindow = new Wire.CreatePropertiesWindowRequest
            {
                applicationCookie = host.ApplicationCookie,
                parentHandle = parentHandle.ToInt32()
            }).CreatePropertiesWindow;
            return new CreatePropertyInfo((CreatePropertyStatus)info.status, info.height, info.width);
        }

        public void CreateAppCommunicationComponent(SandboxHost host, CreateAppArgs appArgs)
        {
            TargetOf(host).Invoke(r => r.CreateAppCommunicationComponent = new Wire.CreateAppCommunicationComponentRequest
            {
                applicationCookie = host.ApplicationCookie,
                appArgs = SandboxWire.ToWire(appArgs)
            });
        }

        /// <summary>Closes the application: the target ends, and the host stops serving its pipe.</summary>
        public void Dispose(SandboxHost host)
        {
            Target target;
            lock (_lock)
            {
                if (!_targets.TryGetValue(host, out target))
                {
                    return;
                }
                _targets.Remove(host);
            }
            try
            {
                target.Close(host.ApplicationCookie);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(5000);
                target.Dispose();
            });
        }

        private static void Check(int hresult, string call)
        {
            if (hresult < 0)
            {
                throw new SandboxException(string.Format("The broker's {0} failed with 0x{1:X8}", call, hresult));
            }
        }
    }

    /// <summary>A sandbox call that failed.</summary>
    [Serializable]
    public sealed class SandboxException : ApplicationException
    {
        public SandboxException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The launch arguments and description as the sandbox process protocol carries them.</summary>
    internal static class SandboxWire
    {
        public static Wire.CreateAppArgs ToWire(CreateAppArgs appArgs)
        {
            return new Wire.CreateAppArgs
            {
                appInstanceId = appArgs.AppInstanceId,
                uiThreadId = (int)appArgs.UIThreadID,
                splashWnd = (int)appArgs.SplashWnd,
                progId = appArgs.ProgId,
                blurContextId = appArgs.BlurContextId ?? "",
                arguments = appArgs.Arguments ?? "",
                hWndParent = appArgs.HWndParent.ToInt32(),
                language = appArgs.Language ?? "",
                launchMode = appArgs.LaunchMode ?? "",
                security1 = appArgs.Security1 ?? "",
                security2 = appArgs.Security2 ?? "",
                userTime = appArgs.UserTime.Ticks,
                keyboardType = appArgs.KeyboardType ?? "",
                colorPalette = (appArgs.ColorPalette ?? new uint[0]).Select(c => (int)c).ToList(),
                blurPort = appArgs.BlurPort,
                blurCookie = appArgs.BlurCookie,
                isCustomStudy = appArgs.IsCustomStudy,
                isBlurApp = appArgs.IsBlurApp,
                isSilverlightApp = appArgs.IsSilverlightApp,
                isDualInterfaceApp = appArgs.IsDualInterfaceApp,
                isOfficeApp = appArgs.IsOfficeApp,
                isOfficeUiLessApp = appArgs.IsOfficeUiLessApp,
                IsBlurCustomStudy = appArgs.IsBlurCustomStudy,
                inputProperties = appArgs.InputProperties.Keys.Cast<object>()
                    .Select(k => new Wire.InputProperty { name = Convert.ToString(k), value = Convert.ToString(appArgs.InputProperties[k]) ?? "" })
                    .ToList()
            };
        }

        public static CreateAppArgs FromWire(Wire.CreateAppArgs a)
        {
            var inputProperties = new Dictionary<string, object>();
            foreach (Wire.InputProperty property in a.inputProperties)
            {
                inputProperties[property.name] = property.value;
            }
            return new CreateAppArgs((uint)a.uiThreadId, (uint)a.splashWnd, a.progId, a.blurContextId, a.arguments, (IntPtr)a.hWndParent,
                a.language, a.launchMode, a.security1, a.security2, a.keyboardType, new DateTime(a.userTime),
                a.colorPalette.Select(c => (uint)c).ToArray(), inputProperties, a.isCustomStudy, a.isBlurApp, a.isSilverlightApp,
                a.isOfficeApp, a.isOfficeUiLessApp, a.isDualInterfaceApp, a.appInstanceId, a.blurPort, a.blurCookie)
            {
                IsBlurCustomStudy = a.IsBlurCustomStudy
            };
        }

        public static Wire.ApplicationDescription ToWire(ApplicationDescription description)
        {
            return new Wire.ApplicationDescription
            {
                progId = description.ProgId,
                version = description.Version.ToString(),
                name = description.Name ?? "",
                localDirectory = description.LocalDirectory,
                isDevApp = description.IsDevApp
            };
        }
    }
}
