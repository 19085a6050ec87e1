/*
 * Client-side proxy that carries typed calls over a named pipe to a separate service and turns
 * them into request messages, reading back responses where a call needs a result. Connect must run
 * first: it opens one connection with two channels and creates _openAr, a completion gate that
 * each request-sending method waits on with a timeout. Each call sets one selection on a Request,
 * which RequestWrapper encodes as BER into a length-prefixed blob behind two header strings.
 * ServiceMsgFactory rebuilds incoming frames into wrappers. Notifications are one-way, while
 * queries block on InvokeRequest and check the value returned. Defining TRACE keeps the
 * Trace.WriteLine calls below compiled in.
 */
#define TRACE

using System;
using Talrotro;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PrideMex.Hosting.Service.WintrvService.Msg;
using PrideMex.Util;
using Talrotro.Messaging;
using Talrotro.Util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Response = PrideMex.Hosting.Service.WintrvService.Msg.Response;
using EnvironmentInfo = PrideMex.Hosting.Service.WintrvService.Msg.EnvironmentInfo;

namespace PrideMex.Hosting.Service.Messaging
{
    /// <summary>
    /// Also serves as the logger: the log and notification methods forward to the service, and the
    /// endpoint listener callbacks are empty.
    /// </summary>
    public class WintrvServiceProxy : MarshalByRefObjectNoLifetime, IServiceEndPointEventListener, IManagedLogger, IDisposable
    {
        /// <summary>
        /// Adapts the generated Request body to IRequest. CorrelationId and IsOneWay are not part
        /// of the encoded body; ServiceMsgFactory sets them from the frame before decoding it.
        /// </summary>
        private class RequestWrapper : IRequest
        {
            /// <summary>
            /// Written as header strings by Serialize; Deserialize reads and discards both headers,
            /// so incoming headers are never checked against these values.
            /// </summary>
            private const string SchemaName = "WintrvService.xsd";
            private const string RecordName = "request";

            public RequestWrapper()
            {
                Request = new Request();
            }

            #region IRequest Members

            public Request Request { get; private set; }

            public int CorrelationId
            {
                get;
                set;
            }

            public bool IsCancelled { get; set; }

            public bool IsOneWay { get; set; }

            #endregion

            #region IMsg Members

            /// <summary>
            /// The read order must mirror Serialize exactly: two length-prefixed strings, an Int32
            /// byte count, then that many bytes of BER data.
            /// </summary>
            public void Deserialize(InMsgStream inStream)
            {
                //Disposition
                inStream.ReadUtf8StringWithLen();

                //Record Name
                inStream.ReadUtf8StringWithLen();

                //Binary Encoded Request
                var blobSize = inStream.ReadInt32();
                // A count of zero or less skips decoding, so Request stays as the constructor
                // built it.
                if (blobSize > 0)
                {
                    var workbuf = new byte[blobSize];
                    inStream.ReadByteArray(workbuf, 0, blobSize);
                    // Fills the existing Request in place rather than replacing the property.
                    CodecUtil.BerDecode(Request, workbuf);
                }
            }

            /// <summary>
            /// Encodes into a MemoryStream first, because the byte count must be written before the
            /// bytes themselves.
            /// </summary>
            public void Serialize(OutMsgStream outStream)
            {
                outStream.WriteUtf8StringWithLen(SchemaName);
                outStream.WriteUtf8StringWithLen(RecordName);
                using (var os = new MemoryStream())
                {
                    CodecUtil.BerEncode(os, Request);
                    os.Seek(0, SeekOrigin.Begin);
                    var mbuf = os.ToArray();
                    // The length prefix is what lets Deserialize allocate an exact buffer, for
                    // example 37 followed by 37 bytes.
                    outStream.WriteInt32(mbuf.Length);
                    outStream.WriteByteArray(mbuf, 0, mbuf.Length);
                }
            }

            /// <summary>
            /// Text for tracing, for example "Request [id:7][OneWay]" for a one-way request with
            /// correlation id 7.
            /// </summary>
            public string dump()
            {
                return string.Format("Request [id:{0}]{1}", CorrelationId, IsOneWay ? "[OneWay]" : "");
            }

            #endregion
        }

        /// <summary>
        /// Same frame layout as RequestWrapper, with record name "response" and no one-way flag.
        /// </summary>
        private class ResponseWrapper : IResponse
        {
            private const string SchemaName = "WintrvService.xsd";
            private const string RecordName = "response";

            public ResponseWrapper()
            {
                Response = new Response();
            }

            #region IResponse Members

            public Response Response { get; private set; }

            public int CorrelationId
            {
                get;
                set;
            }

            #endregion

            #region IMsg Members

