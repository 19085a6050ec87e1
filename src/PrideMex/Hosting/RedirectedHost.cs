using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Talrotro.Messaging;
using PrideMex.Hosting.Schemas.Wrapper;
using PrideMex.Hosting.ValueObjects;
using PrideMex.Util;
using Msg = PrideMex.Hosting.Service.ScHostingService.Msg;

namespace PrideMex.Hosting
{
    /// <summary>
    /// An application redirected to a host process of its own (startup options MODE:OOP...). This
    /// host starts that host with the startup parameters and its own settings, and is its terminal
    /// for the application: it sends it the create request (out-of-panel XML, or a launch with
    /// arguments and SC properties), hears when the application is
    /// destroyed there, and ends it by going away.
    /// </summary>
    internal sealed class RedirectedHost : IServiceEndPointEventListener, IDisposable
    {
        private const string ServiceSchemaName = "ScHostingService.xsd";

        private readonly Process _process;
        private readonly Connection _connection;
        private readonly IServiceEndPoint _service;
        private readonly Action _destroyed;

        /// <param name="hostArgs">the settings of this host the other one shares (repository, terminal, log)</param>
        /// <param name="destroyed">called when the application is destroyed in the other host</param>
        public RedirectedHost(StartupParameters startupParameters, IEnumerable<string> hostArgs, Action destroyed)
        {
            _destroyed = destroyed;
            string pipeName = "pridemex-redirect-" + Guid.NewGuid().ToString("N");
            string exe = Assembly.GetEntryAssembly().Location;
            string args = string.Join(" ", new[] { startupParameters.ToString(), "/hostsvc:" + pipeName }.Concat(hostArgs).Select(Quote));
            // Under Mono an assembly is started through the runtime.
            _process = Type.GetType("Mono.Runtime") != null
                ? Process.Start(new ProcessStartInfo("mono", Quote(exe) + " " + args) { UseShellExecute = false })
                : Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false });
            Logger.WriteLine(ILoggingLevel.Info, "Host {0} started with {1}", _process.Id, startupParameters);

            var info = new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName }
            };
            for (int attempt = 0; ; attempt++)
            {
                var connection = new Connection(info);
                IServiceEndPoint service = connection.GetPassthroughChannel().CreateServiceEndPoint(new ServiceMsgFactory<Msg.Request, Msg.Response>(ServiceSchemaName, "request"));
                service.EventListener = this;
                try
                {
                    connection.EndConnect(connection.BeginConnect(true, null, null));
                    _connection = connection;
                    _service = service;
                    return;
                }
                catch (Exception)
                {
                    connection.Dispose();
                    if (attempt == 300 || _process.HasExited)
                    {
                        throw new ApplicationException("The host started with " + startupParameters + " does not serve " + pipeName);
                    }
                    Thread.Sleep(100);
                }
            }
        }

        private static string Quote(string arg)
        {
            return arg.Contains(" ") ? "\"" + arg + "\"" : arg;
        }

        /// <summary>Has the other host create the application from the out-of-panel XML.</summary>
        public void CreateOutOfPanel(string applicationId, string xml, DateTime userTime, uint uiThreadId)
        {
            var request = new RequestWrapper<Msg.Request>(ServiceSchemaName, "request");
            request.Request.CreateSmartClientApplicationOutOfPanel = new Msg.CreateSmartClientApplicationOutOfPanelRequest
            {
                applicationId = applicationId,
                xml = xml,
                userTime = userTime.ToOADate(),
                uiThreadId = (int)uiThreadId
            };
            Msg.GenericResult result = ((ResponseWrapper<Msg.Response>)_service.InvokeRequest(request)).Response.CreateSmartClientApplicationOutOfPanel;
            if (result.resultCode != 0)
            {
                throw new ApplicationException(result.error);
            }
        }

        /// <summary>Has the other host create the application with the launch's arguments and messages.</summary>
        public void CreateApplication(string applicationId, CreateAppArgs appArgs, object[,] additionalMessages)
        {
            var request = new RequestWrapper<Msg.Request>(ServiceSchemaName, "request");
            request.Request.CreateSmartClientApplication = new Msg.CreateSmartClientApplicationRequest
            {
                applicationId = applicationId,
                uiThreadId = (int)appArgs.UIThreadID,
                progId = appArgs.ProgId,
                arguments = appArgs.Arguments,
                hWndParent = appArgs.HWndParent.ToInt32(),
                language = appArgs.Language ?? "",
                launchMode = appArgs.LaunchMode ?? "",
                security1 = appArgs.Security1 ?? "",
                security2 = appArgs.Security2 ?? "",
                userTime = appArgs.UserTime.ToOADate(),
                keyboardType = appArgs.KeyboardType ?? "",
                colorPalette = (appArgs.ColorPalette ?? new uint[0]).Select(c => (int)c).ToList(),
                additionalMessages = Enumerable.Range(0, additionalMessages.GetLength(0))
                    .Select(i => new Msg.Message { header = (byte[])additionalMessages[i, 0], body = (byte[])additionalMessages[i, 1] }).ToList()
            };
            Msg.GenericResult result = ((ResponseWrapper<Msg.Response>)_service.InvokeRequest(request)).Response.CreateSmartClientApplication.result;
            if (result.resultCode != 0)
            {
                throw new ApplicationException(result.error);
            }
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            if (((RequestWrapper<Msg.Request>)args.Request).Request.GetSelectionId() == Msg.Request.SelectionId.ApplicationDestroyed)
            {
                _destroyed();
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }

        /// <summary>
        /// Goes away, and the other host, whose terminal this is, goes with its application; one
        /// that has not gone within 20 seconds is ended.
        /// </summary>
        public void Dispose()
        {
            _connection.Dispose();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (!_process.WaitForExit(20000))
                {
                    _process.Kill();
                }
            });
        }
    }
}
