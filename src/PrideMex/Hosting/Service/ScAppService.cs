/*
 * Runs a client for a service reached over a named pipe, exchanging BER-encoded Request messages
 * in both directions. Each public sending method fills one selection of a new Request and enqueues
 * it; any exception is traced, not thrown. Connect starts creating the endpoint asynchronously,
 * and its callback opens the queue gate with a delegate that sends each queued request one way. So
 * nothing goes through the endpoint until Connect has completed. Incoming requests are built by
 * the nested ServiceMsgFactory and routed by OnRequestArrived to the IProcessSCMessage receiver or
 * to the embedding host access object.
 */
using System;
using Talrotro;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Talrotro.Messaging;
using PrideMex.Hosting.Service.Messaging;
using PrideMex.Util;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using PrideMex.Hosting.Service.ScAppService.Msg;
using Talrotro.Util;

namespace PrideMex.Hosting.Service.Messaging
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets code in another application domain use the instance
    /// through a proxy.
    /// </summary>
    public class ScAppService : MarshalByRefObject, IServiceEndPointEventListener, IDisposable
    {
        private const string EndPointName = "";
        /// <summary>
        /// This receives incoming ProcessSCMessage and ProcessImageById requests. While it is null,
        /// those requests are dropped.
        /// </summary>
        private IProcessSCMessage _processScMessage;
        private readonly EmbeddingHostAccess _embeddingHost;
        private IServiceEndPoint _endpoint;
        /// <summary>
        /// Every sending method adds to this queue, and the only code that sends its items is the
        /// delegate that Connect passes to OpenGate.
        /// </summary>
        private readonly GatedQueue<RequestWrapper> _outQueue = new GatedQueue<RequestWrapper>();

        #region Implementation of ISCHostService

        internal ScAppService()
        {
            _embeddingHost = new EmbeddingHostAccess(this);
        }

        public IProcessSCMessage ProcessSCMessageIn
        {
            get { return _processScMessage; }
            set { _processScMessage = value; }
        }

        internal EmbeddingHostAccess EmbeddingHostAccess { get { return _embeddingHost;  } }

        /// <summary>
        /// Ignores serviceName and always returns this instance.
        /// </summary>
        public object GetService(string serviceName)
        {
            return this;
        }

        #endregion

        #region FENTATRA-Control-method only

        public void SCAppStartupInfo(UInt32 appStatus, UInt32 propertyPageStatus, UInt32 height, UInt32 width, String version)
        {
            // Passing null for both handles means the message carries no reparent block.
            SCAppStartupInfo(appStatus, propertyPageStatus, height, width, version, null, null);
        }

        /// <summary>
        /// Each UInt32 is cast to int. In the default unchecked context a value above
        /// Int32.MaxValue wraps, so 4294967295 is sent as -1.
        /// </summary>
        public void SCAppStartupInfo(UInt32 appStatus, UInt32 propertyPageStatus, UInt32 height, UInt32 width, String version, Int32? hwndChildReparent, Int32? hwndParentReparent)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                SCAppStartupInfo scAppStartupInfo = new SCAppStartupInfo();

                scAppStartupInfo.appStatus = (int) appStatus;
                scAppStartupInfo.propertyPageStatus = (int) propertyPageStatus;
                scAppStartupInfo.height = (int) height;
                scAppStartupInfo.width = (int) width;
                scAppStartupInfo.version = version;

                // The reparent block is added only when both handles are given; if just one is
                // given, it is dropped.
                if (hwndChildReparent != null && hwndParentReparent != null)
                {
                    scAppStartupInfo.reparent = new Reparent
                    {
                        hwndChild = hwndChildReparent.Value,
                        hwndParent = hwndParentReparent.Value
                    };
                }

                req.Request.SCAppStartupInfo = scAppStartupInfo;

                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        public void SCWindowlessAppStartupInfo(UInt32 appStatus, String version)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                SCWindowlessAppStartupInfo scWindowlessAppStartupInfo = new SCWindowlessAppStartupInfo();

                scWindowlessAppStartupInfo.appStatus = (int)appStatus;
                scWindowlessAppStartupInfo.version = version;

                req.Request.SCWindowlessAppStartupInfo = scWindowlessAppStartupInfo;

                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        public void SCWindowlessAppExceptionMessage(String exceptionMessage)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                req.Request.SCWindowlessAppExceptionMessage = exceptionMessage;
                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The header and body arrays are stored by reference, not copied.
        /// </summary>
        public void ProcessSCMessage(Byte[] header, Byte[] body)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                ProcessSCMessage procSCMsg = new ProcessSCMessage();
                procSCMsg.header = header;
                procSCMsg.body = body;

                req.Request.ProcessSCMessage = procSCMsg;

                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// This correlationId is a field of the message body. It is separate from the transport
        /// CorrelationId on RequestWrapper.
        /// </summary>
        public void GetImageById(UInt32 imageId, UInt32 correlationId)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                GetImageByIdRequest getImgByIdReq = new GetImageByIdRequest();
                getImgByIdReq.imageId = (int)imageId;
                getImgByIdReq.correlationId = (int)correlationId;

                req.Request.GetImageById = getImgByIdReq;

                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        public void GetImageByIdBulk(UInt32[] imageIds, UInt32[] correlationIds)
        {
            try
            {
                RequestWrapper req = new RequestWrapper();
                GetImageByIdBulkRequest getImgByIdBulkReq = new GetImageByIdBulkRequest();

                // Casting through object lets the CLR treat the uint[] as an int[] without
                // converting the elements, so ids above Int32.MaxValue read as negative numbers.
                getImgByIdBulkReq.imageIds = (int[])(object)imageIds;
                getImgByIdBulkReq.correlationIds = (int[])(object)correlationIds;

                req.Request.GetImageByIdBulk = getImgByIdBulkReq;

                _outQueue.Enqueue(req);
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }
#endregion
        public void SendHostRequest(string message)
        {
            try
            {
                // The object initializer sets SendHostRequest on the Request that the constructor
                // already created.
                _outQueue.Enqueue(new RequestWrapper { Request = { SendHostRequest = message } });
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Returns before the endpoint exists; the callback below finishes the setup.
        /// </summary>
        public void Connect(String pipeName)
        {
            var pipeInfo = new NamedPipeConnectionInfo
            {
                AllowAllUsers = true,
                PipeName = pipeName
            };
            var connInfo = new ConnectionInfo
                                {
                                    Type = ConnectionType.NamedPipe,
                                    Mode = ConnectionMode.Client,
                                    PipeInfo = pipeInfo,
                                };
            // The callback stores the endpoint, sets a 15 s default invoke timeout and turns
            // tracing off. Only then does it open the gate, so the send delegate always finds
            // _endpoint set. If endpoint creation throws, the gate stays closed and the error is
            // traced.
            EndPointManager.Instance.BeginCreateServiceEndPoint
                (EndPointName, new ServiceMsgFactory(), this, connInfo, ar =>
                    {
                        try
                        {
                            _endpoint = EndPointManager.Instance.EndCreateServiceEndPoint(ar);
                            _endpoint.DefaultInvokeTimeoutMilliseconds = 15 * 1000; // 15s
                            _endpoint.EnableMsgTrace = false;
                            _outQueue.OpenGate(request =>
                            {
                                try
                                {
                                    // Sends are one way, so no response is awaited. A send failure
                                    // is traced inside the delegate and does not leave it.
                                    _endpoint.SendOneWayRequest(request);
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.ToString());
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // Providing stack trace for specified exception
                            Trace.WriteLine(ex.ToString());
                        }
                    }, null);
        }


        private bool _disposed;

        /// <summary>
        /// Marks itself disposed first so a second call returns at once. Only the endpoint's
        /// connection is disposed, and if Connect never completed, _endpoint is null and nothing is
        /// released.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // A local copy makes the null check and the use read the same reference, even if the
            // Connect callback assigns _endpoint in between.
            var ep = _endpoint;

            if (ep != null)
            {
                ep.Channel.Connection.Dispose();
            }
        }

        #region Implementation of IServiceEndPointEventListener

        /// <summary>
        /// Dispatches on the request's selection. Messages that are not a RequestWrapper are
        /// ignored, unknown selections reach the empty default case, and handler exceptions are
        /// traced.
        /// </summary>
        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            var request = args.Request as RequestWrapper;
            if (request == null)
            {
                return;
            }
            try
            {
                switch (request.Request.GetSelectionId())
                {
                    case Request.SelectionId.ProcessSCMessage:
                        var procSCMsgReq = request.Request.ProcessSCMessage;
                        // ToArray turns the decoded header and body into byte arrays for the
                        // receiver.
                        var header = procSCMsgReq.header.ToArray();
                        var body = procSCMsgReq.body.ToArray();
                        if (_processScMessage != null)
                        {
                            _processScMessage.ProcessSCMessage(header, body);
                        }
                        break;

                    case Request.SelectionId.ProcessImageById:
                        var procImgReq = request.Request.ProcessImageById;

                        // The int fields are cast back to UInt32, the reverse of the casts made on
                        // the sending side.
                        var imageId = (UInt32)procImgReq.imageId;
                        var correlationId = (UInt32)procImgReq.correlationId;
                        var imagePath = procImgReq.imagePath;
                        var errorMessage = procImgReq.errorMessage;

                        if (_processScMessage != null)
                        {
                            _processScMessage.ProcessImageById(imageId, correlationId, imagePath, errorMessage);
                        }
                        break;

                    case Request.SelectionId.OnHostMessage:
                        // Host messages go to the embedding host access object whether or not
                        // _processScMessage is set.
                        _embeddingHost.OnMessageArrived(request.Request.OnHostMessage);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Providing stack trace for specified exception
                Trace.WriteLine(ex.ToString());
            }
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            // Do nothing ATM
        }

        #endregion

        #region Nested type - RequestWrapper
        /// <summary>
        /// Uses the same framing as the AppRep wrappers, with this service's own schema name. It
        /// serves as both the outgoing and the incoming message type.
        /// </summary>
        private class RequestWrapper : IRequest
        {
            #region FENTATRA-control-only

            private const String SchemaName = "ScAppService.xsd";
            private const String RecordName = "request";

            #endregion

            public RequestWrapper()
            {
                Request = new Request();
            }

            public Request Request { get; private set; }

            #region Implementation of IRequest

            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            public Int32 CorrelationId { get; set; }

            public Boolean IsCancelled { get; set; }
            public Boolean IsOneWay { get; set; }

            #endregion

            #region Implementation of IMsg

            public void Deserialize(InMsgStream inStream)
            {
                // read past "SchemaName" & "RecordName"
                inStream.ReadUtf8StringWithLen();
                inStream.ReadUtf8StringWithLen();

                // got to where the data begins
                var dataLen = inStream.ReadInt32();
                // A length of zero or less leaves Request empty.
                if (dataLen > 0)
                {
                    var data = ReadData(inStream, dataLen);
                    CodecUtil.BerDecode(Request, data);
                }
            }

            /// <summary>
            /// Reads in pieces of at most 64 KiB, so dataLen 70000 takes one read of 65536 bytes
            /// and one of 4464.
            /// </summary>
            private static Byte[] ReadData(InMsgStream inStream, Int32 dataLen)
            {
                const Int32 chunkSize = 64 * 1024;
                using (var ms = new MemoryStream())
                {
                    var chunk = new Byte[Math.Min(dataLen, chunkSize)];
                    var remaining = dataLen;
                    while (remaining > 0)
                    {
                        var count = Math.Min(remaining, chunk.Length);
                        inStream.ReadByteArray(chunk, 0, count);
                        ms.Write(chunk, 0, count);
                        remaining -= count;
                    }
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// The byte count comes before the BER data, so the whole Request is encoded into
            /// memory first.
            /// </summary>
            public void Serialize(OutMsgStream outStream)
            {
                outStream.WriteUtf8StringWithLen(SchemaName);
                outStream.WriteUtf8StringWithLen(RecordName);
                using (var ms = new MemoryStream())
                {
                    CodecUtil.BerEncode(ms, Request);
                    ms.Seek(0, SeekOrigin.Begin);
                    var data = ms.ToArray();
                    outStream.WriteInt32(data.Length);
                    outStream.WriteByteArray(data, 0, data.Length);
                }
            }

            public String dump()
            {
                // ReSharper disable once UseStringInterpolation
                return String.Format("Request [id:{0}]{1}", CorrelationId, IsOneWay ? "[OneWay]" : "");
            }

            #endregion
        }
        #endregion

        #region Nested type - ServiceMsgFactory

        /// <summary>
        /// Builds incoming requests for the endpoint that Connect creates.
        /// </summary>
        private class ServiceMsgFactory : IServiceMsgFactory
        {
            #region Implementation of IServiceMsgFactory

            public IRequest CreateRequest(Int32 correlationId, Boolean isOneWay, InMsgStream inMsgStream)
            {
                var request = new RequestWrapper {CorrelationId = correlationId, IsOneWay = isOneWay};
                request.Deserialize(inMsgStream);
                return request;
            }

            public IResponse CreateResponse(Int32 correlationId, InMsgStream inMsgStream)
            {
                // Any attempt to build a response throws, because this service handles only
                // requests.
                throw new NotSupportedException();
            }

            #endregion
        }
        #endregion
    }
}
