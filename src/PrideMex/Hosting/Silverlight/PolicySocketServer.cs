/*
 * Runs one shared loopback listener that answers a socket policy request with a fixed XML policy.
 * StartSocketServer records the caller's port and, on the first call, starts the listener and a
 * thread that issues one asynchronous accept at a time. That thread starts the next accept only
 * after the receive callback signals _tcpClientConnected, and it exits when shutdown is signalled.
 * The accept, receive and send callbacks take the same lock as start and stop, and they share
 * _client and the receive buffer. RemovePort stops the server once no recorded port remains.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using PrideMex.Util;

namespace PrideMex.Hosting.Silverlight
{
  /// <summary>
  /// Provide support for Silver's socket code.
  /// </summary>
  internal class PolicySocketServer : IDisposable
  {
    /// <summary>
    /// The constructor is private, so this is the only instance.
    /// </summary>
    static public PolicySocketServer Instance = new PolicySocketServer();
    private TcpListener _listener;
    private TcpClient _client;
    private const string _policyRequestString = "<policy-file-request/>";
    private Thread _policyThread;
    /// <summary>
    /// Ports registered by callers; the server stays up while this list is non-empty, and each port
    /// is held only once.
    /// </summary>
    private List<Int32> _enabledPort = new List<Int32> ();
    private int _receivedLength;
    /// <summary>
    /// Sized to the request string, so a receive never takes more bytes than the request holds.
    /// </summary>
    private byte[] _receiveBuffer = new Byte[_policyRequestString.Length];
    /// <summary>
    /// Static, and shared by every instance. It is set when the current connection's request has
    /// been answered or rejected, which releases the accept loop.
    /// </summary>
    static private ManualResetEvent _tcpClientConnected = new ManualResetEvent (false);
    /// <summary>
    /// Auto-reset, so a Set wakes the accept loop once and then clears itself.
    /// </summary>
    static private AutoResetEvent _shutdownRequested = new AutoResetEvent (false);
    private Object _synchObj = new Object ();
    private bool _started;

    private PolicySocketServer ()
    {
    }

    /// <summary>
    /// enables requests on loopback
    /// </summary>
    /// <param name="port">the port that is started implicitly when enabling sockets</param>
    public bool StartSocketServer (Int32 port, ref Exception exception)
    {
      try
      {
        lock (_synchObj)
        {
          // The port is recorded even when the server is already running, so a later RemovePort
          // for it is matched.
          if (!_enabledPort.Contains (port))
            _enabledPort.Add (port);

          if (_started)
            return true;

          Logger.WriteLine (LogLevels.Info, "Starting PolicySocketServer.");

          // Listens only on loopback, on a fixed port that does not depend on the port argument.
          _listener = new TcpListener (IPAddress.Loopback, 943);
          _listener.Start ();
          _started = true;

          _policyThread = new Thread
            (
              delegate ()
                {
                  // The event is reset before each accept so that a Set left by the previous
                  // connection cannot skip the wait. WaitAny returns 1 for _shutdownRequested,
                  // which ends the thread; 0 starts another accept.
                  do
                  {
                    _tcpClientConnected.Reset();
                    Console.WriteLine ("Waiting for client connection...");
                    _listener.BeginAcceptTcpClient (OnBeginAccept, null);
                  }
                  while (WaitHandle.WaitAny (new WaitHandle[] {_tcpClientConnected, _shutdownRequested}) != 1);
                }
            );

          _policyThread.Start();
        }
      }
      catch (Exception ex)
      {
        // A failure is reported through the ref parameter and the log, and the method returns
        // false.
        exception = ex;
        Logger.LogException (ex);
        return false;
      }
      return true;
    }

    public bool StartSocketServer (Int32 port)
    {
      Exception ex = null;
      return StartSocketServer (port, ref ex);
    }

    public void RemovePort (Int32 port)
    {
      lock (_synchObj)
      {
        if (_enabledPort.Contains (port))
          _enabledPort.Remove (port);
        // This check also runs when the port was never recorded, so removing any port from an
        // empty list calls StopSocketServer.
        if (_enabledPort.Count == 0)
          StopSocketServer ();
      }
    }

    public void StopSocketServer ()
    {
      lock (_synchObj)
      {
        try
        {
          if (!_started)
            return;
          // Wakes the accept thread, which gets 500 ms to exit before it is aborted.
          _shutdownRequested.Set();

          if (!_policyThread.Join (500))
            _policyThread.Abort();
          _policyThread = null;
          Logger.WriteLine (LogLevels.Info, "Shutting down the policy socket server.");
        }
        catch(Exception ex)
        {
          Logger.LogException (ex);
        }
        finally
        {
          // Runs on every path, including the early return when the server is not started. It
          // releases the thread, listener and client and clears _started, so a later start
          // rebuilds everything.
          if (_policyThread != null && _policyThread.IsAlive)
          {
            _policyThread.Abort();
            _policyThread = null;
          }
          if (_listener != null)
          {
            _listener.Stop();
            _listener = null;
          }
          if (_client != null)
          {
            _client.Client.Close();
            _client = null;
          }
          _started = false;
        }
      }
    }

    private byte[] GetPolicyBuffer ()
    {
      lock (_synchObj)
      {
        // Grants any domain TCP socket access to ports 4502-4534.
        String s =
          @"<?xml version=""1.0"" encoding=""utf-8""?>
                            <access-policy>
                              <cross-domain-access>
                                <policy>
                                  <allow-from>
                                    <domain uri=""*"" />
                                  </allow-from>
                                  <grant-to>
                                  <socket-resource port=""4502-4534"" protocol=""tcp"" />
                                 </grant-to>
                                </policy>
                              </cross-domain-access>
                            </access-policy>";
        return Encoding.UTF8.GetBytes (s);
      }
    }

    private void OnBeginAccept (IAsyncResult ar)
    {
      lock (_synchObj)
      {
        try
        {
          // A null listener means the server was stopped, so the callback returns before ending
          // the accept.
          if (_listener == null)
            return;
          _client = _listener.EndAcceptTcpClient (ar);
          _client.Client.BeginReceive
            (_receiveBuffer, 0, _policyRequestString.Length, SocketFlags.None, OnReceiveComplete, null);
        }
        catch (Exception ex)
        {
          Logger.LogException (ex);
        }
      }
    }

    private void OnReceiveComplete (IAsyncResult ar)
    {
      lock (_synchObj)
      {
        try
        {
          int received = _client.Client.EndReceive (ar);
          // Zero bytes means the peer closed the connection, so it is dropped and the accept loop
          // is released.
          if (received == 0)
          {
            _client.Client.Close();
            _client = null;
            _receivedLength = 0;
            _tcpClientConnected.Set();
            return;
          }
          _receivedLength += received;

          // Handles partial reads. For the 22-character request, a first read of 10 bytes starts
          // the next receive at offset 10, asking for 12 bytes.
          if (_receivedLength < _policyRequestString.Length)
          {
            _client.Client.BeginReceive
              (
                _receiveBuffer, _receivedLength, _policyRequestString.Length - _receivedLength, SocketFlags.None,
                OnReceiveComplete,
                null
              );
            return;
          }

          String requestBuffer = Encoding.UTF8.GetString (_receiveBuffer, 0, _receivedLength);

          // The comparison ignores case; any other content closes the connection.
          if (StringComparer.InvariantCultureIgnoreCase.Compare (requestBuffer, _policyRequestString) != 0)
          {
            _client.Client.Close();
            _client = null;
            _receivedLength = 0;
            _tcpClientConnected.Set();
            return;
          }

          Logger.WriteLine (LogLevels.Info, "Client policy file request received on Loopback address.");

          byte[] policyBuffer = GetPolicyBuffer();
          // The client is passed as the callback state, so OnSendComplete closes this connection
          // even if _client has changed by then.
          _client.Client.BeginSend (policyBuffer, 0, policyBuffer.Length, SocketFlags.None, OnSendComplete, _client);
        }
        catch (Exception)
        {
          _client.Client.Close();
          _client = null;
        }

        // Reached after the send starts or after an exception. It resets the count for the next
        // connection and releases the accept loop.
        _receivedLength = 0;
        _tcpClientConnected.Set();
      }
    }

    private void OnSendComplete (IAsyncResult ar)
    {
      lock (_synchObj)
      {
        TcpClient client = (TcpClient)ar.AsyncState;
        try
        {
          client.Client.EndSend (ar);
          Logger.WriteLine (LogLevels.Info, "Policy file send.");
        }
        catch(Exception ex)
        {
          Logger.LogException (ex);
        }
        finally
        {
          client.Client.Close();
          // Clears the shared field only if it still refers to this connection.
          if (_client == client)
            _client = null;
        }
      }
    }
    private bool disposed;
    ~PolicySocketServer ()
    {
      Dispose (false);
    }

    private void Dispose (bool disposing)
    {
      // This flag makes disposal run once; both the finalizer and Dispose only stop the server.
      if (disposed)
        return;
      StopSocketServer();
      disposed = true;
    }
    public void Dispose ()
    {
      Dispose (true);
      GC.SuppressFinalize (this);
    }
  }
}