            public void Deserialize(InMsgStream inStream)
            {
                //Disposition
                inStream.ReadUtf8StringWithLen();

                //Record Name
                inStream.ReadUtf8StringWithLen();

                //Binary Encoded Response
                var blobSize = inStream.ReadInt32();
                // With a count of zero or less the Response keeps its constructed defaults, so
                // callers then read default field values.
                if (blobSize > 0)
                {
                    var workbuf = new byte[blobSize];
                    inStream.ReadByteArray(workbuf, 0, blobSize);
                    CodecUtil.BerDecode(Response, workbuf);
                }
            }

            public void Serialize(OutMsgStream outStream)
            {
                outStream.WriteUtf8StringWithLen(SchemaName);
                outStream.WriteUtf8StringWithLen(RecordName);
                using (var os = new MemoryStream())
                {
                    CodecUtil.BerEncode(os, Response);
                    os.Seek(0, SeekOrigin.Begin);
                    var mbuf = os.ToArray();
                    outStream.WriteInt32(mbuf.Length);
                    outStream.WriteByteArray(mbuf, 0, mbuf.Length);
                }
            }

            public string dump()
            {
                // For example "Response [id:7]".
                return string.Format("Response [id:{0}]", CorrelationId);
            }

            #endregion
        }

        /// <summary>
        /// One instance is shared by both endpoints created in Connect. Each method sets the
        /// correlation id before decoding, so the wrapper is complete when it is returned.
        /// </summary>
        private class ServiceMsgFactory : IServiceMsgFactory
        {
            public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
            {
                var request = new RequestWrapper {CorrelationId = correlationId, IsOneWay = isOneWay};
                request.Deserialize(inMsgStream);
                return request;
            }

            public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream)
            {
                var response = new ResponseWrapper {CorrelationId = correlationId};
                response.Deserialize(inMsgStream);
                return response;
            }
        }

        #region Logging and Notifications
        /// <summary>
        /// Synchronous round trip on the main channel. A negative level in the reply means the
        /// service failed. Any other value is cast straight to the enum, so 3 becomes
        /// (ILoggingLevel)3.
        /// </summary>
        public ILoggingLevel GetLogLevel(ILoggingCategory category)
        {
            // _openAr is created in Connect, so Connect must run before this. End returns false
            // when the connection has not completed within 5 seconds.
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            // The choice arm must be selected before its field is assigned or read.
            request.Request.makeSelection(Request.SelectionId.GetLogLevel);
            request.Request.GetLogLevel = (int)category;
            var response = (ResponseWrapper)_endpoint.InvokeRequest(request);
            var level = response.Response.GetLogLevel;
            if (level < 0)
                throw new ApplicationException("Failed to get log level");
            return (ILoggingLevel)level;
        }

