using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Represents a RPC server
    /// </summary>
    public class ConnectionServer : IDisposable
    {
        /// <summary>
        /// Externally setted server event listener
        /// </summary>
        public IConnectionServerEventListener ServerEventListener { private get; set; }

        /// <summary>
        /// Makes a message tracing during running
        /// By default it is disabled
        /// </summary>
        public bool EnableMsgTrace { get; set; }

        /// <summary>
        /// Constructs an instance of ConnectionServer
        /// </summary>
        /// <param name="connInfo">connection info</param>
        public ConnectionServer(ConnectionInfo connInfo)
        {
            // The listeners are built before the accepter so it never holds a null listener; they
            // keep a reference back to this server.
            _connectionAccepterEventListener = new ConnectionAccepterEventListener(this);
            _connectionStatusEventListener = new ConnectionStatusEventListener(this);
            _connInfo = connInfo;
            _connAccepter = new ConnectionAccepter(connInfo);
            _connAccepter.EventListener = _connectionAccepterEventListener;
        }

        /// <summary>
        /// Sets event handler to process general connection event
        /// NOTE - this function shall be called prior to Start()
        /// </summary>
        /// <param name="listener"></param>
        public void set_EventListener(IConnectionEventListener listener)
        {
            lock (_syncObj)
            {
                // The connection-level listener excludes every other setting: it is refused once
                // any channel item exists, and it blocks all later channel items through
                // _bDisableChannel.
                if (_bStarted || _bDisableChannel || _config.Count > 0)
                {
                    throw new InvalidOperationException();
                }

                // From here on every channel overload throws, so the config list holds either this
                // single Unspecified item or only channel items.
                _bDisableChannel = true;

                // Stored rather than applied, because each accepted connection is configured later
                // from the same list in ConfigConnection.
                ConfigItem item = new ConfigItem()
                {
                    m_endPointType = EndPointType.Unspecified,
                    m_handler = listener,
                };

                _config.Add(item);
            }
        }

        ///<summary>
        /// Sets event handler to process msg stream event
        /// NOTE - this function shall be called prior to Start()
        /// </summary>
        /// <param name="channelName">
        /// the name of the channel accepting new connection
        /// </param>
        /// <param name="listener">event listener</param>
        public void set_EventListener(string channelName, IMsgStreamEndPointEventListener listener)
        {
            lock (_syncObj)
            {
                // Registering after Start throws, since connections already accepted would never
                // get the new channel.
                if (_bStarted || _bDisableChannel)
                {
                    throw new InvalidOperationException();
                }

                // One item is added per call; the same channel name given twice yields two
                // CreateChannel calls on each connection.
                ConfigItem item = new ConfigItem()
                {
                    m_channelName = channelName,
                    m_endPointType = EndPointType.MsgStreamEndPoint,
                    m_handler = listener,
                };

                _config.Add(item);
            }
        }

        ///<summary>
        /// Sets event handler to process msg event
        /// NOTE - this function shall be called prior to Start()
        /// </summary>
        /// <param name="channelName">
        /// the name of the channel accepting new connection
        /// </param>
        /// <param name="listener">event listener</param>
        /// <param name="msgFactory">the message factory</param>
        public void set_EventListener(string channelName, IMsgEndPointEventListener listener, IMsgFactory msgFactory)
        {
            lock (_syncObj)
            {
                if (_bStarted || _bDisableChannel)
                {
                    throw new InvalidOperationException();
                }

                ConfigItem item = new ConfigItem()
                {
                    m_channelName = channelName,
                    m_endPointType = EndPointType.MsgEndPoint,
                    m_handler = listener,
                    m_msgFactory = msgFactory,
                };

                _config.Add(item);
            }
        }

        ///<summary>
        /// Sets event handler to process servie msg event
        /// NOTE - this function shall be called prior to Start()
        /// </summary>
        /// <param name="channelName">
        /// the name of the channel accepting new connection
        /// </param>
        /// <param name="listener">event listener</param>
        /// <param name="serviceMsgFactory">the message factory</param>
        public void set_EventListener(string channelName, IServiceMsgEndPointEventListener listener, IServiceMsgFactory serviceMsgFactory)
        {
            lock (_syncObj)
            {
                if (_bStarted || _bDisableChannel)
                {
                    throw new InvalidOperationException();
                }

                ConfigItem item = new ConfigItem()
                {
                    m_channelName = channelName,
                    m_endPointType = EndPointType.ServiceMsgEndPoint,
                    m_handler = listener,
                    m_serviceMsgFactory = serviceMsgFactory,
                };

                _config.Add(item);
            }
        }

        ///<summary>
        /// Sets event handler to process servie event
        /// NOTE - this function shall be called prior to Start()
        /// </summary>
        /// <param name="channelName">
        /// the name of the channel accepting new connection
        /// </param>
        /// <param name="listener">event listener</param>
        /// <param name="serviceMsgFactory">the message factory</param>
        public void set_EventListener(string channelName, IServiceEndPointEventListener listener, IServiceMsgFactory serviceMsgFactory)
        {
            lock (_syncObj)
            {
                if (_bStarted || _bDisableChannel)
                {
                    throw new InvalidOperationException();
                }

                ConfigItem item = new ConfigItem()
                {
                    m_channelName = channelName,
                    m_endPointType = EndPointType.ServiceEndPoint,
                    m_handler = listener,
                    m_serviceMsgFactory = serviceMsgFactory,
                };

                _config.Add(item);
            }
        }

        /// <summary>
        /// Starts to accept new connections
        /// </summary>
        public void Start()
        {
            lock (_syncObj)
            {
                // Starting with nothing registered throws, because every accepted connection would
                // otherwise get no listener and no channels.
                if (0 == _config.Count)
                {
                    throw new InvalidOperationException("Not configured yet");
                }
            }

            // Set outside the lock, so a registration running at the same moment as Start can
            // still slip in.
            _bStarted = true;

            _connAccepter.Start();
        }

        /// <summary>
        /// Stops server and all active connections
        /// </summary>
        public void Stop()
        {
            Dispose();
        }

        /// <summary>
        /// Stops server and all active connections
        /// </summary>
        public void Dispose()
        {
            // The listener is cleared first so the connection stops that follow raise no
            // OnConnectionRemoved callbacks to the outside.
            ServerEventListener = null;

            _connAccepter.Stop();

            // RemoveAllConnections stops the connections without raising removal events; the
            // accepter is stopped first so no new connection is added during this.
            RemoveAllConnections();

            // Clearing the config lets a later accepted connection, or a second Start, find no
            // configuration.
            ClearConfig();
        }

        /// <summary>
        /// A customization point to be overriden by subclass to customize
        /// the handling of the fatal error of the server
        /// </summary>
        /// <param name="error">fatal error reported</param>
        protected virtual void OnError(Exception error)
        {
            // Always traced, even when no listener is set, so the error is never lost.
            Trace.WriteLine(error.ToString());

            // notify outside world
            try
            {
                // The property is copied to a local so a Dispose clearing it at the same time
                // cannot cause a null call.
                IConnectionServerEventListener listener = ServerEventListener;

                if (null != listener)
                {
                    listener.OnError(this, error);
                }
            }
            catch (Exception e)
            {
                // A throwing listener is only traced so it cannot break the accepter callback that
                // reported the error.
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Configures the new accepted connection
        /// </summary>
        /// <param name="connection">the new accepted connection</param>
        protected void ConfigConnection(IConnection connection)
        {
            // Set before any channel is created, so a failure during setup is already routed to
            // RemoveConnection.
            connection.StatusEventListener = _connectionStatusEventListener;

            // Called with _syncObj held by AcceptConnection, so the list cannot change while it is
            // walked.
            foreach (ConfigItem item in _config)
            {
                if (!ConfigChannel(item, connection))
                {
                    // A false result only traces; the remaining items are still applied and the
                    // connection is still accepted.
                    Trace.WriteLine("Invalid config item ignored.");
                }
            }
        }

        /// <summary>
        /// A customization point provided to subclass for bootstrapping 
        /// the new accepted connection by creating any preloaded channels 
        /// and endpoints.
        /// 
        /// Subclasses can override this function to allow different pre-loaded
        /// channels and endpoints based on some condition.
        /// </summary>
        /// <param name="configItem">configured item</param>
        /// <param name="connection">the new accepted connection</param>
        /// <returns>
        /// true if successfull, otherwise false.
        /// This function can prohibit further processing if it returns false.
        /// </returns>
        protected virtual bool ConfigChannel(ConfigItem configItem, IConnection connection)
        {
            bool bSucceed = true;

            string channelName = configItem.m_channelName;

            // Each case casts m_handler to the type the matching set_EventListener overload
            // stored, so a subclass adding items must keep type and handler in step.
            switch (configItem.m_endPointType)
            {
                case EndPointType.Unspecified:
                    {
                        IConnectionEventListener eventListener = (IConnectionEventListener)configItem.m_handler;
                        connection.EventListener = eventListener;
                    }
                    break;

                case EndPointType.MsgStreamEndPoint:
                    {
                        IMsgStreamEndPointEventListener eventListener = (IMsgStreamEndPointEventListener)configItem.m_handler;
                        // The server keeps no reference to the channel or endpoint; the connection
                        // owns them.
                        connection.CreateChannel(channelName).CreateMsgStreamEndPoint().EventListener = eventListener;
                    }
                    break;

                case EndPointType.MsgEndPoint:
                    {
                        IMsgFactory msgFactory = configItem.m_msgFactory;
                        IMsgEndPointEventListener eventListener = (IMsgEndPointEventListener)configItem.m_handler;
                        IMsgEndPoint endPoint = connection.CreateChannel(channelName).CreateMsgEndPoint(msgFactory);
                        endPoint.EventListener = eventListener;
                        // The server's trace flag is read per connection, so a change takes effect
                        // only for connections accepted afterwards.
                        endPoint.EnableMsgTrace = EnableMsgTrace;
                    }
                    break;

                case EndPointType.ServiceMsgEndPoint:
                    {
                        IServiceMsgFactory serviceMsgFactory = configItem.m_serviceMsgFactory;
                        IServiceMsgEndPointEventListener eventListener = (IServiceMsgEndPointEventListener)configItem.m_handler;
                        IServiceMsgEndPoint endPoint = connection.CreateChannel(channelName).CreateServiceMsgEndPoint(serviceMsgFactory);
                        endPoint.EventListener = eventListener;
                        endPoint.EnableMsgTrace = EnableMsgTrace;
                    }
                    break;

                case EndPointType.ServiceEndPoint:
                    {
                        IServiceMsgFactory serviceMsgFactory = configItem.m_serviceMsgFactory;
                        IServiceEndPointEventListener eventListener = (IServiceEndPointEventListener)configItem.m_handler;
                        IServiceEndPoint endPoint = connection.CreateChannel(channelName).CreateServiceEndPoint(serviceMsgFactory);
                        endPoint.EventListener = eventListener;
                        endPoint.EnableMsgTrace = EnableMsgTrace;
                    }
                    break;

                // Only reachable for an end point type that no set_EventListener overload
                // produces.
                default:
                    bSucceed = false;
                    break;
            }

            return bSucceed;
        }

        /// <summary>
        /// Is invoked when a new connection is accepted. It configures
        /// the new accepted connection and notify the outside world.
        /// 
        /// It is called by connection accepter event callback
        /// </summary>
        /// <param name="connection">new accepted connection</param>
        protected void AcceptConnection(IConnection connection)
        {
            Trace.WriteLine(String.Format("Connection accepted - {0}", connection.Name));

            lock (_syncObj)
            {
                // Configuration and list insertion share one lock so Stop cannot clear the list
                // between them and leave a configured connection untracked.
                ConfigConnection(connection);

                _connections.Add(connection);
            }

            // The outside listener sees the connection before it starts, so it can attach its own
            // handlers in time for the first message.
            FireConnectionAcceptedEvent(connection);

            // Started last, outside the lock, so incoming traffic finds the channels and listeners
            // already in place.
            connection.Start();
        }

        /// <summary>
        /// Is invoked when a connection is dead. It removes
        /// the connection and notify the outside world.
        /// 
        /// It is called by connection status event callback
        /// </summary>
        /// <param name="connection">dead connection</param>
        protected void RemoveConnection(IConnection connection)
        {
            bool bFound = false;

            lock (_syncObj)
            {
                // Matched by reference, not equality, so only the very object that was accepted is
                // removed.
                foreach (IConnection existingConnection in _connections)
                {
                    if (Object.ReferenceEquals(existingConnection, connection))
                    {
                        bFound = true;
                        // Safe to remove during foreach only because the loop breaks immediately
                        // after.
                        _connections.Remove(existingConnection);
                        break;
                    }
                }
            }

            // A connection already removed, for example by Stop, is neither stopped again nor
            // reported twice.
            if (bFound)
            {
                // Stopped outside the lock because Stop may call back into the server and re-enter
                // _syncObj.
                connection.Stop();

                // notify outside
                FireConnectionRemovedEvent(connection);
            }
        }

        /// <summary>
        /// Notify the outside world the new accepted connection
        /// </summary>
        /// <param name="connection">new accepted connection</param>
        protected void FireConnectionAcceptedEvent(IConnection connection)
        {
            // A throwing listener must not stop AcceptConnection from starting the connection, so
            // its exception is only traced.
            try
            {
                // notify outside
                IConnectionServerEventListener listener = ServerEventListener;

                if (null != listener)
                {
                    listener.OnConnectionAccepted(this, connection);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Notify the outside world the removed connection
        /// </summary>
        /// <param name="connection">the removed connection</param>
        protected void FireConnectionRemovedEvent(IConnection connection)
        {
            try
            {
                // notify outside
                IConnectionServerEventListener listener = ServerEventListener;

                if (null != listener)
                {
                    listener.OnConnectionRemoved(this, connection);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Removes all connections and clear them
        /// </summary>
        protected void RemoveAllConnections()
        {
            IConnection[] connections = null;

            lock (_syncObj)
            {
                // A snapshot is taken so the connections can be stopped outside the lock, where
                // their callbacks may re-enter RemoveConnection.
                connections = new IConnection[_connections.Count];
                _connections.CopyTo(connections);
                // Cleared first so RemoveConnection, if called back during Stop, finds nothing and
                // fires no event.
                _connections.Clear();
            }

            foreach (IConnection connection in connections)
            {
                connection.Stop();
            }
        }

        /// <summary>
        /// Clears configuration
        /// </summary>
        protected void ClearConfig()
        {
            lock (_syncObj)
            {
                _config.Clear();
            }
        }

        /// <summary>
        /// an object that holds information for deferred setting
        /// </summary>
        protected class ConfigItem
        {
            public string m_channelName;
            public EndPointType m_endPointType;
            public Object m_handler;
            public IMsgFactory m_msgFactory;
            public IServiceMsgFactory m_serviceMsgFactory;
        };

        /// <summary>
        /// Event listener attached to ConnectionAccepter
        /// </summary>
        protected class ConnectionAccepterEventListener : IConnectionAccepterEventListener
        {
            private ConnectionServer _me;

            public ConnectionAccepterEventListener(ConnectionServer me)
            {
                _me = me;
            }

            public void OnError(ConnectionAccepter accepter, Exception error)
            {
                _me.OnError(error);
            }

            public void OnConnectionAccepted(ConnectionAccepter accepter, IConnection connection)
            {
                try
                {
                    // An exception while configuring or starting one connection is traced and not
                    // passed to the accepter, so it keeps accepting.
                    _me.AcceptConnection(connection);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// Event listener attached to connection
        /// </summary>
        protected class ConnectionStatusEventListener : IConnectionStatusEventListener
        {
            private ConnectionServer _me;

            public ConnectionStatusEventListener(ConnectionServer me)
            {
                _me = me;
            }

            public void OnError(IConnection sender, Exception error)
            {
                try
                {
                    _me.RemoveConnection(sender);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        protected readonly ConnectionInfo _connInfo;
        protected readonly ConnectionAccepter _connAccepter;
        protected readonly ConnectionAccepterEventListener _connectionAccepterEventListener;
        protected readonly ConnectionStatusEventListener _connectionStatusEventListener;
        protected readonly List<IConnection> _connections = new List<IConnection>();
        protected readonly Object _syncObj = new Object();

        protected List<ConfigItem> _config = new List<ConfigItem>();

        protected bool _bStarted = false;
        protected bool _bDisableChannel = false;
    }
}
