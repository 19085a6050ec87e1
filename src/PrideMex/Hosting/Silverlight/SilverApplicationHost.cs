/*
 * Hosts a Silverlight application instance and runs a length-prefixed binary TCP protocol with it.
 * The constructor binds a server socket on the first free port from 4502 to 4534.
 * CreateApplication checks the OS and runtime, starts the policy server, builds the creation
 * arguments (which also starts listening) and asks SilverHostController to create the instance.
 * Once the application connects, OnDataReceived reads one message after another and dispatches
 * each through OnMsgArrived. Outgoing SC, sync and CreateBlurFactory messages wait in
 * _socketMsgsToSend until the application reports it has started. SetAppInitArgs must run before
 * any failure is reported, because ReportException uses the _scTalkback it sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using PrideMex.Util;
using ErrorCode = PrideMex.Util.SlExitCode;
using System.Windows.Forms;

using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Silverlight {
    /// <summary>
    /// Shared state on this host: _clientSocket is set to null by every socket callback that fails,
    /// and later reads and sends check it first. The policy-server ports held in _port and
    /// _blurPort are released in Dispose and in InstanceDestroyed.
    /// </summary>
    [SecuritySafeCritical]
  [PermissionSet( SecurityAction.Assert, Name = "FullTrust" )]
  public class SilverApplicationHost : MarshalByRefObjectNoLifetime, IApplicationHost, IDisposable {

    /// <summary>
    /// Receive state for one pending read. The same instance is passed as the async state to each
    /// BeginReceive until DataReceived reaches DataExpected.
    /// </summary>
    [SecurityCritical]
    private class DataBuffer {
      internal int DataReceived;
      internal int DataExpected;
      internal byte[] Buffer;
    }

    /// <summary>
    /// One protocol message. A null Header and a null Body together make SendMessageToClient write
    /// a single -1 in place of the two lengths.
    /// </summary>
    [SecurityCritical]
    private class Message {
      internal int MsgId;
      internal byte MsgType;
      internal byte[] Header;
      internal byte[] Body;
      /// <summary>
      /// Stores the references as given, so the arrays are shared with the caller.
      /// </summary>
      internal Message(int msgId, byte msgType, byte[] header, byte[] body) {
        MsgId = msgId;
        MsgType = msgType;
        Header = header;
        Body = body;
      }
    }

    #region private fields
    /// <summary>
    /// Element names of the XML document that OnImageResult sends back for a GetImageById request.
    /// </summary>
    private const string IMAGEID = "ImageId";
    private const string CORRELATIONID = "CorrelationId";
    private const string IMAGEPATH = "ImagePath";
    private const string ERRORMESSAGE = "ErrorMessage";
    private readonly CreateAppArgs _appArgs;
    private readonly ApplicationDescription _description;
    private readonly IApplicationRepository _repository;
    private readonly List<KeyValuePair<string, string>> _args = new List<KeyValuePair<string, string>>();
    [SecurityCritical]
    private SilverHostController _controller = null;

    [SecurityCritical]
    private readonly GetImageByIdHelper _images;
    /// <summary>
    /// Outgoing messages that wait here until ProcessAppStarted opens the gate with
    /// SendMessageToClient as the delivery callback.
    /// </summary>
    private readonly GatedQueue<Message> _socketMsgsToSend = new GatedQueue<Message>();
    private readonly string _applicationCookie;
    private readonly Stopwatch _startTimer;
    private readonly FileProvider _files;
    private string _instanceId;

    /// <summary>
    /// The port that the constructor bound, or -1 when no port from 4502 to 4534 could be bound.
    /// CreateApplication refuses to start on -1.
    /// </summary>
    private int _port = -1;
    [SecurityCritical]
    private Socket _serverSocket;
    [SecurityCritical]
    private Socket _clientSocket;
    [SecurityCritical]
    private IDictionary<string, object> _createArgs = null;
    /// <summary>
    /// Stays -1 until CreateAppCommunicationComponent runs. Dispose and InstanceDestroyed remove it
    /// from the policy server either way.
    /// </summary>
    private int _blurPort = -1;
    [SecurityCritical]
    private SyncMsgServiceProxy _syncMsgProxy = null;
    private IntPtr _slWindow = IntPtr.Zero;
    private object _scMessageOut = null;
    [SecurityCritical]
    private SCTalkBackWrapper _scTalkback = null;
    /// <summary>
    /// Set only by ProcessAppStarted. OnControllerFailed uses it to decide whether to retry or to
    /// report a startup failure.
    /// </summary>
    private bool _appStarted = false;
    #endregion
    #region IApplicationHost Members

    /// <summary>
    /// Binding the port here means _serverSocket is already bound before CreateApplication checks
    /// _port.
    /// </summary>
    [SecurityCritical]
    public SilverApplicationHost(CreateAppArgs appArgs, ApplicationDescription description,
      IApplicationRepository repository, Guid applicationCookie) {
      // The "B" format gives the GUID in braces, for example
      // {00000000-0000-0000-0000-000000000000}.
      _applicationCookie = applicationCookie.ToString("B");
      _appArgs = appArgs;
      _description = description;
      _repository = repository;
      _port = AssignSilverlightFreePort();
      _syncMsgProxy = new SyncMsgServiceProxy(this);
      _controller = new SilverHostController(this);
      _images = new GetImageByIdHelper();
      _startTimer = new Stopwatch();
      _files = new StoringFileProvider(_description, _repository);
    }

    public CrossAppDomainEventProxy Closed { get; set; }

    public string ApplicationCookie { get { return _applicationCookie; } }

    public GetImageByIdHelper ImageSource { [SecurityCritical] get { return _images; } }

    /// <summary>
    /// Wires the SC talkback objects and queues the initial messages. Each row of additionalArgs
    /// holds a header in column 0 and a body in column 1.
    /// </summary>
    [SecurityCritical]
    public void SetAppInitArgs(object[,] additionalArgs, object svcProviderIn,
      ProcessSCMessageWrapper processSCMessageWrapper, CrossAppDomainEventProxy closed) {
      Closed = closed;

      ScServiceProvider svcProvider = new ScServiceProvider(this);
      processSCMessageWrapper.InitScServiceProviderWrapper(svcProvider);
      _scTalkback = new SCTalkBackWrapper(svcProviderIn,
        (IProcessSCMessage)svcProvider.ProcessSCMessage, ApplicationCookie);
      _scMessageOut = _scTalkback.SCMessageOut;
      // For an empty array GetUpperBound(0) is -1, so no message is queued. Rows are queued in
      // order, and they are only sent after the application starts.
      for (int i = 0; i <= additionalArgs.GetUpperBound(0); i++)
        SendScMessage((byte[])additionalArgs[i, 0], (byte[])additionalArgs[i, 1]);
    }

    /// <summary>
    /// Startup runs in a fixed order: port check, OS and runtime check, policy server, access date,
    /// timer, creation arguments (which start listening) and then instance creation. Only
    /// SilverLightApplicationException is caught here, and it is turned into a startup status
    /// through ReportException.
    /// </summary>
    [SecurityCritical]
    public void CreateApplication(ApplicationDescription description, bool streaming,
      int timeout, DateTime userTime) {
      try {
        // The -1 sentinel comes from AssignSilverlightFreePort when no port in the range could be
        // bound.
        if (_port == -1) {
          throw new SilverLightApplicationException(
            (int)ScAppStatus.FailedToFindFreePort, "Unable to find a free socket port between 4502 and 4534");
        }

        CheckSetWin8Support();

        StartPolicyServer();

        _repository.SetLastAccessDate(_description.ApplicationId,
          _description.VersionId, userTime);

        _startTimer.Start();

        // GetCreateArgs calls InitAppDataExchange, so the socket is already accepting before
        // CreateInstance starts the application. The arguments are kept in _createArgs so that
        // OnControllerFailed can recreate the instance with the same arguments.
        _createArgs = GetCreateArgs(userTime);
        // Subscribed just before CreateInstance so that host failures from the first attempt reach
        // OnControllerFailed.
        _controller.HostFailed += OnControllerFailed;
        _controller.CreateInstance(this, _createArgs);
      }
      catch (SilverLightApplicationException ex) {
        ReportException(ex);
      }
    }

    /// <summary>
    /// Returns at once on non-NT platforms or on NT versions below 6.2. Otherwise it requires a
    /// registered Silverlight version of at least 4.0.50524.0, and it fires Closed and throws error
    /// 102 when that is missing.
    /// </summary>
    [SecurityCritical]
    private void CheckSetWin8Support() {
      // Only Windows 8 or later needs native Silverlight; Mono on Linux reports its kernel's version here.
      bool isOSWin7 = Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version < new Version(6, 2);
      if (isOSWin7) return;
      // SL 3 is not registered to open a file based on an application manifest (application/vnd.ms-xbap)
      // Per the Silverlight team, our only option at this point is to force SL host to use non buggy native mode
      string version = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Silverlight", "Version", null) as string;
      // A missing or empty registry value counts as not installed. For example, "4.0.50401.0"
      // compares lower than 4.0.50524.0 and falls through to the error.
      bool isDotNetOk = !string.IsNullOrEmpty(version) && (new Version(version) >= new Version("4.0.50524.0"));
      if (isDotNetOk) {
        Logger.WriteLine(LoggingLevel.Info,
          string.Format(
            "Windows 8 or later. Native Silverlight version {0} is installed. Forcing to use native", version));
        return;
      }
      const string error = "Windows 8 or later. Native Silverlight (version 4.0.50524.0 or later) is NOT installed. Please install latest silverlight from www.microsoft.com/getsilverlight";
      // Closed is fired before the throw, so listeners see the close even though CreateApplication
      // only reports the exception.
      FireClosed(this, EventArgs.Empty);
      throw new SilverLightApplicationException(102, error);
    }

    /// <summary>
    /// Only in TCP policy-server mode: registers _port with the shared PolicySocketServer. On
    /// failure it fires Closed and throws with the text of the exception that StartSocketServer
    /// returned.
    /// </summary>
    [SecurityCritical]
    private void StartPolicyServer() {
      if (SilverHostController.IsTcpPolicyServer) {
        Exception ex = null;
        if (!PolicySocketServer.Instance.StartSocketServer(_port, ref ex)) {
          FireClosed(this, EventArgs.Empty);
          // ReSharper disable LocalizableElement
          throw new SilverLightApplicationException(ex.ToString());
          // ReSharper restore LocalizableElement
        }
      }
    }

    /// <summary>
    /// Closed is assigned in SetAppInitArgs, so any call made before that does nothing.
    /// </summary>
    [SecurityCritical]
    private void FireClosed(object sender, EventArgs e) {
      if(Closed != null) Closed.FireEvent(sender, e);
    }

    [SecuritySafeCritical]
    private string MessageFromError(int errorCode) {
      return "";
    }

    /// <summary>
    /// Logs the exception and sends its status to the talkback. When UseFailedCode is set, the
    /// status becomes ScAppStatus.Failed whatever ErrorCode holds.
    /// </summary>
    [SecurityCritical]
    private void ReportException(SilverLightApplicationException ex) {
      Logger.LogException(ex);
      // Only the Failed status, whether it comes from UseFailedCode or from ErrorCode, is also
      // reported as a startup error for the ProgId.
      var code = (ScAppStatus)(ex.UseFailedCode ? (int)ScAppStatus.Failed : ex.ErrorCode);
      if(code == ScAppStatus.Failed) {
        Logger.ReportApplicationStartupError(_appArgs.ProgId, ex);
      }
      // The zeros and the empty string fill the remaining SCAppStartupInfo arguments. Only the
      // status code carries information on this path.
      _scTalkback.SCAppStartupInfo((uint)code, 0, 0, 0, string.Empty);
    }

    /// <summary>
    /// Handles HostFailed from the controller. A failure in virtual mode before the start, with a
    /// new enough Silverlight installed, is retried once in native mode. Any other failure before
    /// the start is reported as a startup error. In every path except the retry and the
    /// ApplicationFileAccess status, Closed is fired at the end, even after the application has
    /// started.
    /// </summary>
    [SecurityCritical]
    private void OnControllerFailed(object sender, HostFailedEventArgs e) {
      try {
        // This status ends the handler without reporting an error or firing Closed.
        if(e.StatusCode == ErrorCode.ApplicationFileAccess)
          return;
        string ver = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Silverlight", "Version", null);
        // Retry applies only to a non-Ok exit code, before AppStarted, while the controller is in
        // virtual mode.
        if(e.ExitCode != SlExitCode.Ok && !_appStarted && _controller.IsVirtualMode) {
          if(!string.IsNullOrEmpty(ver) && (new Version(ver) >= new Version("4.0.50524.0"))) {
            //if silverlight x64 on XP 64. Host will always fail in virtual mode
            Logger.WriteLine(LoggingLevel.Warning,
              "Silverlight host failed in virtual mode.  Microsoft Silverlight is installed. Trying in native made.");
            // The same port is registered again and the pending connection is closed before
            // CreateInstance reuses _createArgs, so the new instance reaches the same listening
            // socket.
            StartPolicyServer();
            //Socket might be still connected, close it
            _controller.CloseConnection();
            _controller.CreateInstance(this, _createArgs);
            return;
          }
          Logger.WriteLine(LoggingLevel.Info,
            "Unable to try in Microsoft Silverlight. Unable to find Silverlight installation (min version 4.0.50524.0).");
        }
        Logger.WriteLine(LoggingLevel.Warning, "Application failed in Microsoft Silverlight (reattempt).");

        // After a successful start nothing is thrown, so only Closed is fired.
        if(!_appStarted) {
          // An ApplicationFileAccess exit together with a missing Silverlight install or one older
          // than 4.0.50524.0 becomes error 102. Other cases use the exit code, or the status code
          // when the exit was Ok.
          if((int)e.ExitCode == (int)ErrorCode.ApplicationFileAccess
            && (string.IsNullOrEmpty(ver) || new Version(ver) < new Version("4.0.50524.0"))) {
            throw new SilverLightApplicationException(102,
              "Unable to find Silverlight installation (min version 4.0.50524.0)");
          }
          throw new SilverLightApplicationException(MessageFromError(e.ExitCode == SlExitCode.Ok ? (int)e.StatusCode : (int)e.ExitCode));
        }
      }
      catch(SilverLightApplicationException ex) {
        ReportException(ex);
      }
      // Reached after a report and also after a failure once the application has started.
      FireClosed(this, EventArgs.Empty);
    }

    [SecurityCritical]
    public void DisplayError(ApplicationDescription description, Exception error) {
    }

    public CreatePropertyInfo CreatePropertiesWindow(IntPtr parentHandle) {
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Starts the policy server on the blur port and queues a CreateBlurFactory message. Its UTF-8
    /// body is the port and the cookie separated by a space, for example "4600 abc".
    /// </summary>
    [SecurityCritical]
    public void CreateAppCommunicationComponent(CreateAppArgs appArgs) {
      _blurPort = appArgs.BlurPort;
      PolicySocketServer.Instance.StartSocketServer(_blurPort);
      byte[] body = Encoding.UTF8.GetBytes(string.Format("{0} {1}", _blurPort, appArgs.BlurCookie));
      var msg = new Message(0, MessageType.CreateBlurFactory, null, body);
      // Queued like the SC messages, so the client receives it only after AppStarted.
      _socketMsgsToSend.Enqueue(msg);
    }

    public string InstanceId { [SecurityCritical] get { return _instanceId; } }

    public IntPtr SilverlightWindow { [SecurityCritical] get { return _slWindow; } }
    #endregion

    #region private
    /// <summary>
    /// Scans ports 4502 through 4534 and binds _serverSocket to the first one that no active TCP
    /// connection uses locally and that binds without an exception. It binds to loopback in TCP
    /// policy-server mode and to all interfaces otherwise, and returns -1 if no port works.
    /// </summary>
    [SecurityCritical]
    private int AssignSilverlightFreePort() {
      _serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

      //Windows Firewall add SL Support uses port range 4502-4534
      TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();
      // The connection list is taken once before the loop, so a port taken after that point is
      // caught only by the Bind failure.
      for(int port = 4502; port <= 4534; port++) {
        bool isPortFree = true;
        foreach(TcpConnectionInformation connInfo in tcpConnInfoArray) {
          if(connInfo.LocalEndPoint.Port == port) {
            isPortFree = false;
            break;
          }
        }

        if(isPortFree) {
          try {
            IPEndPoint localIPEndPoint = null;
            if( SilverHostController.IsTcpPolicyServer) {
              localIPEndPoint = new IPEndPoint(IPAddress.Loopback, port);
            } else {
              localIPEndPoint = new IPEndPoint(IPAddress.Any, port);
            }
            _serverSocket.Bind(localIPEndPoint);
          }
          catch(Exception) {
            // A Bind exception, for example a port in use as a listener, moves on to the next
            // port.
            continue;
          }
          Logger.WriteLine(LoggingLevel.Info, "Server listening at {0}.", SilverHostController.IsTcpPolicyServer? "loopback port" : "all network interfaces (IPAddress.Any)");
          return port;
        }
      }
      Logger.WriteLine(LoggingLevel.Error, "Unable to find an unused silverlight port");
      return -1;
    }

    /// <summary>
    /// Must run after the constructor has bound _serverSocket. The accept callback then chains
    /// itself, so one client connection at a time is received.
    /// </summary>
    [SecurityCritical]
    private void InitAppDataExchange() {
      //4 is an arbitrary maximum backlog
      _serverSocket.Listen(4);
      _serverSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
      Logger.WriteLine(LoggingLevel.Info, "Host is waiting for Silverlight application to connect to tcp port:{0}...", _port);
    }

    /// <summary>
    /// Completes an accept, releases the port from the policy server in TCP mode, starts the read
    /// loop with a 4-byte length read, and accepts again.
    /// </summary>
    [SecurityCritical]
    private void OnClientConnect(IAsyncResult ar) {
      try {
        // _serverSocket is null after Dispose or InstanceDestroyed, so a late callback stops here.
        if(_serverSocket == null)
          return;
        _clientSocket = _serverSocket.EndAccept(ar);
        if(_clientSocket == null || !_clientSocket.Connected)
          return;

        Logger.WriteLine(LoggingLevel.Info, "Silverlight application is connected to host socket.");

        // Once a client is connected, the policy server no longer needs to answer on this port.
        if( SilverHostController.IsTcpPolicyServer) {
          Logger.WriteLine(LoggingLevel.Info, "Removing port {0} from policy socket server.", _port);
          PolicySocketServer.Instance.RemovePort(_port);
        }

        WaitForData(4);
        // A later accept replaces _clientSocket, so reads and sends move to the newest connection.
        _serverSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
      }
      catch(Exception ex) {
        _clientSocket = null;
        Logger.WriteLine(LoggingLevel.Warning, ex.Message);
      }
    }

    //when connected to client wait for size (4 bytes) of data to follow
    //when size of data is received again wait for 4 bytes, then if again 4 bytes
    //process the waiting data: [Size][Type][Body]
    [SecurityCritical]
    private void WaitForData(int dataSize) {
      try {
        if(_clientSocket == null)
          return;
        // A negative length prefix throws here, and the catch drops the client socket, which ends
        // the read loop.
        if(dataSize < 0)
          throw new ArgumentOutOfRangeException("dataSize");
        // The first read is capped at the socket's receive buffer size. For example, an announced
        // 100000 bytes with an 8192-byte receive buffer starts with 8192 bytes.
        var dataBuffer = new DataBuffer();
        dataBuffer.DataExpected = dataSize;
        //the buffer grows with the data actually received, up to the announced size
        dataBuffer.Buffer = new byte[Math.Min(dataSize, _clientSocket.ReceiveBufferSize)];
        _clientSocket.BeginReceive(dataBuffer.Buffer,
            0, dataBuffer.Buffer.Length, SocketFlags.None, new AsyncCallback(OnDataReceived), dataBuffer);
      } catch (Exception ex) {
        _clientSocket = null;
        Logger.WriteLine(LoggingLevel.Warning, ex.Message);
      }
    }

    /// <summary>
    /// Completes a read into the DataBuffer. It keeps reading until DataExpected bytes have
    /// arrived, then treats a 4-byte buffer as the next length prefix and any other size as a full
    /// message. After a message it waits for the next 4-byte length.
    /// </summary>
    [SecurityCritical]
    private void OnDataReceived(IAsyncResult asyn) {
      try {
        if(_clientSocket == null)
          return;
        DataBuffer dataBuffer = asyn.AsyncState as DataBuffer;
        int received = _clientSocket.EndReceive(asyn);
        // EndReceive may return fewer bytes than requested, so the count accumulates across the
        // callbacks for the same buffer.
        dataBuffer.DataReceived += received;
        // A zero-byte read before the buffer is full means the peer closed. Closing and clearing
        // the socket here stops the loop.
        if(dataBuffer.DataReceived < dataBuffer.DataExpected) {
          if(received == 0) {
            //peer closed the connection
            _clientSocket.Close();
            _clientSocket = null;
            return;
          }
          // Grows the buffer by doubling, capped at DataExpected. From 8192 toward 100000 it goes
          // 16384, 32768, 65536 and then 100000. The long arithmetic avoids int overflow, and
          // Max(…, 1) handles an empty buffer.
          if(dataBuffer.DataReceived == dataBuffer.Buffer.Length) {
            long grown = Math.Max(2L * dataBuffer.Buffer.Length, 1L);
            Array.Resize(ref dataBuffer.Buffer, (int)Math.Min((long)dataBuffer.DataExpected, grown));
          }
          _clientSocket.BeginReceive(dataBuffer.Buffer, dataBuffer.DataReceived,
              dataBuffer.Buffer.Length - dataBuffer.DataReceived, SocketFlags.None, new AsyncCallback(OnDataReceived), dataBuffer);
          return;
        }
        //change behavior - first read will wait for dword indicating size
        //first wait for 4 bytes
        if(dataBuffer.Buffer.Length == 4) {
          // Little-endian Int32 read by BinaryReader, announcing the size of the message that
          // follows.
          using(var ms = new MemoryStream(dataBuffer.Buffer)) {
            using(var reader = new BinaryReader(ms)) {
              var size = reader.ReadInt32();
              WaitForData(size);
            }
          }
          return;
        }

        // The buffer now holds [MsgId 4][Type 1][payload] with no length prefix. The dispatch
        // handlers rely on this layout.
        using(var ms = new MemoryStream(dataBuffer.Buffer)) {
          using(var reader = new BinaryReader(ms)) {
            OnMsgArrived(reader);
          }
        }
        //now wait for 4 bytes
        WaitForData(4);
      } catch(Exception ex) {
        _clientSocket = null;
        if(!(ex is ObjectDisposedException)) //on exit
          Logger.WriteLine(LoggingLevel.Warning, ex.Message);
      }
    }

    /// <summary>
    /// Frames and sends one message synchronously. A send failure or a missing socket is logged and
    /// clears _clientSocket rather than being thrown.
    /// </summary>
    [SecurityCritical]
    private void SendMessageToClient(Message msg) {
      try {
        if(_clientSocket == null)
          throw new InvalidOperationException("client socket is not initialized.");
        using(var ms = new MemoryStream()) {
          using(var writer = new BinaryWriter(ms)) {
            // The prefix counts every byte after itself: 4 (id) + 1 (type) + 8 (two lengths) +
            // payload, or 4 + 1 + 4 when both arrays are null. A 10-byte header and 20-byte body
            // give 43, and 47 bytes are sent.
            writer.Write( 5 + ((msg.Header == null && msg.Body == null)? 4 : 8) + (msg.Header == null ? 0 : msg.Header.Length) + (msg.Body == null ? 0 : msg.Body.Length));
            writer.Write(msg.MsgId);
            writer.Write(msg.MsgType);
            //if neigher header nor body present (file has not been found) send -1,-1
            if(msg.Header == null && msg.Body == null)
              writer.Write(-1);
            else {
              writer.Write(msg.Header == null ? 0 : msg.Header.Length);
              writer.Write(msg.Body == null ? 0 : msg.Body.Length);
            }
            if(msg.Header != null)
              writer.Write(msg.Header);
            if(msg.Body != null)
              writer.Write(msg.Body);
            // Socket.Send can send fewer bytes than given, and the return value is not checked
            // here.
            _clientSocket.Send(ms.ToArray());
          }
        }
      } catch(Exception ex) {
        _clientSocket = null;
        Logger.WriteLine(LoggingLevel.Warning, ex.Message);
      }
    }

    /// <summary>
    /// Reads the id and type, then hands the reader, positioned at the payload, to the matching
    /// handler. Unknown types are ignored, and handler exceptions are only logged.
    /// </summary>
    [SecurityCritical]
    private void OnMsgArrived(BinaryReader reader) {
      try {
        // Only FileRequest uses the id, echoing it back so that the client can match the response.
        var msgId = reader.ReadUInt32();
        switch(reader.ReadByte()) {
          case MessageType.SC:
            ProcessScMessage(reader);
            break;
          case MessageType.Exception:
            ProcessUnhandledException(reader);
            break;
          case MessageType.Log:
            ProcessLogMessage(reader);
            break;
          case MessageType.FileRequest:
            ProcessFileRequest(msgId, reader);
            break;
          case MessageType.AppStarted:
            ProcessAppStarted();
            break;
          case MessageType.SyncMessage:
            _syncMsgProxy.OnSyncMsgFromSLApp(reader);
            break;
          case MessageType.GetImageById:
            ProcessGetImageById(reader);
            break;
          //close blur port
          case MessageType.CommandSLHostCommunicationStop:
            PolicySocketServer.Instance.RemovePort(_blurPort);
            break;
        }
      }
      catch(Exception ex) {
        Logger.LogException(ex);
      }
    }

    /// <summary>
    /// Marks the start, stops the launch timer, reports AppStarted with an "SC v&lt;version&gt;
    /// &lt;ProgId&gt;" text, logs the hit and only then releases the queued outgoing messages.
    /// </summary>
    [SecurityCritical]
    private void ProcessAppStarted() {
      _appStarted = true;
      _startTimer.Stop();
      _files.NotifyAppStarted();
      var appInfo = string.Format("SC v{0} {1}", _description.Version, _description.ProgId);
      _scTalkback.SCAppStartupInfo((uint)ScAppStatus.AppStarted, 0, 0, 0, appInfo);
      //close the admin splash screen
      if(_description.PopupSplashWnd != IntPtr.Zero)
        Helpers.DestroyPopupSplashScreen(_description.PopupSplashWnd);

      LogAppHit();
      // Messages queued since construction, including those from SetAppInitArgs and
      // CreateAppCommunicationComponent, start flowing to the client from here.
      _socketMsgsToSend.OpenGate(SendMessageToClient);
      _controller.NotifyAppStarted(this);
    }

    /// <summary>
    /// Uses the elapsed time of _startTimer, which ProcessAppStarted has just stopped, so all three
    /// reports carry the same launch time in milliseconds.
    /// </summary>
    [SecurityCritical]
    private void LogAppHit() {
      Logger.WriteLine(LoggingLevel.Info, "Silverlight application {0} has started in {1}ms",
        _description.ProgId, _startTimer.ElapsedMilliseconds);
      Logger.WriteStats(string.Format("HITS|{0}|Launch={1}|Version={2}",
        _description.ProgId, _startTimer.ElapsedMilliseconds, _description.Version));
      _repository.ReportHit(_description.ApplicationId, (uint)_startTimer.ElapsedMilliseconds,
        _description.ProgId, _description.Version.ToString(), _description.LaunchMode, _description.IsDevApp);
    }

    /// <summary>
    /// Payload is [name length Int32][UTF-8 name]. The reply reuses the request id and carries the
    /// file bytes as its body.
    /// </summary>
    [SecurityCritical]
    private void ProcessFileRequest(uint msgId, BinaryReader reader) {
      var fileNameLen = reader.ReadInt32();
      var filename = reader.ReadBytes(fileNameLen);
      var content = _files.Retrieve(Encoding.UTF8.GetString(filename, 0, fileNameLen));
      // If Retrieve yields null, the reply has neither header nor body and is framed with the -1
      // marker.
      var response = new Message((int)msgId, MessageType.FileRequest, null, content);
      SendMessageToClient(response);
    }

    /// <summary>
    /// Appends one child element under the document root. A null value becomes empty text, and
    /// other values use ToString.
    /// </summary>
    private static void BuildImageResult(XmlDocument rootDoc, string elementName, object val) {
      if(val == null)
        val = "";
      var newElement = rootDoc.CreateElement(elementName);
      newElement.InnerText = val.ToString();
      rootDoc.DocumentElement.AppendChild(newElement);
    }

    /// <summary>
    /// Callback registered through _images. It sends the image result as a GetImageByIdResult XML
    /// document in UTF-8 with message id 0, because the correlation id travels inside the XML.
    /// </summary>
    [SecurityCritical]
    private void OnImageResult(uint imageId, uint correlationId, string imagePath, string errorMessage) {
      var msgDoc = new XmlDocument();
      msgDoc.LoadXml("<GetImageByIdResult/>");
      BuildImageResult(msgDoc, IMAGEID, imageId);
      BuildImageResult(msgDoc, CORRELATIONID, correlationId);
      BuildImageResult(msgDoc, IMAGEPATH, imagePath);
      BuildImageResult(msgDoc, ERRORMESSAGE, errorMessage);

      var response = new Message(0/*NA*/, MessageType.GetImageById, null, Encoding.UTF8.GetBytes(msgDoc.OuterXml));
      SendMessageToClient(response);
    }

    /// <summary>
    /// Payload is [imageId UInt32][correlationId UInt32]. The callback is registered before the
    /// talkback call so that a result arriving right away can find it.
    /// </summary>
    [SecurityCritical]
    private void ProcessGetImageById(BinaryReader reader) {
      try {
        var imageId = reader.ReadUInt32();
        var correlationId = reader.ReadUInt32();
        _images.RegisterProcessImageByIdCallback(imageId, correlationId, OnImageResult);
        var talkback = _scTalkback.SCTalkback;
        // Called by reflection by name, with BindingFlags limited to public instance methods. A
        // missing method ends in the catch and is logged.
        talkback.GetType().InvokeMember("GetImageById",
          BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
          null, talkback, new object[] { imageId, correlationId });
      }
      catch(Exception ex) {
        Logger.LogException(ex);
      }
    }

    /// <summary>
    /// Payload is [headerSize Int32][bodySize Int32][header][body]. ReadBytes returns fewer bytes
    /// if the message is shorter than announced.
    /// </summary>
    [SecurityCritical]
    private void ProcessScMessage(BinaryReader reader) {
      try {
        var headerSize = reader.ReadInt32();
        var bodySize = reader.ReadInt32();

        var header = reader.ReadBytes(headerSize);
        var body = reader.ReadBytes(bodySize);

        // Calls ProcessSCMessage by reflection on the object from SetAppInitArgs, so it needs
        // SetAppInitArgs to have run first.
        _scMessageOut.GetType().InvokeMember("ProcessSCMessage",
          BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
          null, _scMessageOut, new object[] { header, body });
      } catch(Exception ex) {
        Logger.LogException(ex);
      }
    }

    /// <summary>
    /// The payload is everything after the 5 bytes of id and type. The final byte is dropped before
    /// UTF-8 decoding.
    /// </summary>
    [SecurityCritical]
    private static void ProcessUnhandledException(BinaryReader reader) {
      var text = reader.ReadBytes((int)reader.BaseStream.Length - 5);
      var msg = Encoding.UTF8.GetString(text, 0, text.Length - 1);
      Logger.WriteLine(LoggingLevel.Error, msg);
    }

    /// <summary>
    /// The payload begins with a 3-byte tag (for example "WRN") followed by the UTF-8 message text,
    /// and the tag picks the level through GetLogLevel.
    /// </summary>
    [SecurityCritical]
    private void ProcessLogMessage(BinaryReader reader) {
      var text = reader.ReadBytes((int)reader.BaseStream.Length - 5);
      var type = Encoding.UTF8.GetString(text, 0, 3);
      var message = Encoding.UTF8.GetString(text, 3, text.Length - 3);
      _controller.SendLogMessage(message, GetLogLevel(type));
    }

    /// <summary>
    /// Tags match case-sensitively, and any unknown tag is logged at Info.
    /// </summary>
    private static ILoggingLevel GetLogLevel(string type) {
      switch (type) {
        case "DBG": return LoggingLevel.Verbose;
        case "WRN": return LoggingLevel.Warning;
        case "ERR": case "EXC": return LoggingLevel.Error;
        default: return LoggingLevel.Info;
      }
    }

    /// <summary>
    /// Only queues the message. It is sent once ProcessAppStarted opens the gate.
    /// </summary>
    [SecurityCritical]
    public void SendScMessage(byte[] header, byte[] body) {
      _socketMsgsToSend.Enqueue(new Message(0, MessageType.SC, header, body));
    }

    [SecurityCritical]
    public void SendSyncMessage(byte[] header, byte[] body) {
      _socketMsgsToSend.Enqueue(new Message(0, MessageType.SyncMessage, header, body));
    }

    /// <summary>
    /// Tears down the instance and all sockets. The finally block releases both policy ports and
    /// disposes the controller, even when DestroyInstance or a Close throws.
    /// </summary>
    [SecurityCritical]
    public void Dispose() {
      try {
        // Runs first so the instance is gone before its sockets are closed.
        _controller.DestroyInstance(this);
        if(_serverSocket != null) {
          _serverSocket.Close();
          _serverSocket = null;
        }
        if(_clientSocket != null) {
          _clientSocket.Close();
          _clientSocket = null;
        }
        if(_syncMsgProxy != null) {
          _syncMsgProxy.Dispose();
          _syncMsgProxy = null;
        }
        if(_scTalkback != null) {
          _scTalkback.Dispose();
          _scTalkback = null;
        }
      }
      finally {
        // RemovePort is called even for a _blurPort of -1 when CreateAppCommunicationComponent
        // never ran.
        if (SilverHostController.IsTcpPolicyServer) {
          PolicySocketServer.Instance.RemovePort(_port);
          PolicySocketServer.Instance.RemovePort(_blurPort);
        }
        _controller.Dispose();
      }
    }

    /// <summary>
    /// Builds the argument dictionary for CreateInstance, with fixed window, source and background
    /// settings, init params, entries from _args and a fresh InstanceId. It also starts listening
    /// on the server socket as a side effect.
    /// </summary>
    [SecurityCritical]
    private IDictionary<string, object> GetCreateArgs(DateTime userTime) {
      var createArgs = new Dictionary<string, object>();

      createArgs["AppId"] = _description.ApplicationId;
      createArgs["Version"] = _description.Version.ToString();
      createArgs["AppDir"] = _description.LocalDirectory;
      createArgs["Source"] = "app/" + _description.MainAssembly;//ClickOnce adds: Application directory path no file path
      createArgs["AppDataExchange"] = true;
      createArgs["WindowParent"] = _description.ParentHandleWnd;
      createArgs["WindowShow"] = true;
      createArgs["OwnsThread"] = false;
      //avoids a color change on drag of the Silverlight Host in OneClick.
      //Looks like default SC in OneClick background color is dark. Explicitly set same for SL
      createArgs["Background"] = "#FF000000";//black

      //enable gpu accelleration mode
      createArgs["EnableGPUAcceleration"] = true;

      createArgs["initParams"] = BuildInitParams(userTime);

      // Entries from _args can overwrite the fixed keys above. The check happens after the
      // assignment, so the throw leaves the key in the discarded dictionary.
      foreach(KeyValuePair<string, string> pair in _args) {
        createArgs[pair.Key] = pair.Value;
        if(String.Compare(pair.Key, "windowless", true) == 0)
          throw new Exception("Windowless mode is not supported");
        if(String.Compare(pair.Key, "splashscreensource") == 0)
          throw new Exception("splashscreensource is not supported");
      }

      // A new GUID on each call. The retry in OnControllerFailed reuses the stored dictionary and
      // so keeps the same InstanceId.
      createArgs["InstanceId"] = System.Guid.NewGuid().ToString();

      //if needs to comm, create return socket
      InitAppDataExchange();

      return createArgs;
    }

    /// <summary>
    /// Serializes the values the application reads at startup, including the port it must connect
    /// back to, the input properties, the palette, the terminal and user identities, the log level
    /// and the user time.
    /// </summary>
    [SecurityCritical]
    private string BuildInitParams(DateTime userTime) {
      var builder = new InitParamsBuilder();

      builder.Add("Security1", _appArgs.Security1);
      builder.Add("Security2", _appArgs.Security2);
      builder.Add("SmartClientVersion", GetType().Assembly.GetName().Version);
      builder.Add("VersionId", _description.VersionId);
      builder.Add("AppVersion", _description.Version.ToString());
      builder.Add("AppReleaseType", _description.ReleaseType.ToString());

      builder.Add("WebServiceRoot", WebServiceUrl.Root);
      builder.Add("WebServiceRootAndPrefix", WebServiceUrl.GetUrl(""));
      builder.Add("Proxy", WebServiceUrl.Proxy);
      builder.Add("ApplicationName", _description.Name);
      builder.Add("Application.LaunchMode", _description.LaunchMode);
      builder.Add("ApplicationDirectory", _description.LocalDirectory);
      builder.Add("IsCitrixOrBBACitrixEnvironment", ConfigSettings.Instance.IsBBACitrixEnvironment);

      //update the init params with the properties (if any)
      builder.Add("Port", _port.ToString()); //drag & drop, so port number
      // Input properties are added after the fixed keys, in the dictionary's key order.
      foreach(string key in _appArgs.InputProperties.Keys) {
        builder.Add(key, _appArgs.InputProperties[key]);
      }

      // pass a color palette specified by an application/properties window
      uint[] colorPalette = _appArgs.ColorPalette;
      // Each uint holds red in its low byte, then green, then blue. For example, 0x00336699 gives
      // red 0x99, green 0x66 and blue 0x33, with the top byte ignored.
      if (colorPalette != null && colorPalette.Length > 0) {
        Color[] converted = new Color[colorPalette.Length];
        for(int i = 0; i < colorPalette.Length; ++i) {
          uint currentInt = colorPalette[i];
          int red = (int) currentInt & 0xFF;
          int green = (int) (currentInt >> 8) & 0xFF;
          int blue = (int) (currentInt >> 16) & 0xFF;
          converted[i] = Color.FromArgb(red, green, blue);
        }
        builder.Add("ColorPalette", converted);
      }

      // pass terminal information
      builder.Add("Terminal.FirmId", ConfigSettings.Instance.UserTerminal.Terminal.FirmId);
      builder.Add("Terminal.Sid", ConfigSettings.Instance.UserTerminal.Terminal.Sid);
      builder.Add("Terminal.SidInstance", ConfigSettings.Instance.UserTerminal.Terminal.SidInstance);
      builder.Add("Terminal.SerialNumber", ConfigSettings.Instance.UserTerminal.Terminal.SerialNumber);

      // pass user information
      builder.Add("User.FirmId", ConfigSettings.Instance.UserTerminal.User.FirmId);
      builder.Add("User.Sid", ConfigSettings.Instance.UserTerminal.User.Sid);
      builder.Add("User.SidInstance", ConfigSettings.Instance.UserTerminal.User.SidInstance);
      builder.Add("User.Uuid", ConfigSettings.Instance.UserTerminal.User.Uuid);

      //pass on the current log level
      builder.Add("LogLevel", ConfigSettings.Instance.LogLevel);
      builder.Add("UserTime", userTime);

      if(!SilverHostController.IsTcpPolicyServer) {
        //pass a valid IP address of the SC application to the SL application
        builder.Add("IpAddress", GetIpAddress());
      }

      builder.Add("SLMode", SilverHostController.SLMode.ToString());

      return builder.ToString();
    }

    /// <summary>
    /// Returns the first IPv4 address that DNS resolves for the local host name, or an empty string
    /// if there is none.
    /// </summary>
    [SecurityCritical]
    internal string GetIpAddress() {
      string strHostName = Dns.GetHostName();
      IPHostEntry iphe = Dns.GetHostEntry(strHostName);
      foreach (IPAddress addr in iphe.AddressList) {
        if (addr.AddressFamily == AddressFamily.InterNetwork) {
          return addr.ToString();
        }
      }
      return string.Empty;
    }

    [SecurityCritical]
    internal void InstanceCreated(IDictionary<string, string> nameValuePairs) {
      if(nameValuePairs.ContainsKey("InstanceId"))
        _instanceId = nameValuePairs["InstanceId"];
      // Window is parsed as a decimal int. A non-numeric value throws FormatException to the
      // caller.
      if(nameValuePairs.ContainsKey("Window"))
        _slWindow = new IntPtr(int.Parse(nameValuePairs["Window"]));
    }

    /// <summary>
    /// Clears the instance state and closes both sockets so that pending callbacks see null and
    /// stop. The finally block still releases the policy ports if a Close throws.
    /// </summary>
    [SecurityCritical]
    internal void InstanceDestroyed() {
      try {
        _instanceId = null;
        _slWindow = IntPtr.Zero;
        if(_serverSocket != null) {
          _serverSocket.Close();
          _serverSocket = null;
        }
        if(_clientSocket != null) {
          if(_clientSocket.Connected) {
            _clientSocket.Close();
          }
          _clientSocket = null;
        }
      }
      finally {
        if( SilverHostController.IsTcpPolicyServer) {
          PolicySocketServer.Instance.RemovePort(_port);
          PolicySocketServer.Instance.RemovePort(_blurPort);
        }
      }
    }

    /// <summary>
    /// Same lookup as a FileRequest from the socket, exposed for callers within the assembly.
    /// </summary>
    [SecurityCritical]
    internal byte[] GetRequestedFile(string filePath) {
      return _files.Retrieve(filePath);
    }
    #endregion

  }
}
