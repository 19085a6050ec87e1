/*
 * Launches a separate Silverlight host executable and talks to it over a named pipe using binary
 * request and response frames. Start picks the executable: the native one if present, otherwise a
 * virtual one chosen from SLVersion. It passes the host a fresh GUID pipe name on its command
 * line. SendWhenReady relaunches the process when needed and opens the client pipe on the first
 * send. Requests that carry state are remembered in _correlatedMessages by id, so
 * OnMsgStreamArrived and ProcessMessage can hand each response back to the SilverApplicationHost
 * that asked; process exits and non-zero response statuses are both reported through HostFailed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Talrotro.Messaging;
using PrideMex.Util;
using Talrotro.Util;

namespace PrideMex.Hosting.Silverlight
{
    /// <summary>
    /// The controller is its own pipe listener: arriving frames come in through OnMsgStreamArrived
    /// and pipe errors through OnError.
    /// </summary>
    public class SilverHostController: IConnectionEventListener, IConnectionStatusEventListener, IDisposable
    {
        /// <summary>
        /// Each response code is its request code plus 100, e.g. RequestShutdown 4 is answered by
        /// ResponseShutdown 104. RequestFile goes the other way: the host sends it and receives
        /// ResponseRequestFile back.
        /// </summary>
        private enum MsgType: uint
        {
            RequestCreateInstance = 2,
            RequestDestroyInstance = 3,
            RequestShutdown = 4,
            RequestAppStarted = 5,
            RequestFile = 6,
            WriteLog = 7,
            ResponseCreateInstance = 102,
            ResponseDestroyInstance = 103,
            ResponseShutdown = 104,
            ResponseAppStarted = 105,
            ResponseRequestFile = 106,
        }

        /// <summary>
        /// Bits of the registry flags read in the constructor. A clear verbose bit adds
        /// /VerboseLogging:False to the command line. A set splash bit makes CreateInstance send
        /// SplashScreen=True.
        /// </summary>
        const uint SlFlagsVerboseLogging = 0x00000001;
        const uint SlFlagsSplashScreen = 0x00000002;
        /// <summary>
        /// A relative name, so StreamReader resolves it against the process's current directory.
        /// </summary>
        private const string XENO_BLACKLIST_FILES_FILENAME = "vm_fl_blist.dat";
        /// <summary>
        /// A new GUID per controller, so each launched host gets its own control pipe; it appears
        /// as /PipeName on the command line and inside the client pipe name in SendWhenReady.
        /// </summary>
        private readonly string _pipeName;
        private readonly uint _slFlags;

		private SilverApplicationHost _slAppHost;
        private Process _hostProcess;

        /// <summary>
        /// Starts at 0 and is only ever incremented before use, so the first id handed out is 1 and
        /// 0 stays free for sends that need no correlation.
        /// </summary>
        private long _nextMsgId;
        private IConnection _connection; 
        /// <summary>
        /// Maps a request id to the object waiting for its response. SendMessage fills it and
        /// ProcessMessage removes entries; every access locks the dictionary itself.
        /// </summary>
        private readonly Dictionary<uint, object> _correlatedMessages = new Dictionary<uint, object>();

        /// <summary>
        /// Created only by Shutdown when given a positive timeout, and set by a ResponseShutdown
        /// frame so that Shutdown can stop waiting early.
        /// </summary>
        private ManualResetEvent _shutDownWaitEvent;

        // Silverlight version
        private static uint _slVer = 0x0000000002;
        /// <summary>
        /// Static, so all controllers share it. The low byte is the target revision and the next
        /// byte is the fallback revision used by GetVirtualFilePath; the default 2 means revision 2
        /// with fallback 0.
        /// </summary>
        public static uint SLVersion
        {
            get
            {
                return SilverHostController._slVer;
            }
            set
            {
                SilverHostController._slVer = value;
            }
        }

        private const uint TargetVersionMask = 0xFF;
        private const uint FallbackVersionMask = 0xFF00;

        // Silverlight mode 
        private static uint _slMode;
        public static uint SLMode
        {
            get { return SilverHostController._slMode; }
            set { SilverHostController._slMode = value; }
        }

        // Is Silverlight in Virtual Mode
        private bool _isVirtualMode;
        /// <summary>
        /// Constant true; Start only uses it to print "Tcp" in its log line.
        /// </summary>
        public static bool IsTcpPolicyServer
        {
            get { return true; }
        }
        /// <summary>
        /// Set by Start: true when the launched executable is not the native blpslhosts host.
        /// </summary>
        public bool IsVirtualMode
        {
            get { return _isVirtualMode; }
        }

        /// <summary>
        /// Raised with the exit code as the first code when the host process exits. Raised with the
        /// status as the second code when a response carries a non-zero status.
        /// </summary>
        public event EventHandler<HostFailedEventArgs> HostFailed;


        /// <summary>
        /// The flags are read once here. host may be null, as StartSilverlightHostProcess passes
        /// it; the stored host is used only when answering RequestFile.
        /// </summary>
        public SilverHostController(SilverApplicationHost host)
        {
            _pipeName = Guid.NewGuid().ToString();
            _slFlags = TalrotroWin32Registry.GetSLFlags();
            _slAppHost = host;
        }

		/// <summary>
		/// The controller is not kept, so nothing here can later send to, or shut down, the process
		/// it launches.
		/// </summary>
		public static void StartSilverlightHostProcess()
		{
			SilverHostController hostController = new SilverHostController(null);

			hostController.Start();
		}

        /// <summary>
        /// Nulling the field makes the next SendWhenReady create and connect a new pipe.
        /// </summary>
        public void CloseConnection()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// Interlocked gives concurrent callers distinct ids.
        /// </summary>
        private uint NextMessageId
        {
            get { return (uint)Interlocked.Increment(ref _nextMsgId); }
        }

        /// <summary>
        /// Uses a zero timeout, so no wait handle is created and shutdown does not wait for the
        /// host's reply; a handle left from an earlier timed Shutdown is released afterwards.
        /// </summary>
        public void Dispose()
        {
            Shutdown(TimeSpan.Zero);
            if (_shutDownWaitEvent != null)
            {
                _shutDownWaitEvent.Close();
                _shutDownWaitEvent = null;
            }
        }

        /// <summary>
        /// Returns at once while a launched process is still running, so every send can call it
        /// safely; after the process exits, the next call launches a new one.
        /// </summary>
        private void Start()
        {
            if(_hostProcess!=null&&!_hostProcess.HasExited)
            {
                return;
            }
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = GetHostExePath();
            startInfo.Arguments = string.Empty;
            if (!string.IsNullOrEmpty(startInfo.FileName))
            {
                // The upper-cased name without its extension decides the mode. BLPSLHOSTS is
                // native. Any other name is virtual, and its version goes into the
                // SLVirtualVersion variable of this process's environment, which the started child
                // inherits.
                string SLExeFileName = Path.GetFileNameWithoutExtension(startInfo.FileName).ToUpper();
                if (SLExeFileName != "BLPSLHOSTS")
                {
                    // Example: BLPSLHOST_5.1.2 gives 5.1.2. A name with no '_' makes IndexOf
                    // return -1, so the whole name is used.
                    string SLVirtualVersion = SLExeFileName == "BLPSLHOST" ? "3.0.50106.0" : SLExeFileName.Substring(SLExeFileName.IndexOf('_') + 1);
                    Environment.SetEnvironmentVariable("SLVirtualVersion", SLVirtualVersion);
                    Logger.WriteLine(ILoggingLevel.Info, "Silverlight Version value set {0}, SLVirtualVersion used:{1}, File path:{2}, Policy Server Mode:{3}", SLVersion, Environment.GetEnvironmentVariable("SLVirtualVersion"), startInfo.FileName,SilverHostController.IsTcpPolicyServer?"Tcp":"Http");
                    // Only virtual hosts receive the blacklist arguments.
                    startInfo.Arguments += BuildXenoBlacklistArguments();
                    _isVirtualMode = true;
                }
                else
                {
                    _isVirtualMode = false;
                    Logger.WriteLine(ILoggingLevel.Info, "Using native version of Silverlight");

                }
            }
			// The pipe, log and proxy arguments are appended in every mode.
			startInfo.Arguments += BuldStartArguments();
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			_hostProcess=Process.Start(startInfo);
            // The handler is attached before raising is enabled. Shutdown disables raising first,
            // so a deliberate stop does not reach OnHostProcessExited.
            _hostProcess.Exited += OnHostProcessExited;
            _hostProcess.EnableRaisingEvents = true;
        }

        /// <summary>
        /// For a list file with lines a and b this yields " /XBlackWhiteList=a;b ". For a missing
        /// or empty file it yields just " ". The trailing space keeps it apart from the start
        /// arguments appended after it.
        /// </summary>
        private String BuildXenoBlacklistArguments()
        {
            StringBuilder args = new StringBuilder();
            try
            {
                String blackListFileName = GetLinesFromFile(XENO_BLACKLIST_FILES_FILENAME);
                if (!String.IsNullOrEmpty(blackListFileName))
                {
                    args.Append(" /XBlackWhiteList=");
                    args.Append(blackListFileName);
                }
                args.Append(" ");
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return args.ToString();
        }

        /// <summary>
        /// Joins lines with ';' and stops at the first empty line, so anything after a blank line
        /// is dropped. A file that cannot be opened or read is logged, and the lines gathered so
        /// far are returned (empty if opening failed).
        /// </summary>
        private String GetLinesFromFile(String stFileName)
        {
            StringBuilder builder = new StringBuilder();

            try
            {
                using (TextReader reader = new StreamReader(stFileName))
                {
                    string sLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(sLine))
                    {
                        builder.Append(sLine);
                        sLine = reader.ReadLine();
                        if (!string.IsNullOrEmpty(sLine))
                        {
                            builder.Append(";");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return builder.ToString();
        }

        /// <summary>
        /// The result begins with "/PipeName:" and no leading space, which is why every fragment
        /// Start adds before it ends with a space.
        /// </summary>
        private string BuldStartArguments()
        {
			StringBuilder args = new StringBuilder();
			args.Append("/PipeName:");
            args.Append(_pipeName);
			args.Append( " /LogFile:\"");
            // The host log goes to Talrotro\Log under the current user's temp folder.
            args.Append(Path.Combine(Path.GetTempPath(), @"Talrotro\Log\blpslhost.log"));
			args.Append('\"');

			args.Append( " /ProxyServer:127.0.0.1 /ProxyPort:");
			args.Append((int)(WintrvHelperSvcWrapper.GetHttpProxyPort()) );

			args.Append(" /ProxyServer:127.0.0.1 /HFNProxyPort:");
			args.Append((int)(WintrvHelperSvcWrapper.GetHFNProxyPort()));

            args.Append( " /SProxyServer:127.0.0.1 /SProxyPort:");
            args.Append((int)Util.ConfigSettings.Instance.UserTerminal.ProxyPort);
            // The option is added only when the verbose bit 0x1 is clear; with the bit set, no
            // verbose option is passed at all.
            if (((SlFlagsVerboseLogging) & (_slFlags)) == 0)
            {
			    args.Append(" /VerboseLogging:False");
            }
			args.Append(" /ParentProcess:");
			args.Append(Process.GetCurrentProcess().Id);
		    return args.ToString();
		}

        /// <summary>
        /// Gives the same version label Start would use, without launching anything: empty when no
        /// host is found, "Native" for the native host, otherwise the virtual version derived from
        /// the file name.
        /// </summary>
        public static string GetSilverlightVersion()
        {
            // check settings
            uint SLFlags = TalrotroWin32Registry.GetSLFlags();
            string slHostPath = GetHostExePath();
            if (string.IsNullOrEmpty(slHostPath))
            {
                return string.Empty;
            }

            string slHostFilename = Path.GetFileNameWithoutExtension(slHostPath).ToUpper();
            if (slHostFilename == "BLPSLHOSTS")
            {
                return "Native";
            }
            if (slHostFilename == "BLPSLHOST")
            {
                return "3.0.50106.0";
            }
            else
            {
                return slHostFilename.Substring(slHostFilename.IndexOf('_') + 1);
            }
        }

        /// <summary>
        /// A native blpslhosts.exe next to this assembly wins. Otherwise a virtual host is picked
        /// by revision, and null means none was found.
        /// </summary>
        private static string GetHostExePath()
        {
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string nativePath = Path.Combine(location, "blpslhosts.exe");
            if (File.Exists(nativePath))
            {
                return nativePath;
            }
            return GetVirtualFilePath(location);
        }

        /// <summary>
        /// Example: SLVersion 0x0305 tries revision 5, then revision 3. The default 2 tries
        /// revision 2, then revision 0, which is the plain blpslhost.exe.
        /// </summary>
        private static string GetVirtualFilePath(string location)
        {
            uint targetVersionRevision = SLVersion & SilverHostController.TargetVersionMask;
            uint fallbackVersionRevision = (SLVersion & SilverHostController.FallbackVersionMask) >> 8;
            return  GetFileNameWithRevision(location, targetVersionRevision)??  GetFileNameWithRevision(location, fallbackVersionRevision);

        }

       /// <summary>
       /// Revision 0 means the unversioned blpslhost.exe. Any other revision matches
       /// blpslhost_*.&lt;rev&gt;.exe, and when several files match, the first one
       /// Directory.GetFiles returns is used. When nothing is found it logs and returns null.
       /// </summary>
       private static string GetFileNameWithRevision(string location, uint version)
       {
           if (version == 0) // It doesn't have the rev number extension
           {
               string fileName = Path.Combine(location, "blpslhost.exe");
               // Check if it exists
               if (File.Exists(fileName))
               {
                   return fileName;
               }
               Logger.WriteLine(ILoggingLevel.Info, "Attempting virtual executable with revision {0}. File does not exist.", version);
           }
           else
           {
              string[] files= Directory.GetFiles(location, string.Format("blpslhost_*.{0}.exe", version));
              if (files != null && files.Length > 0)
                  return files[0];
              Logger.WriteLine(ILoggingLevel.Info, "Attempting virtual executable with revision {0}. File does not exist.", version);
           }
           return null;
       }

        /// <summary>
        /// True only for an existing file whose FileVersion is at least 2009.7.16.1001. A missing
        /// or unparsable version logs the exception and gives false.
        /// </summary>
        private static bool HostIsUsable(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    FileVersionInfo fileVer = FileVersionInfo.GetVersionInfo(path);
                    Version ver = new Version(fileVer.FileVersion);
                    if (ver >= new Version(2009, 7, 16, 1001))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return false;                
        }

        /// <summary>
        /// Unsubscribes itself first, so it runs once per launched process; the exit code goes into
        /// the first code of HostFailedEventArgs.
        /// </summary>
        private void OnHostProcessExited(object sender, EventArgs e)
        {
            _hostProcess.Exited -= OnHostProcessExited;
            Logger.WriteLine(ILoggingLevel.Error, "Silverlight host process exited with return code {0}", _hostProcess.ExitCode);

            var handler = HostFailed;
            if(null!=handler)
            {
                handler(this, new HostFailedEventArgs((SlExitCode)_hostProcess.ExitCode, SlExitCode.SL_EXIT_ERROR_NONE));
            }
        }

        /// <summary>
        /// The order matters. Exit events are turned off first. The wait handle is created before
        /// the shutdown request, so a fast ResponseShutdown finds it. Then come the request, the
        /// bounded wait, pipe disposal, and Kill if the process is still alive.
        /// </summary>
        private void Shutdown(TimeSpan timeout)
        {
            Process process = _hostProcess;
            if (null == process)
                return;

            // Stop the exit event handler
            process.EnableRaisingEvents = false;

            if (null != _connection)
            {
                if (_connection.IsConnected)
                {
                    if (timeout.TotalMilliseconds > 0)
                    {
                        _shutDownWaitEvent = new ManualResetEvent(false);
                    }
                    if (!process.HasExited)
                    {
                        // send 0 as the message id here to avoid cluttering up correlation queue
                        SendMessage(0U, MsgType.RequestShutdown, null, null);
                    }
                    if (timeout.TotalMilliseconds > 0)
                    {
                        // Returns on ResponseShutdown or after the timeout; either way, shutdown
                        // carries on.
                        _shutDownWaitEvent.WaitOne((int)timeout.TotalMilliseconds, true);
                    }
                }
                _connection.Dispose();
            }

            if (!process.HasExited)
            {
                try
                {
                    // Kill can throw if the process exits in the meantime; that is logged and not
                    // passed on.
                    process.Kill();
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Adds SplashScreen to the caller's dictionary, then joins the non-null entries as
        /// Key=Value separated by '|', e.g. Source=a.xap|SplashScreen=True. The host is stored
        /// under the new id so that ResponseCreateInstance reaches it.
        /// </summary>
        public void CreateInstance(SilverApplicationHost host, IDictionary<String, Object> args)
        {
            StringBuilder content = new StringBuilder();
            args["SplashScreen"] = (_slFlags & SlFlagsSplashScreen) != 0;
            foreach (KeyValuePair<String, Object> arg in args)
            {
                if (arg.Value == null)
                {
                    continue;
                }
                if( content.Length > 0 )
                {
                    content.Append('|');
                }
                content.Append(arg.Key);
                content.Append('=');
                content.Append(arg.Value.ToString());
            }
            SendMessage(NextMessageId, MsgType.RequestCreateInstance, content.ToString(), host);
        }

        /// <summary>
        /// Nothing is sent when no host is running or the control has no window; the request names
        /// the instance by its InstanceId.
        /// </summary>
        public void DestroyInstance(SilverApplicationHost slControl)
        {
            if ((null == _hostProcess) || _hostProcess.HasExited)
            {
                return;
            }

            if (slControl.SilverlightWindow != IntPtr.Zero)
            {
                String content = String.Format("InstanceId={0}", slControl.InstanceId);
                SendMessage(NextMessageId, MsgType.RequestDestroyInstance, content, slControl);
            }
        }

        /// <summary>
        /// Unlike DestroyInstance, there is no process check here, so SendWhenReady launches a host
        /// if none is running.
        /// </summary>
        public void NotifyAppStarted(SilverApplicationHost slControl)
        {
            if (slControl.SilverlightWindow != IntPtr.Zero)
            {
                String content = String.Format("InstanceId={0}", slControl.InstanceId);
                SendMessage(NextMessageId, MsgType.RequestAppStarted, content, slControl);
            }
        }

        /// <summary>
        /// Sent with an id but no state, so nothing is correlated. The level travels as its integer
        /// value, e.g. LogMessage=hi|LogLevel=2.
        /// </summary>
        public void SendLogMessage(String message, ILoggingLevel level)
        {
            String content = String.Format("LogMessage={0}|LogLevel={1}", message, (int)level);
            SendMessage(NextMessageId, MsgType.WriteLog, content, null);            
        }

        /// <summary>
        /// The frame is uint32 type, uint32 id, then optional UTF-8 content; null or empty content
        /// sends just those 8 bytes. Only a non-zero id with state is remembered, and it is stored
        /// before sending so a quick response can find it.
        /// </summary>
        private void SendMessage(uint msgId, MsgType msgType, String content, object state)
        {
            OutMsgStream msg = new OutMsgStream();
            msg.WriteUInt32((uint)msgType);
            msg.WriteUInt32(msgId);
            if(!String.IsNullOrEmpty(content))
            {
                byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                msg.WriteBytes(contentBytes, 0, contentBytes.Length);
            }
            msg.Finish();

            // NOTE: Not really doing any checking here to make sure the expected response is
            // received; mostly just correlating requests to saved state.
            if(msgId != 0 && state != null)
            {
                lock(_correlatedMessages)
                {
                    _correlatedMessages[msgId] = state;
                }
            }

            SendWhenReady(msg);
        }

        /// <summary>
        /// Turns "a=1|b=2" into {a:1, b:2}. A pair with no '=' throws IndexOutOfRangeException, and
        /// a repeated name throws ArgumentException. A value containing '=' is cut at that sign.
        /// </summary>
        private static IDictionary<String, String> ParseNameValueContent(String content)
        {
            Dictionary<String, String> dict = new Dictionary<String, String>();
            String[] nameValuePairs = content.Split('|');
            foreach (String nameValuePair in nameValuePairs)
            {
                String[] nameValue = nameValuePair.Split('=');
                dict.Add(nameValue[0], nameValue[1]);
            }
            return dict;
        }

        /// <summary>
        /// Correlated state is removed before the status is checked, so a failed or unexpected
        /// response still frees its entry.
        /// </summary>
        private void ProcessMessage(uint msgId, MsgType msgType, int status, String content)
        {
            Object state = null;
            if (msgId != 0)
            {
                lock (_correlatedMessages)
                {
                    if (_correlatedMessages.TryGetValue(msgId, out state))
                    {
                        _correlatedMessages.Remove(msgId);
                    }
                }
            }

            // Any non-zero status ends processing here: HostFailed gets the status as its second
            // code, and no instance callback or shutdown signal runs.
            if (status != (int)SlExitCode.SL_EXIT_ERROR_NONE)
            {
                String errMsg = msgType.ToString() + " returned status " + status.ToString();
                Logger.WriteLine(ILoggingLevel.Warning, errMsg);
                EventHandler<HostFailedEventArgs> handler = HostFailed;
                if (handler != null)
                {
                    handler(this, new HostFailedEventArgs(SlExitCode.SL_EXIT_ERROR_NONE, (SlExitCode)status));
                }
                return;
            }

            switch (msgType)
            {
                case MsgType.ResponseShutdown:
                    if (_shutDownWaitEvent != null)
                    {
                        _shutDownWaitEvent.Set();
                    }
                    break;

                case MsgType.ResponseCreateInstance:
                {                    
                    // The state must be the host stored by CreateInstance. Otherwise HostFailed is
                    // raised, and the exception thrown here is caught and logged by
                    // OnMsgStreamArrived.
                    SilverApplicationHost slControl = state as SilverApplicationHost;
                    if (slControl == null)
                    {
                        EventHandler<HostFailedEventArgs> handler = HostFailed;
                        if (handler!=null)
                        {
                            handler(this, new HostFailedEventArgs(SlExitCode.SL_EXIT_ERROR_NONE, SlExitCode.SL_EXIT_INVALID_RESPONSE));
                        }
                        throw new Exception("Failed to correlate Silverlight control to resposne");
                    }

                    // The response content is Key=Value text, handed to the control as a
                    // dictionary.
                    IDictionary<String, String> nameValues = ParseNameValueContent(content);
                    slControl.InstanceCreated(nameValues);
                    break;
                }

                case MsgType.ResponseDestroyInstance:
                {
                    SilverApplicationHost slControl = state as SilverApplicationHost;
                    if (slControl == null)
                    {
                        EventHandler<HostFailedEventArgs> handler = HostFailed;
                        if (handler != null)
                        {
                            handler(this, new HostFailedEventArgs(SlExitCode.SL_EXIT_ERROR_NONE, SlExitCode.SL_EXIT_INVALID_RESPONSE));
                        }
                        throw new Exception("Failed to correlate Silverlight control to resposne");
                    }
                    slControl.InstanceDestroyed();
                    break;
                }   

                // A request coming from the host. The reply reuses the host's msgId and has an
                // empty body when no file is returned; it goes straight to SendWhenReady without
                // correlation.
                case MsgType.RequestFile:
                {
                    byte[] file = _slAppHost.GetRequestedFile(content);

                    // No correlation here
                    OutMsgStream msg = new OutMsgStream();
                    msg.WriteUInt32((uint)MsgType.ResponseRequestFile);
                    msg.WriteUInt32(msgId);
                    if (file != null)
                    {
                        msg.WriteBytes(file, 0, file.Length);
                    }
                    msg.Finish();
                    SendWhenReady(msg);
                    break;
                }
            }
        }

        /// <summary>
        /// Ensures a host is running. It then either writes immediately or, on first use, creates
        /// the client pipe whose name includes the per-controller GUID.
        /// </summary>
        private void SendWhenReady(OutMsgStream msg)
        {
            Start();
            if (_connection == null)
            {
                var connectionInfo = new ConnectionInfo();
                connectionInfo.Type = ConnectionType.NamedPipe;
                connectionInfo.Mode = ConnectionMode.Client;
                connectionInfo.PipeInfo.PipeName = "Talrotro::Silverlight::Host::" + _pipeName;
                _connection = ConnectionFactory.CreateConnection(connectionInfo);

                _connection.EventListener = this;
                _connection.StatusEventListener = this;
                // The message rides in the async state so it is written only after the connection
                // completes. The host process has just been started, so the connect waits (up to
                // 30 s) for it to serve its pipe.
                _connection.BeginConnect(true, OnPipeConnected, msg, 30000);
                Logger.WriteLine(ILoggingLevel.Info, "Silverlight host control pipe connecting {0}", _connection.Name);
            }
            else
            {
                // The stream is disposed after writing on this path, and in OnPipeConnected on the
                // other.
                using (msg)
                {
                    _connection.Write(msg);
                }
            }
        }

        /// <summary>
        /// Completes the connect begun in SendWhenReady and writes the one message carried as async
        /// state. Any failure, including a failed connect, is only logged.
        /// </summary>
        private void OnPipeConnected(IAsyncResult result)
        {
            try
            {
                _connection.EndConnect(result);
                Logger.WriteLine(ILoggingLevel.Info, "Silverlight host control pipe connected {0}", _connection.Name);

                OutMsgStream msg = (OutMsgStream)result.AsyncState;
                using (msg)
                {
                    _connection.Write(msg);
                }
                Logger.WriteLine(ILoggingLevel.Info, "Silverlight sent control pipe message");
            }
            catch(Exception e)
            {
                Logger.WriteLine(ILoggingLevel.Error, "Silverlight host control pipe failed to connect {0}\n{1}", _connection.Name, e);
            }
        }

        /// <summary>
        /// Incoming frames start with id, then type, then a signed status, the reverse of the
        /// type-then-id order SendMessage writes. The bytes after those 12 are UTF-8 content:
        /// MsgLen 20 leaves 8 content bytes, and MsgLen 12 leaves content null.
        /// </summary>
        public void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs e)
        {
            try
            {
                using (InMsgStream msg = e.MsgStream)
                {
                    uint msgId = msg.ReadUInt32();
                    uint msgType = msg.ReadUInt32();
                    int status = msg.ReadInt32();

                    string content = null;
                    if (msg.MsgLen - 12 > 0)
                    {
                        byte[] tempContentBytes = new byte[msg.MsgLen - 12];
                        msg.ReadBytes(tempContentBytes, 0, tempContentBytes.Length);
                        content = Encoding.UTF8.GetString(tempContentBytes);
                    }

                    // Exceptions from ProcessMessage, including a failed correlation, end in the
                    // catch below and are only logged.
                    ProcessMessage(msgId, (MsgType)msgType, status, content);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Errors are only logged; the connection is neither reset nor reopened here.
        /// </summary>
        public void OnError(IConnection sender, Exception e)
        {
            Logger.WriteLine(ILoggingLevel.Error, "Error on {0}:\n{1}", sender.Name, e.Message);
        }
    }
}
