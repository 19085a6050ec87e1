// Stand-in for the Silverlight host process (blpslhosts.exe), which is another program and not
// part of this product; SilverlightApp.cs plays the Silverlight application it runs.
// SilverHostController starts it next to the host as
//
//   blpslhosts.exe /PipeName:<name> /LogFile:"<file>" ... /ParentProcess:<id>
//
// It serves the pipe "Talrotro::Silverlight::Host::<name>" with the controller's frames: requests
// are type, id and UTF-8 content; answers, and the stand-in's own file requests, are id, type (the
// request's plus 100 for an answer), status and content. Create asks the controller for the file
// its Source names, opens a window and starts the application with its initParams (a missing file
// is answered with the HRESULT of a missing file); Destroy stops the application; AppStarted and
// WriteLog go to the log file (its backslashes read as Windows reads them); Shutdown ends the
// process, as does the end of the parent process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Talrotro.Messaging;
using Talrotro.Util;

namespace SilverlightHost
{
    class Program : IConnectionEventListener, IConnectionServerEventListener
    {
        private const uint Create = 2, Destroy = 3, Shutdown = 4, AppStarted = 5, RequestFile = 6, WriteLog = 7, Answer = 100;
        /// <summary>HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND).</summary>
        private const int FileNotFound = unchecked((int)0x80070002);

        private static string _logFile, _pipeName;
        private readonly Dictionary<uint, TaskCompletionSource<byte[]>> _fileRequests = new Dictionary<uint, TaskCompletionSource<byte[]>>();
        private readonly Dictionary<string, KeyValuePair<Form, SilverlightApp>> _instances = new Dictionary<string, KeyValuePair<Form, SilverlightApp>>();
        private IConnection _controller;
        private Control _ui;
        private long _nextId;

        static int Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args.Where(a => a.StartsWith("/") && a.Contains(':')))
            {
                options[arg.Substring(1, arg.IndexOf(':') - 1)] = arg.Substring(arg.IndexOf(':') + 1).Trim('"');
            }
            _logFile = options["LogFile"].Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(_logFile));
            _pipeName = options["PipeName"];
            Log(string.Format("started as process {0}: {1}", Process.GetCurrentProcess().Id, string.Join(" ", args)));

            var program = new Program();
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                program._ui = new Control();
                program._ui.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();

            var server = new ConnectionServer(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Server,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = "Talrotro::Silverlight::Host::" + _pipeName }
            });
            server.ServerEventListener = program;
            server.set_EventListener(program);
            server.Start();

            int parent = int.Parse(options["ParentProcess"]);
            while (IsRunning(parent))
            {
                Thread.Sleep(500);
            }
            Log("the parent process has ended");
            return 0;
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                return !Process.GetProcessById(processId).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>A line of the log, which the host processes share, marked with the pipe's name.</summary>
        public static void Log(string text)
        {
            lock (typeof(Program))
            {
                File.AppendAllText(_logFile, string.Format("{0:HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, _pipeName, text, Environment.NewLine));
            }
        }

        public void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs args)
        {
            uint type, id;
            byte[] content;
            using (InMsgStream msg = args.MsgStream)
            {
                type = msg.ReadUInt32();
                id = msg.ReadUInt32();
                content = new byte[msg.Remaining];
                if (content.Length > 0)
                {
                    msg.ReadBytes(content, 0, content.Length);
                }
            }
            _controller = sender;
            string text = Encoding.UTF8.GetString(content);
            switch (type)
            {
                case Create:
                    ThreadPool.QueueUserWorkItem(_ => CreateInstance(id, text));
                    break;
                case Destroy:
                    DestroyInstance(text.Substring(text.IndexOf('=') + 1));
                    Send(id, Destroy + Answer, 0, content);
                    break;
                case AppStarted:
                    Log("application started: " + text);
                    Send(id, AppStarted + Answer, 0, content);
                    break;
                case WriteLog:
                    int level = text.LastIndexOf("|LogLevel=", StringComparison.Ordinal);
                    Log(string.Format("log (level {0}): {1}", text.Substring(level + 10), text.Substring(11, level - 11)));
                    break;
                case RequestFile + Answer:
                    TaskCompletionSource<byte[]> request;
                    lock (_fileRequests)
                    {
                        request = _fileRequests[id];
                        _fileRequests.Remove(id);
                    }
                    request.SetResult(content.Length == 0 ? null : content);
                    break;
                case Shutdown:
                    Log("shutdown");
                    Send(id, Shutdown + Answer, 0, null);
                    Environment.Exit(0);
                    break;
            }
        }

        /// <summary>
        /// Loads the file the Source names ("app/" and the application's file), shows a window
        /// for the instance, answers, and starts the application with its initParams.
        /// </summary>
        private void CreateInstance(uint id, string content)
        {
            Dictionary<string, string> args = content.Split('|').Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => a[1]);
            string instanceId = args["InstanceId"];
            string source = args["Source"].Substring(args["Source"].IndexOf('/') + 1);
            byte[] package = GetFile(source);
            if (package == null)
            {
                Log(string.Format("create {0}: no file {1}", instanceId, source));
                Send(id, Create + Answer, FileNotFound, null);
                return;
            }
            Log(string.Format("create {0}: loaded {1} ({2} bytes)", instanceId, source, package.Length));
            var window = (Form)_ui.Invoke((Func<Form>)(() =>
            {
                var form = new Form { Text = args["AppId"], ShowInTaskbar = false };
                if (bool.Parse(args["WindowShow"]))
                {
                    form.Show();
                }
                return form;
            }));
            var app = new SilverlightApp(args["initParams"]);
            lock (_instances)
            {
                _instances[instanceId] = new KeyValuePair<Form, SilverlightApp>(window, app);
            }
            Send(id, Create + Answer, 0, Encoding.UTF8.GetBytes(string.Format("InstanceId={0}|Window={1}", instanceId, (int)window.Handle)));
            app.Start();
        }

        private void DestroyInstance(string instanceId)
        {
            KeyValuePair<Form, SilverlightApp> instance;
            lock (_instances)
            {
                if (!_instances.TryGetValue(instanceId, out instance))
                {
                    return;
                }
                _instances.Remove(instanceId);
            }
            instance.Value.Stop();
            _ui.BeginInvoke((Action)instance.Key.Close);
            Log("destroy " + instanceId);
        }

        /// <summary>Asks the controller for a file of the application; null when it has none.</summary>
        private byte[] GetFile(string path)
        {
            var request = new TaskCompletionSource<byte[]>();
            // Counted down from the top: the controller counts its own ids up from 1, and an
            // answer's id ends the controller's request of that id.
            uint id = (uint)Interlocked.Decrement(ref _nextId);
            lock (_fileRequests)
            {
                _fileRequests[id] = request;
            }
            Send(id, RequestFile, 0, Encoding.UTF8.GetBytes(path));
            return request.Task.Result;
        }

        private void Send(uint id, uint type, int status, byte[] content)
        {
            using (var msg = new OutMsgStream())
            {
                msg.WriteUInt32(id);
                msg.WriteUInt32(type);
                msg.WriteInt32(status);
                if (content != null)
                {
                    msg.WriteBytes(content, 0, content.Length);
                }
                msg.Finish();
                _controller.Write(msg);
            }
        }

        public void OnConnectionAccepted(ConnectionServer server, IConnection connection)
        {
        }

        public void OnConnectionRemoved(ConnectionServer server, IConnection connection)
        {
        }

        public void OnError(ConnectionServer server, Exception error)
        {
            Log("error: " + error.Message);
        }
    }
}
