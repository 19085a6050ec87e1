using System;

using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Connection that auto restores itself if lost.
    /// </summary>
    public class ConnectionEx : IConnection
    {
        /// <summary>
        /// Connection status event listener that reconnects the outer class on error.
        /// </summary>
        private class ConnectionStatusEventListener : IConnectionStatusEventListener
        {
            private readonly ConnectionEx _me;

            public ConnectionStatusEventListener(ConnectionEx me)
            {
                _me = me;
            }

            /// <summary>
            /// The outer status listener is told first. Then, under the lock, the failed connection
            /// is disposed and, unless reconnecting is off or the object is disposed, a new one is
            /// created and connected with autoStart.
            /// </summary>
            public void OnError(IConnection sender, Exception error)
            {
                var statusListener = _me.StatusEventListener;
                if (statusListener != null)
                    statusListener.OnError(_me, error);
                try
                {
                    lock (_me._syncObj)
                    {
                        _me.CloseConnection();
                        if (_me.AutoReconnect && !_me._disposed)
                        {
                            _me.CreateConnection();
                            _me.BeginConnect(true, OnConnectCompleted, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while recreating or starting the connect are reported to the outer
                    // listener, not thrown into the inner connection's error path.
                    if (statusListener != null)
                        statusListener.OnError(_me, ex);
                }
            }

            /// <summary>
            /// A failed connect goes back through OnError, so reconnect attempts repeat until one
            /// succeeds, AutoReconnect is turned off or the object is disposed.
            /// </summary>
            private void OnConnectCompleted(IAsyncResult ar)
            {
                try
                {
                    _me.EndConnect(ar);
                }
                catch (Exception ex)
                {
                    _me._connectionStatusEventListener.OnError(_me, ex);
                }
            }
        }

        /// <summary>
        /// Create extensible connection
        /// </summary>
        /// <param name="connInfo">default connection information</param>
        public ConnectionEx(ConnectionInfo connInfo)
        {
            _connectionStatusEventListener = new ConnectionStatusEventListener(this);
            _connInfo = connInfo;
            CreateConnection();
        }

        /// <summary>
        /// True if auto reconnect mode is on.
        /// </summary>
        public bool AutoReconnect
        {
            get
            {
                return _autoReconnect;
            }
            set
            {
                _autoReconnect = value;
            }
        }

        /// <summary>
        /// Return current connection and throw if null.
        /// </summary>
        /// <param name="throwIfNull">throw if connection is null</param>
        /// <returns></returns>
        protected IConnection GetConnection(bool throwIfNull)
        {
            // Throws when no connection exists, for example after Dispose.
            lock (_syncObj)
            {
                if (_connection == null && throwIfNull)
                    throw new InvalidOperationException();
                return _connection;
            }
        }
 
        #region IConnection Members

        /// <summary>
        /// Connection name.
        /// </summary>
        public string Name
        {
            get
            {
                var connection = GetConnection(false);
                if (connection != null)
                    return connection.Name;
                return "";
            }
        }

        /// <summary>
        /// True if underlying stream is connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                var connection = GetConnection(false);
                return connection == null ? false : connection.IsConnected;
            }
        }

        /// <summary>
        /// Connection event listener.
        /// </summary>
        public IConnectionEventListener EventListener
        {
            // The listener is kept so every connection created later by a reconnect gets it too.
            set
            {
                lock (_syncObj)
                {
                    _connectionEventListener = value;
                    if (_connection != null)
                        _connection.EventListener = _connectionEventListener;
                }
            }
        }

        public IConnectionStatusEventListener StatusEventListener
        {
            private get;
            set;
        }

        /// <summary>
        /// Should be called if not connected with autoconnect mode on in order to activate asynchronous connection.
        /// </summary>
        /// <param name="autoStart">true to auto start after connect</param>
        /// <param name="callback">async callback</param>
        /// <param name="state">async state</param>
        /// <returns>async result</returns>
        public IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state)
        {
            return GetConnection(true).BeginConnect(autoStart, callback, state);
        }

        /// <summary>
        /// Should be called if not connected with autoconnect mode on in order to activate asynchronous connection.
        /// </summary>
        /// <param name="autoStart">true to auto start after connect</param>
        /// <param name="callback">async callback</param>
        /// <param name="state">async state</param>
        /// <returns>async result</returns>
        public IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state, int timeoutMilliseconds)
        {
            return GetConnection(true).BeginConnect(autoStart, callback, state, timeoutMilliseconds);
        }

        /// <summary>
        /// End asynchronous connect.
        /// </summary>
        /// <param name="ar">async result</param>
        public void EndConnect(IAsyncResult ar)
        {
            GetConnection(true).EndConnect(ar);
        }

        /// <summary>
        /// Start listening the connection.
        /// EventListener should be set prior to start in order not to miss events.
        /// </summary>
        public void Start()
        {
            GetConnection(true).Start();
        }

        public void Stop()
        {
            Dispose();
        }
        
        /// <summary>
        /// Write message
        /// </summary>
        /// <param name="msg">message stream to be written</param>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no connection.</exception>
        public void Write(OutMsgStream msg)
        {
            GetConnection(true).Write(msg);
        }

        public void WriteAsync(OutMsgStream msg)
        {
            GetConnection(true).WriteAsync(msg);
        }

        public IAsyncResult BeginWrite(OutMsgStream msg, AsyncCallback callback, object state)
        {
            return GetConnection(true).BeginWrite(msg, callback, state);
        }

        public void EndWrite(IAsyncResult ar)
        {
            GetConnection(true).EndWrite(ar);
        }
        /// <summary>
        /// Create new out message stream.
        /// </summary>
        /// <returns>new out message stream</returns>
        public OutMsgStream AllocateOutMsgStream()
        {
            return GetConnection(true).AllocateOutMsgStream();
        }

        /// <summary>
        /// Current number of channels
        /// </summary>
        public int ChannelCount
        {
            get
            {
                return _channelMultiplexer.ChannelCount;
            }
        }

        /// <summary>
        /// Get passthrough channel, if created.
        /// </summary>
        /// <returns>passthrough channel or null</returns>
        public IChannel GetPassthroughChannel()
        {
            return _channelMultiplexer.GetPassthroughChannel();
        }

        /// <summary>
        /// Create new channel
        /// </summary>
        /// <param name="name">non-empty channel name</param>
        /// <returns>new channel</returns>
        public IChannel CreateChannel(string name)
        {
            return _channelMultiplexer.CreateChannel(name);
        }

        /// <summary>
        /// Remove channel
        /// </summary>
        /// <param name="channel">channel to be removed</param>
        /// <returns>1 if a channel was removed, 0 otherwise</returns>
        public int RemoveChannel(IChannel channel)
        {
            return _channelMultiplexer.RemoveChannel(channel);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (_disposed)
                return;
            // The flag is set before taking the lock. A reconnect already running under the lock
            // finishes, and any later OnError sees it and stops reconnecting.
            _disposed = true;

            lock (_syncObj)
            {
                CloseConnection();
            }
        }

        #endregion

        private void CreateConnection()
        {
            _connection = new Connection(_connInfo);
            _connection.StatusEventListener = _connectionStatusEventListener;
            // Rebinding moves the channels to the new connection, so channels survive reconnects.
            _channelMultiplexer.Bind(_connection);

            if (_connectionEventListener != null)
                _connection.EventListener = _connectionEventListener;
        }

        private void CloseConnection()
        {
            IConnection connection = _connection;
            if (connection != null)
            {
                // The field is cleared before disposing, so nothing reaches the dying connection
                // through GetConnection.
                _connection = null;
                connection.Dispose();
            }
        }

        private ConnectionInfo _connInfo;
        private IConnection _connection;
        private IConnectionEventListener _connectionEventListener;
        private readonly IConnectionStatusEventListener _connectionStatusEventListener;
        private bool _disposed;
        private readonly ChannelMultiplexer _channelMultiplexer = new ChannelMultiplexer();
        private bool _autoReconnect = true;
        private readonly object _syncObj = new object();
    }
}