        /// <summary>
        /// One-way, so the service sends no confirmation and a failure on its side is not reported
        /// here.
        /// </summary>
        public void SetLogLevel(ILoggingCategory category, ILoggingLevel logLevel)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.SetLogLevel);
            // Read after makeSelection so that req refers to the object of the selected arm.
            var req = request.Request.SetLogLevel;
            req.category = (int)category;
            req.logLevel = (int)logLevel;
            _endpoint.SendOneWayRequest(request);
        }

        /// <summary>
        /// Copies every argument unchanged into the selected arm and sends it one-way on the main
        /// channel.
        /// </summary>
        public void NotifyLegacyCustomStudyLaunchStatus(
            string progId,
            string publicBlob,
            string privateBlob,
            string installedVersionNumber,
            string lang,
            int luw,
            int isSharedDomain,
            int chartAcid,
            int errorCode,
            string errorMessage)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }

            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.NotifyLegacyCustomStudyLaunchStatus);

            var req = request.Request.NotifyLegacyCustomStudyLaunchStatus;
            req.progId = progId;
            req.publicBlob = publicBlob;
            req.privateBlob = privateBlob;
            req.installedVersionNumber = installedVersionNumber;
            req.lang = lang;
            req.luw = luw;
            req.isSharedDomain = isSharedDomain;
            req.chartAcid = chartAcid;
            req.errorCode = errorCode;
            req.errorMessage = errorMessage;

            _endpoint.SendOneWayRequest(request);
        }

        /// <summary>
        /// Same pattern as the notification above: every field is copied as given and sent without
        /// waiting for a reply.
        /// </summary>
        public void NotifyCreateOutOfPanelCompletion(
            string data,
            double userTime,
            int uiThreadId,
            int hwndSplash,
            int errorCode,
            string errorMessage)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }

            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.NotifyCreateOutOfPanelCompletion);

            var req = request.Request.NotifyCreateOutOfPanelCompletion;
            req.data = data;
            req.userTime = userTime;
            req.uiThreadId = uiThreadId;
            req.hwndSplash = hwndSplash;
            req.errorCode = errorCode;
            req.errorMessage = errorMessage;

            _endpoint.SendOneWayRequest(request);
        }

        // issue request to service to load the image by its id with the given correlationId
        public void GetImageById(uint imageId, uint correlationId)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("GetImageById: pipe not connected");
            }

            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetImageById);

            var req = request.Request.GetImageById;
            // The uint values are cast to int for the wire. In an unchecked context, values above
            // int.MaxValue wrap, so 4294967295 is sent as -1.
            req.imageId = (int)imageId;
            req.correlationId = (int)correlationId;

            _endpoint.SendOneWayRequest(request);
        }

        /// <summary>
        /// Each array is converted element by element with the same unchecked cast. The arrays are
        /// sent as two separate lists, so each id is paired with its correlation id only by index.
        /// A null array throws from Select before anything is sent.
        /// </summary>
        public void GetImageByIdBulk(uint[] imageIds, uint[] correlationIds)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("GetImageByIdBulk: pipe not connected");
            }

            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetImageByIdBulk);

            var req = request.Request.GetImageByIdBulk;
            req.imageIds = imageIds.Select<uint, int>(i => (int)i).ToArray();
            req.correlationIds = correlationIds.Select<uint, int>(i => (int)i).ToArray();

            _endpoint.SendOneWayRequest(request);
        }

        /// <summary>
        /// Any non-empty source drops the entry silently, before the connection check. Entries are
        /// sent on the separate "log" channel after a shorter wait of 2 seconds.
        /// </summary>
        public void LogEntry(ILoggingCategory category, ILoggingLevel logLevel, string message, string source = null)
        {
            if (!string.IsNullOrEmpty(source))
            {
                return;
            }
            if (!_openAr.End(2000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.WriteLogEntry);
            var req = request.Request.WriteLogEntry;
            req.category = (int)category;
            req.logLevel = (int)logLevel;
            req.message = message;
            _logEndpoint.SendOneWayRequest(request);
        }

        /// <summary>
        /// One-way on the main channel, with the shorter 2-second connection wait.
        /// </summary>
        public void DisplayMsg(string message)
        {
            if (!_openAr.End(2000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.DisplayMsg);
            request.Request.DisplayMsg = message;
            _endpoint.SendOneWayRequest(request);
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Ignores name and always returns this proxy.
        /// </summary>
        public object GetService(string name)
        {
            return this;
        }

        public string PipeName
        {
            get { return _pipeName; }
        }

        /// <summary>
        /// Records the pipe name and replaces _openAr, then builds both endpoints on one client
        /// connection. When isSynch is true it connects inline; otherwise it starts connecting and
        /// returns at once.
        /// </summary>
        public void Connect(string pipeName, bool isSynch)
        {
            _pipeName = pipeName;
            var info = new ConnectionInfo();
            info.Type = ConnectionType.NamedPipe;
            info.Mode = ConnectionMode.Client;
            info.PipeInfo.PipeName = pipeName;

            // Created before connecting, so calls made while an asynchronous connect is still
            // running wait on this gate.
            _openAr = new AsyncResult(null, null);
            var connection = new Talrotro.Messaging.Connection(info);
            var proxyFactory = new ServiceMsgFactory();
            _endpoint = connection.CreateChannel("wintrvsvc").CreateServiceEndPoint(proxyFactory);
            _logEndpoint = connection.CreateChannel("log").CreateServiceEndPoint(proxyFactory);
            // Applies only to the main endpoint; _logEndpoint keeps its own default.
            _endpoint.DefaultInvokeTimeoutMilliseconds = 2000;
            if (isSynch)
            {
                try
                {
                    connection.Connect(true);
                    _openAr.Complete(true);
                }
                catch (Exception ex)
                {
                    // The failure is traced and stored in _openAr instead of propagating out of
                    // Connect, so it surfaces only when a later call waits on the gate.
                    Trace.WriteLine(ex.ToString());
                    _openAr.Fail(ex);
                }
            }
            else
            {
                // The callback runs when the connect attempt finishes and settles _openAr the same
                // way as the synchronous branch.
                connection.BeginConnect(true, ar =>
                {
                    try
                    {
                        connection.EndConnect(ar);
                        _openAr.Complete(false);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                        _openAr.Fail(ex);
                    }
                }, null);
            }
        }

        public uint GetHttpProxyPort()
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetHttpProxyPort);
            var response = (ResponseWrapper)_endpoint.InvokeRequest(request);
            var port = response.Response.GetHttpProxyPort;
            // Zero or negative means the service has no port and raises an error. A positive value
            // such as 8080 is returned as uint 8080.
            if (port <= 0)
            {
                throw new ApplicationException("Failed to get http proxy port");
            }
            return (uint)port;
        }

        public uint GetHFNProxyPort()
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetHFNProxyPort);
            var response = (ResponseWrapper)_endpoint.InvokeRequest(request);
            var port = response.Response.GetHFNProxyPort;
            if (port <= 0)
            {
                throw new ApplicationException("Failed to get HFN proxy port");
            }
            return (uint)port;
        }

        public DateTime GetTime()
        {
            // Waits only 1 second for the connection, the shortest wait in this class.
            if (!_openAr.End(1000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetTime);
            var response = (ResponseWrapper)_endpoint.InvokeRequest(request);
            var time = response.Response.GetTime;
            if (time <= 0)
            {
                throw new ApplicationException("Failed to get time");
            }
            // The reply is an OLE Automation date, so 1.5 becomes 31 December 1899 at 12:00.
            // Values of zero or less are rejected before conversion.
            return DateTime.FromOADate(time);
        }

        /// <summary>
        /// Returns true whenever the call completes, and the ports are not validated. A negative
        /// port from the service becomes a large uint.
        /// </summary>
        public bool GetProxyInfo(out uint httpProxyPort, out uint hfnProxyPort, out uint secureProxyPort, out uint webSocketPort)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetProxyInfo);
            var response = (ResponseWrapper)_endpoint.InvokeRequest(request);
            var proxyInfo = response.Response.GetProxyInfo;

            httpProxyPort = (uint)proxyInfo.httpProxyPort;
            hfnProxyPort = (uint)proxyInfo.hfnProxyPort;
            secureProxyPort = (uint)proxyInfo.secureProxyPort;
            webSocketPort = (uint)proxyInfo.webSocketPort;

            return true;
        }

        /// <summary>
        /// Reads through the cache under key "env". On a miss, the cache issues the request and
        /// waits up to 10 seconds, and the outer EndGet also waits up to 10 seconds.
        /// </summary>
        public EnvironmentInfo GetEnvironmentInfo()
        {
            var info = _envCache.EndGet(_envCache.BeginGet("env",
                (key, callback, state) => BeginGetEnvironmentInfo(callback, state),
                ar => EndGetEnvironmentInfo(ar, 10000),
                null, null), 10000);
            // An incomplete answer is still returned to this caller. Evicting it makes the next
            // call ask the service again instead of serving it for the rest of the cache interval.
            // The webSocketPort is not checked here.
            if (info.proxyInfo.hfnProxyPort == 0 || info.proxyInfo.httpProxyPort == 0 || info.proxyInfo.secureProxyPort == 0 || string.IsNullOrEmpty(info.downloadDirectory))
                _envCache.Invalidate("env");
            return info;
        }

        /// <summary>
        /// Waits for the connection here, so a timeout is thrown at once rather than through the
        /// returned IAsyncResult.
        /// </summary>
        public IAsyncResult BeginGetEnvironmentInfo(AsyncCallback callback, object state)
        {
            if (!_openAr.End(5000))
            {
                throw new TimeoutException("pipe not connected");
            }
            var request = new RequestWrapper();
            request.Request.makeSelection(Request.SelectionId.GetEnvironmentInfo);
            return _endpoint.BeginInvokeRequest(request, callback, state);
        }

        public EnvironmentInfo EndGetEnvironmentInfo(IAsyncResult ar, int timeoutMilliseconds)
        {
            // Waits up to timeoutMilliseconds, then unwraps the environment-info arm of the reply.
            return ((ResponseWrapper)_endpoint.EndInvokeRequest(ar, timeoutMilliseconds)).Response.GetEnvironmentInfo;
        }

        /// <summary>
        /// The _disposed flag makes repeat calls do nothing. Disposing the connection through the
        /// main endpoint also closes the log channel, which shares it. If Connect never ran, only
        /// the flags change.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _pipeName = null;
            var endpoint = _endpoint;
            if (endpoint != null)
                ((IDisposable)endpoint.Channel.Connection).Dispose();
        }
        #endregion

        #region IServiceEndPointEventListener Interface
        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
        }
        #endregion

        #region Private Members

        /// <summary>
        /// _endpoint is the "wintrvsvc" channel for most calls; _logEndpoint is the "log" channel,
        /// used only by LogEntry.
        /// </summary>
        private IServiceEndPoint _endpoint;
        private IServiceEndPoint _logEndpoint;
        /// <summary>
        /// The internal constructor limits creation to this assembly; Connect then does the setup.
        /// </summary>
        internal WintrvServiceProxy() { }

        private string _pipeName;

        /// <summary>
        /// Connection-completion gate, replaced on each Connect call.
        /// </summary>
        private AsyncResult _openAr;

        /// <summary>
        /// Holds the environment info under key "env" with a 60000 ms interval and absolute
        /// expiration.
        /// </summary>
        private CacheManager<string, EnvironmentInfo> _envCache = new CacheManager<string, EnvironmentInfo>(60000, CacheManager<string, EnvironmentInfo>.CacheExpirationStrategy.AbsoluteTimeInterval);

        private bool _disposed;

        #endregion
    }
}
