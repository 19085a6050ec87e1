using System;
using System.Collections.Generic;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Manages the sharing of connections and provides an easy way to
    /// create and destroy endpoints based on the connection info.
    /// </summary>
    [System.Obsolete]
    public class EndPointManager : IEndPointManager, IDisposable
    {
        #region static factory

        /// <summary>
        /// Instance provided for the convenience
        /// </summary>
        public static readonly EndPointManager Instance = new EndPointManager();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an instance of EndPointManager
        /// </summary>
        protected EndPointManager()
        {
        }

        #endregion

        /// <summary>
        /// Gets all connections
        /// </summary>
        public IEnumerable<IConnection> Connections
        {
            get
            {
                // A copy is returned so callers may enumerate while connections are added or
                // removed.
                lock (_connections)
                {
                    IConnection[] ret = new IConnection[_connections.Count];
                    _connections.Values.CopyTo(ret, 0);
                    return ret;
                }
            }
        }

        #region IEndPointManager

        /// <summary>
        /// Asynchronously creates a IMsgStreamEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <param name="callback">the optional asynchronous callback</param>
        /// <param name="state">the user-provided state object</param>
        /// <returns>
        /// An IAsyncResult that references the asynchronous creation
        /// </returns>
        public IAsyncResult BeginCreateMsgStreamEndPoint(
            string name, IMsgStreamEndPointEventListener eventListener, ConnectionInfo connInfo,
            AsyncCallback callback, object state)
        {
            bool isNewConnection;
            // Connections are shared by the text of ConnectionInfo; only the caller that created
            // the connection starts connecting it.
            IConnection connection = GetConnection(connInfo, out isNewConnection);

            // The channel and endpoint are created before the connection is connected, so the
            // listener is in place for the first message.
            IMsgStreamEndPoint endPoint = connection.CreateChannel(name).CreateMsgStreamEndPoint();
            endPoint.EventListener = eventListener;

            return BeginConnect(connection, isNewConnection, endPoint, callback, state);
        }

        /// <summary>
        /// Completes the asynchronous CreateMsgStreamEndPoint operation.
        /// </summary>
        /// <param name="ar">the reference to the pending asynchronous request to finish</param>
        /// <returns>core endpoint</returns>
        public IMsgStreamEndPoint EndCreateMsgStreamEndPoint(IAsyncResult ar)
        {
            return EndCreateEndPoint<IMsgStreamEndPoint>(ar);
        }

        /// <summary>
        /// Synchronously creates an IMsgStreamEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <returns>core endpoint</returns>
        public IMsgStreamEndPoint CreateMsgStreamEndPoint(
            string name, IMsgStreamEndPointEventListener eventListener, ConnectionInfo connInfo)
        {
            // Blocks in End until the connect finishes; when the connection already existed the
            // result is complete at once.
            return EndCreateMsgStreamEndPoint(
                BeginCreateMsgStreamEndPoint(name, eventListener, connInfo, null, null));
        }

        /// <summary>
        /// Asynchronously Creates an IMsgEndPoint of the specified name
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="msgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <param name="callback">the optional asynchronous callback</param>
        /// <param name="state">the user-provided state object</param>
        /// <returns>An IAsyncResult that references the asynchronous creation</returns>
        public IAsyncResult BeginCreateMsgEndPoint(
            string name, IMsgFactory msgFactory, IMsgEndPointEventListener eventListener, ConnectionInfo connInfo,
            AsyncCallback callback, object state)
        {
            bool isNewConnection;
            IConnection connection = GetConnection(connInfo, out isNewConnection);

            IMsgEndPoint endPoint = connection.CreateChannel(name).CreateMsgEndPoint(msgFactory);
            endPoint.EventListener = eventListener;

            return BeginConnect(connection, isNewConnection, endPoint, callback, state);
        }

        /// <summary>
        /// Completes the asynchronous CreateMsgEndPoint operation
        /// </summary>
        /// <param name="ar">the reference to the pending asynchronous request to finish</param>
        /// <returns>core endpoint</returns>
        public IMsgEndPoint EndCreateMsgEndPoint(IAsyncResult ar)
        {
            return EndCreateEndPoint<IMsgEndPoint>(ar);
        }

        /// <summary>
        /// Synchronously Creates an IMsgEndPoint of the specified name
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="msgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <returns>core endpoint</returns>
        public IMsgEndPoint CreateMsgEndPoint(
            string name, IMsgFactory msgFactory, IMsgEndPointEventListener eventListener, ConnectionInfo connInfo)
        {
            return EndCreateMsgEndPoint(
                BeginCreateMsgEndPoint(name, msgFactory, eventListener, connInfo, null, null));
        }

        /// <summary>
        /// Asynchronously creates a IServiceMsgEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="serviceMsgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <param name="callback">the optional asynchronous callback</param>
        /// <param name="state">the user-provided state object</param>
        /// <returns>An IAsyncResult that references the asynchronous creation</returns>
        public IAsyncResult BeginCreateServiceMsgEndPoint(
            string name, IServiceMsgFactory serviceMsgFactory, IServiceMsgEndPointEventListener eventListener, ConnectionInfo connInfo,
            AsyncCallback callback, object state)
        {
            bool isNewConnection;
            IConnection connection = GetConnection(connInfo, out isNewConnection);

            IServiceMsgEndPoint endPoint = connection.CreateChannel(name).CreateServiceMsgEndPoint(serviceMsgFactory);
            endPoint.EventListener = eventListener;

            return BeginConnect(connection, isNewConnection, endPoint,
                                     callback, state);
        }

        /// <summary>
        /// Completes the asynchronous CreateServiceMsgEndPoint operation.
        /// </summary>
        /// <param name="ar">the reference to the pending asynchronous request to finish</param>
        /// <returns>service endpoint</returns>
        public IServiceMsgEndPoint EndCreateServiceMsgEndPoint(IAsyncResult ar)
        {
            return EndCreateEndPoint<IServiceMsgEndPoint>(ar);
        }

        /// <summary>
        /// Synchronously creates a IServiceMsgEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="serviceMsgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <returns>service endpoint</returns>
        public IServiceMsgEndPoint CreateServiceMsgEndPoint(
            string name, IServiceMsgFactory serviceMsgFactory, IServiceMsgEndPointEventListener eventListener, ConnectionInfo connInfo)
        {
            return EndCreateServiceMsgEndPoint(
                BeginCreateServiceMsgEndPoint(name, serviceMsgFactory, eventListener, connInfo, null, null));
        }

        /// <summary>
        /// Asynchronously creates a IServiceEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="serviceMsgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <param name="callback">the optional asynchronous callback</param>
        /// <param name="state">the user-provided state object</param>
        /// <returns>An IAsyncResult that references the asynchronous creation</returns>
        public IAsyncResult BeginCreateServiceEndPoint(
            string name, IServiceMsgFactory serviceMsgFactory, IServiceEndPointEventListener eventListener, ConnectionInfo connInfo,
            AsyncCallback callback, object state)
        {
            bool isNewConnection;
            IConnection connection = GetConnection(connInfo, out isNewConnection);

            IServiceEndPoint endPoint = connection.CreateChannel(name).CreateServiceEndPoint(serviceMsgFactory);
            endPoint.EventListener = eventListener;

            return BeginConnect(connection, isNewConnection, endPoint,
                                     callback, state);
        }

        /// <summary>
        /// Completes the asynchronous CreateServiceEndPoint operation.
        /// </summary>
        /// <param name="ar">the reference to the pending asynchronous request to finish</param>
        /// <returns>service endpoint</returns>
        public IServiceEndPoint EndCreateServiceEndPoint(IAsyncResult ar)
        {
            return EndCreateEndPoint<IServiceEndPoint>(ar);
        }

        /// <summary>
        /// Synchronously creates a IServiceEndPoint of the specified name.
        /// </summary>
        /// <param name="name">the name of the endpoint</param>
        /// <param name="serviceMsgFactory">message factory</param>
        /// <param name="eventListener">event listener</param>
        /// <param name="connInfo">connection information</param>
        /// <returns>service endpoint</returns>
        public IServiceEndPoint CreateServiceEndPoint(
            string name, IServiceMsgFactory serviceMsgFactory, IServiceEndPointEventListener eventListener, ConnectionInfo connInfo)
        {
            return EndCreateServiceEndPoint(
                BeginCreateServiceEndPoint(name, serviceMsgFactory, eventListener, connInfo, null, null));
        }

        /// <summary>
        /// Destroys an endpoint.
        /// </summary>
        /// <param name="endPoint">endpoint to destory</param>
        public void DestroyEndPoint(IMsgStreamEndPoint endPoint)
        {
            // The connection is disposed when its last channel is removed; this relies on
            // RemoveChannel returning the count of remaining channels.
            IChannel channel = endPoint.Channel;
            IConnection conn = channel.Connection;
            int cnt = conn.RemoveChannel(channel);
            if (0 == cnt)
            {
                DestroyConnection(conn);
            }
        }

        /// <summary>
        /// Destroys an endpoint.
        /// </summary>
        /// <param name="endPoint">endpoint to destory</param>
        public void DestroyEndPoint(IMsgEndPoint endPoint)
        {
            IChannel channel = endPoint.Channel;
            IConnection conn = channel.Connection;
            int cnt = conn.RemoveChannel(channel);
            if (0 == cnt)
            {
                DestroyConnection(conn);
            }
        }

        /// <summary>
        /// Destroys an endpoint.
        /// </summary>
        /// <param name="endPoint">endpoint to destory</param>
        public void DestroyEndPoint(IServiceMsgEndPoint endPoint)
        {
            IChannel channel = endPoint.Channel;
            IConnection conn = channel.Connection;
            int cnt = conn.RemoveChannel(channel);
            if (0 == cnt)
            {
                DestroyConnection(conn);
            }
        }

        /// <summary>
        /// Destroys an endpoint.
        /// </summary>
        /// <param name="endPoint">endpoint to destory</param>
        public void DestroyEndPoint(IServiceEndPoint endPoint)
        {
            IChannel channel = endPoint.Channel;
            IConnection conn = channel.Connection;
            int cnt = conn.RemoveChannel(channel);
            if (0 == cnt)
            {
                DestroyConnection(conn);
            }
        }

        /// <summary>
        /// Destroys all endpoints
        /// </summary>
        public void ClearAllEndPoints()
        {
            ClearConnections();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears all connections and endpoints
        /// </summary>
        public void Dispose()
        {
            ClearConnections();
        }

        #endregion

        //--------------------------------------------------------------

        /// <summary>
        /// Gets connection object based on connection information.
        /// </summary>
        /// <param name="connInfo">connection information</param>
        /// <param name="isNewConnection">returns true if it is new obj, otherwise false</param>
        /// <returns>connection object</returns>
        private IConnection GetConnection(ConnectionInfo connInfo, out bool isNewConnection)
        {
            isNewConnection = false;
            // The key is the ToString of the info, so two infos that print the same share one
            // connection.
            string connKey = connInfo.ToString();

            lock (_connections)
            {
                IConnection conn;
                if (!_connections.TryGetValue(connKey, out conn))
                {
                    // Added before it is connected, so a second caller for the same key reuses it
                    // even while the first connect is still pending.
                    conn = new Connection(connInfo);
                    _connections.Add(connKey, conn);
                    isNewConnection = true;
                }

                return conn;
            }
        }

        /// <summary>
        /// Removes a connection
        /// </summary>
        /// <param name="connection">connection to remove</param>
        private void RemoveConnection(IConnection connection)
        {
            lock (_connections)
            {
                IConnection tmp = null;

                // Looked up by connection.Name, while entries were added under
                // connInfo.ToString(); removal only works where these two agree.
                if (!_connections.TryGetValue(connection.Name, out tmp))
                {
                    return;
                }

                // Another object under the same name is left alone and the call throws rather than
                // removing it.
                if (!Object.ReferenceEquals(connection, tmp))
                {
                    throw new InvalidOperationException();
                }

                _connections.Remove(connection.Name);
            }
        }

        /// <summary>
        /// Removes a connection from manager and destroys it
        /// </summary>
        /// <param name="connection">connection to destroy</param>
        private void DestroyConnection(IConnection connection)
        {
            RemoveConnection(connection);
            connection.Dispose();
        }

        /// <summary>
        /// Removes all connections and clears them
        /// </summary>
        private void ClearConnections()
        {
            // Each connection is disposed while the lock is held, so any callback that re-enters
            // this manager runs under that lock.
            lock (_connections)
            {
                foreach (KeyValuePair<string, IConnection> it in _connections)
                {
                    it.Value.Dispose();
                }

                _connections.Clear();
            }
        }

        /// <summary>
        /// Begins an asynchronous connect operation
        /// </summary>
        /// <typeparam name="TEndPoint">endpoint type (such as IMsgEndPoint)</typeparam>
        /// <param name="conn">connection</param>
        /// <param name="isNewConnection">true if connection had to be created</param>
        /// <param name="endPoint">created endpoint</param>
        /// <param name="callback">callback provided by user</param>
        /// <param name="state">state object</param>
        /// <returns>internal async result object</returns>
        private IAsyncResult BeginConnect<TEndPoint>
            (IConnection conn, bool isNewConnection, TEndPoint endPoint, AsyncCallback callback, object state)
        {
            var asyncResult = new InternalAsyncResult<TEndPoint>(callback, state, conn, endPoint);

            if (isNewConnection)
            {
                try
                {
                    // The internal result is passed as state so OnConnected can recover the
                    // connection and endpoint.
                    conn.BeginConnect(true, OnConnected<TEndPoint>, asyncResult);
                }
                catch
                {
                    // A connection that failed to begin connecting is removed and disposed so the
                    // next caller with the same info builds a fresh one.
                    DestroyConnection(conn);

                    throw;
                }
            }
            else
            {
                // A reused connection is assumed connected already; the result completes
                // synchronously and the callback runs before this method returns.
                asyncResult.Complete(endPoint, true);
            }

            return asyncResult;
        }

        /// <summary>
        /// Callback method that fires at the end of an asynchronous connect operation
        /// </summary>
        /// <typeparam name="TEndPoint"></typeparam>
        /// <param name="ar">internal async result object</param>
        private void OnConnected<TEndPoint>(IAsyncResult ar)
        {
            var asyncResult = (InternalAsyncResult<TEndPoint>)ar.AsyncState;
            var conn = asyncResult.Connection;
            TEndPoint endPoint = asyncResult.EndPoint;

            try
            {
                conn.EndConnect(ar);
                // The synchronous flag of the inner connect is passed on, so callers see the same
                // completion mode.
                asyncResult.Complete(endPoint, ar.CompletedSynchronously);
            }
            catch (Exception e)
            {
                // On a failed connect the shared connection is removed and disposed, which also
                // ends endpoints other callers may have created on it in the meantime.
                DestroyConnection(conn);
                asyncResult.Fail(e, ar.CompletedSynchronously);
            }
        }

        /// <summary>
        /// Ends an asynchronous connect operation
        /// </summary>
        /// <typeparam name="TEndPoint">endpoint type (such as IMsgEndPoint)</typeparam>
        /// <param name="ar">external polymorphic async result object</param>
        /// <returns>newly created endpoint</returns>
        private TEndPoint EndCreateEndPoint<TEndPoint>(IAsyncResult ar)
        {
            // The cast throws if ar came from another End method's type or from another source, so
            // Begin and End calls must match.
            var asyncResult = (InternalAsyncResult<TEndPoint>)ar;

            return asyncResult.End();
        }

        /// <summary>
        /// Class that contains all state required at the end of an asynchronous
        /// connect operation.
        /// </summary>
        /// <typeparam name="T">endpoint type (such as IMsgEndPoint)</typeparam>
        private class InternalAsyncResult<T> : Talrotro.Util.AsyncResult<T>
        {
            /// <summary>
            /// Constructs an instance of InternalAsyncResult
            /// </summary>
            /// <param name="callback">callback provided by user</param>
            /// <param name="state">state provided by user</param>
            /// <param name="conn">connection</param>
            /// <param name="endPoint">created endpoint</param>
            public InternalAsyncResult(AsyncCallback callback, object state, IConnection conn, T endPoint)
                : base(callback, state)
            {
                Connection = conn;
                EndPoint = endPoint;
            }

            /// <summary>
            /// Gets the connection
            /// </summary>
            public IConnection Connection { get; private set; }

            /// <summary>
            /// Gets endpoint of the type
            /// </summary>
            public T EndPoint { get; private set; }
        }

        //--------------------------------------------------------------

        private readonly Dictionary<string, IConnection> _connections = new Dictionary<string, IConnection>();
    }//EndPointManager
}
