/*
 * Adds request/response framing on top of an IMsgEndPoint. Each outgoing request or response is
 * wrapped in a message with a fixed header (protocol value, message type, correlation id, control
 * bits), followed by the body that the request or response writes itself. Sent requests that
 * expect a reply go into an outgoing table keyed by correlation id, and received ones that expect
 * a reply go into an incoming table, so each response can be paired with its request and each
 * request answered once. Arriving messages are decoded through the internal factory and handed to
 * the listener with the dispatcher lock release token. Both tables can expire old entries on a
 * timer, and Reset empties them.
 */
using System;
using System.Collections.Generic;
namespace Talrotro.Messaging
{
	internal class ServiceMsgEndPoint : Talrotro.Messaging.IServiceMsgEndPoint, Talrotro.Messaging.IMsgEndPointEventListener
	{
		private struct MsgHeader
		{
			public Talrotro.Messaging.ServiceMsgEndPoint.MsgType MsgType;
			public int CorrelationId;
			public int ControlBits;
		}
		private class ControlBits
		{
			/// <summary>
			/// This is a bit flag in MsgHeader.ControlBits. For example, a one-way request has
			/// ControlBits 1, and on read (1 &amp; IsOneWay) != 0 gives true.
			/// </summary>
			public const int IsOneWay = 1;
			public ControlBits()
			{
			}
		}
		private class ServiceProtocol
		{
			public const int ProtocolSignature = 1145307136;
			public const int ProtocolVersion = 0;
			public const int Protocol = 1145307136;
			/// <summary>
			/// Writes the Protocol constant, then the type, correlation id and control bits, each
			/// as an Int32 and in the same order ReadHeader reads them.
			/// </summary>
			public static void WriteMsgHeader(Talrotro.Util.OutMsgStream msgStream, ref Talrotro.Messaging.ServiceMsgEndPoint.MsgHeader msgHeader)
			{
				msgStream.WriteInt32(Talrotro.Messaging.ServiceMsgEndPoint.ServiceProtocol.Protocol);
				msgStream.WriteInt32((int)msgHeader.MsgType);
				msgStream.WriteInt32(msgHeader.CorrelationId);
				msgStream.WriteInt32(msgHeader.ControlBits);
			}
			public static bool ReadHeader(Talrotro.Util.InMsgStream msgStream, ref Talrotro.Messaging.ServiceMsgEndPoint.MsgHeader msgHeader)
			{
				// The first Int32 must equal Protocol. Any other value leaves the rest of the
				// header unread and returns false, which ServiceMsg.Deserialize turns into an
				// InvalidOperationException.
				if (!Talrotro.Messaging.ServiceMsgEndPoint.ServiceProtocol.CheckProtocol(msgStream.ReadInt32()))
				{
					System.Diagnostics.Trace.WriteLine("msg dropped because service protocol vesion not supported");
					return false;
				}
				msgHeader.MsgType = (Talrotro.Messaging.ServiceMsgEndPoint.MsgType)msgStream.ReadInt32();
				msgHeader.CorrelationId = msgStream.ReadInt32();
				msgHeader.ControlBits = msgStream.ReadInt32();
				return true;
			}
			private static bool CheckProtocol(int protocol)
			{
				return protocol == Talrotro.Messaging.ServiceMsgEndPoint.ServiceProtocol.Protocol;
			}
			public ServiceProtocol()
			{
			}
		}
		/// <summary>
		/// Serves as the IMsgFactory the endpoint exposes. Each incoming message becomes a
		/// ServiceMsg built from the header and the application's IServiceMsgFactory, so Init must
		/// supply that factory before any message is decoded.
		/// </summary>
		private class MsgFactoryInternal : Talrotro.Messaging.IMsgFactory
		{
			private Talrotro.Messaging.IServiceMsgFactory _serviceMsgFactory;
			public MsgFactoryInternal()
			{
			}
			public void Init(Talrotro.Messaging.IServiceMsgFactory serviceMsgFactory)
			{
				this._serviceMsgFactory = serviceMsgFactory;
			}
			public Talrotro.Messaging.IMsg CreateMsg(Talrotro.Util.InMsgStream msgStream)
			{
				Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg serviceMsg = new Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg(this._serviceMsgFactory);
				serviceMsg.Deserialize(msgStream);
				return serviceMsg;
			}
		}
		private class ServiceMsg : Talrotro.Messaging.IMsg
		{
			public Talrotro.Messaging.ServiceMsgEndPoint.MsgHeader MsgHeader;
			private Talrotro.Messaging.IServiceMsgFactory _serviceMsgFactory;
			public Talrotro.Messaging.IRequest Request
			{
				get;
				private set;
			}
			public Talrotro.Messaging.IResponse Response
			{
				get;
				private set;
			}
			/// <summary>
			/// Picks the body by header type; for Shutdown or ShutdownAck it is null.
			/// </summary>
			private Talrotro.Messaging.IMsg Msg
			{
				get
				{
					Talrotro.Messaging.IMsg result = null;
					switch (this.MsgHeader.MsgType)
					{
					case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Request:
						result = this.Request;
						break;
					case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Response:
						result = this.Response;
						break;
					}
					return result;
				}
			}
			/// <summary>
			/// Used on the receive side: Request and Response stay unset until Deserialize reads
			/// the header.
			/// </summary>
			public ServiceMsg(Talrotro.Messaging.IServiceMsgFactory serviceMsgFactory)
			{
				this._serviceMsgFactory = serviceMsgFactory;
			}
			public ServiceMsg(Talrotro.Messaging.IRequest request)
			{
				this.Request = request;
				this.MsgHeader.MsgType = Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Request;
				this.MsgHeader.CorrelationId = request.CorrelationId;
				this.MsgHeader.ControlBits = 0;
				// The receiver passes this bit to CreateRequest as the request's one-way flag.
				if (request.IsOneWay)
				{
					this.MsgHeader.ControlBits |= Talrotro.Messaging.ServiceMsgEndPoint.ControlBits.IsOneWay;
				}
			}
			public ServiceMsg(Talrotro.Messaging.IResponse response)
			{
				this.Response = response;
				this.MsgHeader.MsgType = Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Response;
				this.MsgHeader.CorrelationId = response.CorrelationId;
				this.MsgHeader.ControlBits = 0;
			}
			public void Serialize(Talrotro.Util.OutMsgStream outStream)
			{
				Talrotro.Messaging.ServiceMsgEndPoint.ServiceProtocol.WriteMsgHeader(outStream, ref this.MsgHeader);
				this.Msg.Serialize(outStream);
			}
			public void Deserialize(Talrotro.Util.InMsgStream inStream)
			{
				if (!Talrotro.Messaging.ServiceMsgEndPoint.ServiceProtocol.ReadHeader(inStream, ref this.MsgHeader))
				{
					throw new System.InvalidOperationException("protocol error");
				}
				switch (this.MsgHeader.MsgType)
				{
				case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Request:
					// The correlation id and one-way flag come from the header, and the factory
					// reads the body from the same stream, which now stands just past the header.
					this.Request = this._serviceMsgFactory.CreateRequest(this.MsgHeader.CorrelationId, (this.MsgHeader.ControlBits & Talrotro.Messaging.ServiceMsgEndPoint.ControlBits.IsOneWay) != 0, inStream);
					return;
				case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Response:
					this.Response = this._serviceMsgFactory.CreateResponse(this.MsgHeader.CorrelationId, inStream);
					return;
				// Other types leave both Request and Response null; OnMsgArrived's default branch
				// only traces such messages.
				default:
					return;
				}
			}
			public string dump()
			{
				return this.Msg.dump();
			}
		}
		/// <summary>
		/// ResponseTime is set when a response is matched, after the record has already left its
		/// table.
		/// </summary>
		private class RequestRecord
		{
			public Talrotro.Messaging.IRequest Request;
			public System.DateTime RequestTime;
			public System.DateTime ResponseTime;
			public RequestRecord()
			{
			}
		}
		/// <summary>
		/// Maps a correlation id to its record. Every access takes the dictionary's lock, because
		/// the timer callback runs on a thread-pool thread, apart from sends and arrivals.
		/// </summary>
		private class RequestTable : System.IDisposable
		{
			private readonly System.Collections.Generic.Dictionary<int, Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord> _table = new System.Collections.Generic.Dictionary<int, Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord>();
			private int _requestTimeoutMilliseconds;
			private System.Threading.Timer _timer;
			private int _inTimer;
			public int RequestTimeoutMilliseconds
			{
				get
				{
					return this._requestTimeoutMilliseconds;
				}
				// Changing the value rebuilds the timer. A value of 0 or less leaves no timer; a
				// positive value fires first after that many ms and then every ten times that. For
				// example, 5000 gives a first scan at 5 s and then one every 50 s. Setting the
				// same value again does nothing.
				set
				{
					if (value == this._requestTimeoutMilliseconds)
					{
						return;
					}
					this._requestTimeoutMilliseconds = value;
					if (this._timer != null)
					{
						this._timer.Dispose();
						this._timer = null;
					}
					if (value > 0)
					{
						if (value != -1)
						{
							int period = this._requestTimeoutMilliseconds * 10;
							this._timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.OnTimer), null, value, period);
						}
					}
				}
			}
			public void Add(int key, Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord req)
			{
				lock (this._table)
				{
					// Dictionary.Add throws ArgumentException if the id is already present, for
					// example when two outstanding sends reuse one valid caller-set id.
					this._table.Add(key, req);
				}
			}
			public void Remove(int key)
			{
				lock (this._table)
				{
					this._table.Remove(key);
				}
			}
			/// <summary>
			/// Lookup and removal happen under one lock, so a response, a timer scan and Reset
			/// cannot all take the same record.
			/// </summary>
			public bool TryGetAndRemove(int key, out Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord req)
			{
				bool result;
				lock (this._table)
				{
					if (this._table.TryGetValue(key, out req))
					{
						this._table.Remove(key);
						result = true;
					}
					else
					{
						result = false;
					}
				}
				return result;
			}
			public void Clear(bool completeAr)
			{
				Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord[] array = null;
				lock (this._table)
				{
					if (completeAr)
					{
						array = new Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord[this._table.Count];
						this._table.Values.CopyTo(array, 0);
					}
					this._table.Clear();
				}
				// Records are copied under the lock but failed after it is released, so anything
				// Fail sets off runs without the table's lock held.
				if (completeAr)
				{
					Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord[] array2 = array;
					for (int i = 0; i < array2.Length; i++)
					{
						Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord requestRecord = array2[i];
						// Only records whose Request is a Talrotro.Util.AsyncResult are failed;
						// the others are just dropped from the table.
						Talrotro.Util.AsyncResult asyncResult = requestRecord.Request as Talrotro.Util.AsyncResult;
						if (asyncResult != null)
						{
							asyncResult.Fail(new System.ApplicationException("disconnected"));
						}
					}
				}
			}
			public void Dispose()
			{
				if (this._timer != null)
				{
					this._timer.Dispose();
					this._timer = null;
				}
			}
			private void OnTimer(object state)
			{
				try
				{
					// CompareExchange returns the old flag. Only a tick that found 0 and set it to
					// 1 scans, so a tick that overlaps a running scan skips, and the finally puts
					// the flag back to 0.
					if (System.Threading.Interlocked.CompareExchange(ref this._inTimer, 1, 0) != 1)
					{
						try
						{
							int requestTimeoutMilliseconds = this._requestTimeoutMilliseconds;
							if (requestTimeoutMilliseconds > 0)
							{
								if (requestTimeoutMilliseconds != -1)
								{
									lock (this._table)
									{
										System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
										int inspected = 0;
										foreach (System.Collections.Generic.KeyValuePair<int, Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord> current in this._table)
										{
											// At most 101 entries are examined per tick, since the
											// check passes for inspected 0 through 100; the rest
											// are not looked at on this tick.
											if (inspected++ > 100)
											{
												break;
											}
											// An entry expires once RequestTime plus the timeout
											// lies before now. For example, with 5000 ms, a
											// request sent at t=0 counts as expired at a scan at
											// t=6 s.
											if (current.Value.RequestTime.AddMilliseconds((double)requestTimeoutMilliseconds) < Talrotro.Util.Timestamp.Now)
											{
												list.Add(current.Key);
											}
										}
										// Keys are gathered first because removing from a
										// Dictionary while enumerating it throws
										// InvalidOperationException.
										foreach (int expiredKey in list)
										{
											this._table.Remove(expiredKey);
										}
									}
								}
							}
						}
						finally
						{
							this._inTimer = 0;
						}
					}
				}
				catch (System.Threading.ThreadAbortException)
				{
				}
				catch (System.Exception ex)
				{
					// Other failures are traced and swallowed, since an exception escaping a Timer
					// callback would end the process.
					System.Diagnostics.Trace.WriteLine(ex.ToString());
				}
			}
		}
		private enum MsgType : int
		{
			Request,
			Response,
			Shutdown,
			ShutdownAck
		}
		private bool _bInit;
		private const string LogCategory = "ServiceMsgEndPoint";
		private readonly Talrotro.Messaging.ServiceMsgEndPoint.MsgFactoryInternal _msgFactoryInteral = new Talrotro.Messaging.ServiceMsgEndPoint.MsgFactoryInternal();
		/// <summary>
		/// Holds the requests this side sent and still awaits a response for, keyed by correlation
		/// id.
		/// </summary>
		private readonly Talrotro.Messaging.ServiceMsgEndPoint.RequestTable _outgoingRequests = new Talrotro.Messaging.ServiceMsgEndPoint.RequestTable();
		/// <summary>
		/// Holds the requests received from the peer that still await this side's SendResponse.
		/// </summary>
		private readonly Talrotro.Messaging.ServiceMsgEndPoint.RequestTable _incomingRequests = new Talrotro.Messaging.ServiceMsgEndPoint.RequestTable();
		public Talrotro.Messaging.IMsgEndPoint MsgEndPoint
		{
			get;
			private set;

		}
		public Talrotro.Messaging.IMsgFactory MsgFactory
		{
			get
			{
				return this._msgFactoryInteral;
			}
		}
		public int RequestTimeoutMilliseconds
		{
			get
			{
				return this._outgoingRequests.RequestTimeoutMilliseconds;
			}
			set
			{
				this._outgoingRequests.RequestTimeoutMilliseconds = value;
				this._incomingRequests.RequestTimeoutMilliseconds = value;
			}
		}
		private Talrotro.Messaging.CorrelationIdManager CorrelationIdManager
		{
			get;
			set;
		}
		public Talrotro.Messaging.IChannel Channel
		{
			get
			{
				return this.MsgEndPoint.Channel;
			}
		}
		public Talrotro.Messaging.IServiceMsgFactory ServiceMsgFactory
		{
			get;
			set;
		}
		public Talrotro.Messaging.IServiceMsgEndPointEventListener EventListener
		{
			get;
			set;
		}
		public bool EnableMsgTrace
		{
			get
			{
				return this.MsgEndPoint.EnableMsgTrace;
			}
			set
			{
				this.MsgEndPoint.EnableMsgTrace = value;
			}
		}
		public ServiceMsgEndPoint()
		{
			this.CorrelationIdManager = new Talrotro.Messaging.CorrelationIdManager();
		}
		public void Init(Talrotro.Messaging.IMsgEndPoint msgEndPoint, Talrotro.Messaging.IServiceMsgFactory serviceMsgFactory, Talrotro.Messaging.IServiceMsgEndPointEventListener eventListener)
		{
			if (msgEndPoint == null || serviceMsgFactory == null)
			{
				throw new System.ArgumentNullException();
			}
			this.MsgEndPoint = msgEndPoint;
			this._msgFactoryInteral.Init(serviceMsgFactory);
			this.ServiceMsgFactory = serviceMsgFactory;
			this.EventListener = eventListener;
			this._bInit = true;
		}
		public void Reset()
		{
			// Outgoing waiters are failed with a "disconnected" error. Incoming records are
			// dropped without notice, so a later SendResponse for one of them throws.
			this._outgoingRequests.Clear(true);
			this._incomingRequests.Clear(false);
		}
		public void SendRequest(Talrotro.Messaging.IRequest request)
		{
			int correlationId = request.CorrelationId;
			// A request with no valid id gets the next id from the manager, written back onto the
			// request so the response can be matched. A valid id set by the caller is kept.
			if (!Talrotro.Messaging.CorrelationIdManager.IsValid(correlationId))
			{
				correlationId = this.CorrelationIdManager.Next;
				request.CorrelationId = correlationId;
			}
			// One-way requests are not recorded, so a response carrying their id would be ignored
			// as unknown.
			if (!request.IsOneWay)
			{
				Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord req = new Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord
				{
					Request = request,
					RequestTime = Talrotro.Util.Timestamp.Now
				};
				// The record is added before SendMsg, so a response that arrives quickly still
				// finds it.
				this._outgoingRequests.Add(correlationId, req);
			}
			Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg msg = new Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg(request);
			this.MsgEndPoint.SendMsg(msg);
		}
		public void SendResponse(Talrotro.Messaging.IResponse response)
		{
			if (!Talrotro.Messaging.CorrelationIdManager.IsValid(response.CorrelationId))
			{
				throw new System.InvalidOperationException("Invalid CorrelationId");
			}
			Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord requestRecord;
			// Each incoming request can be answered once. The record is removed here, so a second
			// response with the same id, or one after Reset or expiry, throws.
			if (!this._incomingRequests.TryGetAndRemove(response.CorrelationId, out requestRecord))
			{
				throw new System.InvalidOperationException(string.Format("No incoming request '{0}' are found", response.CorrelationId));
			}
			requestRecord.ResponseTime = Talrotro.Util.Timestamp.Now;
			Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg msg = new Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg(response);
			this.MsgEndPoint.SendMsg(msg);
		}
		public void OnMsgArrived(Talrotro.Messaging.IMsgEndPoint sender, Talrotro.Messaging.MsgArrivedEventArgs args)
		{
			Talrotro.Messaging.IServiceMsgEndPointEventListener eventListener = this.EventListener;
			// The cast assumes args.Msg was built by MsgFactoryInternal.CreateMsg.
			Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg serviceMsg = (Talrotro.Messaging.ServiceMsgEndPoint.ServiceMsg)args.Msg;
			switch (serviceMsg.MsgHeader.MsgType)
			{
			case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Request:
				this.OnRequest(serviceMsg.Request, eventListener, args);
				return;
			case Talrotro.Messaging.ServiceMsgEndPoint.MsgType.Response:
				this.OnResponse(serviceMsg.Response, eventListener, args);
				return;
			default:
				System.Diagnostics.Trace.WriteLine("Invalid MsgType", "ServiceMsgEndPoint");
				return;
			}
		}
		private void OnRequest(Talrotro.Messaging.IRequest request, Talrotro.Messaging.IServiceMsgEndPointEventListener eventListener, Talrotro.Messaging.MsgArrivedEventArgs args)
		{
			// Only requests that expect a reply are recorded, so SendResponse can check and remove
			// them later.
			if (!request.IsOneWay)
			{
				Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord req = new Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord
				{
					RequestTime = Talrotro.Util.Timestamp.Now,
					Request = request
				};
				this._incomingRequests.Add(request.CorrelationId, req);
			}
			if (eventListener != null)
			{
				eventListener.OnRequestArrived(this, new Talrotro.Messaging.RequestArrivedEventArgs(request, args.DispatcherLockReleaseToken));
			}
		}
		private void OnResponse(Talrotro.Messaging.IResponse response, Talrotro.Messaging.IServiceMsgEndPointEventListener eventListener, Talrotro.Messaging.MsgArrivedEventArgs args)
		{
			Talrotro.Messaging.ServiceMsgEndPoint.RequestRecord requestRecord;
			// Responses for unknown ids, such as ones expired by the timer, cleared by Reset or
			// already answered, are traced and dropped.
			if (!this._outgoingRequests.TryGetAndRemove(response.CorrelationId, out requestRecord))
			{
				System.Diagnostics.Trace.WriteLine(string.Format("Response is ignored because Request '{0}' not found", response.CorrelationId), "ServiceMsgEndPoint");
				return;
			}
			requestRecord.ResponseTime = Talrotro.Util.Timestamp.Now;
			// A cancelled request's record is still removed, but its response reaches no listener.
			if (requestRecord.Request.IsCancelled)
			{
				return;
			}
			if (eventListener != null)
			{
				eventListener.OnResponseArrived(this, new Talrotro.Messaging.ResponseArrivedEventArgs(response, requestRecord.Request, args.DispatcherLockReleaseToken));
			}
		}
		public void OnEndPointStatusChanged(Talrotro.Messaging.IMsgEndPoint sender, Talrotro.Messaging.EndPointStatusChangedEventArgs args)
		{
		}
	}
}
