// Stand-in for the Office add-in, which runs inside Excel and is not part of this product. As the
// add-in does, it runs the Office host (EntryPoint.AddInHostMain), here in a process of its own
// ("OfficeAddIn.exe /host ..."), and talks to it over the host's pipe with the messages of
// OfficeHost.xsd (the host's ExcelAddIn events come inside SendMessage); it reports what the host
// sends it. The terminal's helper service, which the host asks whether the user is logged in, is
// a TerminalStandIn.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Talrotro;
using Talrotro.Messaging;
using PrideMex.Hosting.Office;
using Terminal;

namespace OfficeAddIn
{
    public sealed class OfficeAddInStandIn : IServiceEndPointEventListener, IDisposable
    {
        private readonly string _hostPipe = "addin-" + Guid.NewGuid().ToString("N") + "-officehost";
        private Process _host;
        private Connection _connection;
        private IServiceEndPoint _endPoint;

        /// <summary>The terminal's helper service; what the host sends the add-in goes to its Events too.</summary>
        public readonly TerminalStandIn Terminal;

        /// <param name="settings">the settings of the terminal's helper service (see TerminalStandIn)</param>
        public OfficeAddInStandIn(Dictionary<string, string> settings)
        {
            Terminal = new TerminalStandIn(settings);
        }

        /// <summary>Starts the Office host with the pipe names and the given arguments, and connects to it.</summary>
        public void StartHost(IEnumerable<string> hostArgs)
        {
            var args = new List<string> { "\"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfficeAddIn.exe") + "\"", "/host", "/hostsvc:" + _hostPipe, "/wintrvsvc:" + Terminal.HelperPipe };
            args.AddRange(hostArgs.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a));
            _host = Process.Start(new ProcessStartInfo("mono", string.Join(" ", args)) { UseShellExecute = false });
            _endPoint = TerminalStandIn.Connect(_hostPipe, _host, new OfficeHostMsgFactory(), this, out _connection);
        }

        /// <summary>
        /// Sends the message a line describes: the selection of OfficeHost.xsd's TopLevelMessage,
        /// then field=value pairs (see TerminalStandIn.Fill); SendMessage's data is UTF-8 text.
        /// </summary>
        public void Send(string line)
        {
            var request = new OfficeHostRequestWrapper();
            TerminalStandIn.Fill(request.Message, line);
            _endPoint.SendOneWayRequest(request);
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            TopLevelMessage message = ((OfficeHostRequestWrapper)args.Request).Message;
            if (message.GetSelectionId() == TopLevelMessage.SelectionId.SendMessage && message.SendMessage.schema == OfficeController.AddInSchema)
            {
                var addInEvent = new PrideMex.Hosting.Office.ExcelAddIn.TopLevelMessage();
                CodecUtil.BerDecode(addInEvent, message.SendMessage.data);
                Terminal.Events.Add(string.Format("addin {0}: {1}", addInEvent.GetSelectionId(), TerminalStandIn.Text(addInEvent)));
                return;
            }
            Terminal.Events.Add(string.Format("addin {0}: {1}", message.GetSelectionId(), TerminalStandIn.Text(message)));
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }

        /// <summary>Goes away: the host sees the add-in go and stops. Returns the host's exit code.</summary>
        public int Close(int timeoutMilliseconds)
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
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
            Terminal.Close(0);
            return exitCode;
        }

        public void Dispose()
        {
            Close(10000);
        }
    }
}
