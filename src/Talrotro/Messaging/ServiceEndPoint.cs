/*
 * Turns the one-way message flow of an IServiceMsgEndPoint into request/response calls. Each
 * invoked request is wrapped in an object that is both the outgoing request and the IAsyncResult
 * the caller waits on, and the response handler completes that object. Incoming callbacks run
 * inside a per-thread scope that holds this endpoint's dispatcher lock release token, so an
 * EndInvokeRequest made from within a handler on that thread releases the token before it waits.
 * Init must run before any send, because the channel, factory and trace settings all read through
 * the message endpoint.
 */
using System;
using System.Collections.Generic;
namespace Talrotro.Messaging
{
	internal class ServiceEndPoint : Talrotro.Messaging.IServiceEndPoint, Talrotro.Messaging.IServiceMsgEndPointEventListener
	{
		/// <summary>
		/// Lets the caller's request travel through the message endpoint as an ordinary IRequest
		/// and IMsg, while the AsyncResult base carries the eventual IResponse back to
		/// EndInvokeRequest. The correlation id, the cancel and one-way flags, serialization and
		/// dump all act on the wrapped request, so an id assigned while sending lands on the
		/// caller's object.
		/// </summary>
		private class InternalRequest : Talrotro.Util.AsyncResult<Talrotro.Messaging.IResponse>, Talrotro.Messaging.IRequest, Talrotro.Messaging.IMsg
		{
			public Talrotro.Messaging.IRequest OriginalRequest
			{
				get;
				private set;

			}
			public int CorrelationId
			{
				get
				{
					return this.OriginalRequest.CorrelationId;
				}
				set
				{
					this.OriginalRequest.CorrelationId = value;
				}
			}
			public bool IsCancelled
			{
				get
				{
					return this.OriginalRequest.IsCancelled;
				}
				set
				{
					this.OriginalRequest.IsCancelled = value;
				}
			}
			public bool IsOneWay
			{
				get
				{
					return this.OriginalRequest.IsOneWay;
				}
				set
				{
					this.OriginalRequest.IsOneWay = value;
				}
			}
			public InternalRequest(System.AsyncCallback callback, object state, Talrotro.Messaging.IRequest originalRequest) : base(callback, state)
			{
				this.OriginalRequest = originalRequest;
			}
			public void Serialize(Talrotro.Util.OutMsgStream outStream)
			{
				this.OriginalRequest.Serialize(outStream);
			}
			public void Deserialize(Talrotro.Util.InMsgStream inStream)
			{
				this.OriginalRequest.Deserialize(inStream);
			}
			public string dump()
			{
				return this.OriginalRequest.dump();
			}
		}
		/// <summary>
		/// Holds one value per key per thread. The dictionary is thread-static, so each thread, and
		/// each closed generic type, gets its own, created lazily. Constructing an instance stores
		/// the value and Dispose removes the key, so a using block bounds how long CurrentState can
		/// see it.
		/// </summary>
		private class ScopedThreadStaticState<TKey, TValue> : System.IDisposable where TKey : class where TValue : class
		{
			[System.ThreadStatic]
			private static System.Collections.Generic.Dictionary<TKey, TValue> _states;
			private TKey _key;
			public ScopedThreadStaticState(TKey key, TValue fieldValue)
			{
				if (Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states == null)
				{
					Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states = new System.Collections.Generic.Dictionary<TKey, TValue>();
				}
				this._key = key;
				Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states[key] = fieldValue;
			}
			/// <summary>
			/// Returns null when this thread has no dictionary yet or no entry for the key, for
			/// example on a thread that is not inside an arrival callback.
			/// </summary>
			public static TValue CurrentState(TKey key)
			{
				if (Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states == null)
				{
					return default(TValue);
				}
				TValue result;
				if (Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states.TryGetValue(key, out result))
				{
					return result;
				}
				return default(TValue);
			}
			public void Dispose()
			{
				Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<TKey, TValue>._states.Remove(this._key);
			}
		}
		private bool _bInit;
		public Talrotro.Messaging.IServiceMsgEndPoint ServiceMsgEndPoint
		{
			get;
			private set;

		}
		public Talrotro.Messaging.IChannel Channel
		{
			get
			{
				return this.ServiceMsgEndPoint.Channel;
			}
		}
		public Talrotro.Messaging.IServiceMsgFactory ServiceMsgFactory
		{
			get
			{
				return this.ServiceMsgEndPoint.ServiceMsgFactory;
			}
			set
			{
				this.ServiceMsgEndPoint.ServiceMsgFactory = value;
			}
		}
		public Talrotro.Messaging.IServiceEndPointEventListener EventListener
		{
			get;
			set;
		}
		public bool EnableMsgTrace
		{
			get
			{
				return this.ServiceMsgEndPoint.EnableMsgTrace;
			}
			set
			{
				this.ServiceMsgEndPoint.EnableMsgTrace = value;
			}
		}
		public int DefaultInvokeTimeoutMilliseconds
		{
			get;
			set;
		}
		public ServiceEndPoint()
		{
			this.DefaultInvokeTimeoutMilliseconds = -1;
		}
		public void Init(Talrotro.Messaging.IServiceMsgEndPoint serviceMsgEndPoint, Talrotro.Messaging.IServiceEndPointEventListener eventListener)
		{
			this.ServiceMsgEndPoint = serviceMsgEndPoint;
			this.EventListener = eventListener;
			this._bInit = true;
		}
		public System.IAsyncResult BeginInvokeRequest(Talrotro.Messaging.IRequest request, System.AsyncCallback callback, object state)
		{
			Talrotro.Messaging.ServiceEndPoint.InternalRequest internalRequest = new Talrotro.Messaging.ServiceEndPoint.InternalRequest(callback, state, request);
			// The wrapper is sent, not the original request, so the response path can cast the
			// request it gets back to InternalRequest and complete it.
			this.ServiceMsgEndPoint.SendRequest(internalRequest);
			return internalRequest;
		}
		public Talrotro.Messaging.IResponse EndInvokeRequest(System.IAsyncResult ar)
		{
			return this.EndInvokeRequest(ar, this.DefaultInvokeTimeoutMilliseconds);
		}
		public Talrotro.Messaging.IResponse EndInvokeRequest(System.IAsyncResult ar, int timeoutMilliseconds)
		{
			// This is set only while OnRequestArrived or OnResponseArrived runs on this thread.
			// Releasing it first means a wait started from inside such a handler does not hold the
			// dispatcher's lock while it blocks.
			Talrotro.Util.ILockReleaseToken lockReleaseToken = Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<Talrotro.Messaging.ServiceEndPoint, Talrotro.Util.ILockReleaseToken>.CurrentState(this);
			if (lockReleaseToken != null)
			{
				lockReleaseToken.Release();
			}
			return ((Talrotro.Messaging.ServiceEndPoint.InternalRequest)ar).End(timeoutMilliseconds);
		}
		public Talrotro.Messaging.IResponse InvokeRequest(Talrotro.Messaging.IRequest request)
		{
			return this.InvokeRequest(request, this.DefaultInvokeTimeoutMilliseconds);
		}
		public Talrotro.Messaging.IResponse InvokeRequest(Talrotro.Messaging.IRequest request, int timeoutMilliseconds)
		{
			System.IAsyncResult iar = this.BeginInvokeRequest(request, null, null);
			return this.EndInvokeRequest(iar, timeoutMilliseconds);
		}
		public void SendOneWayRequest(Talrotro.Messaging.IRequest request)
		{
			// One-way requests go out unwrapped; the message endpoint keeps no record of them, so
			// no response is matched to them and no result object is needed.
			request.IsOneWay = true;
			this.ServiceMsgEndPoint.SendRequest(request);
		}
		public void SendResponse(Talrotro.Messaging.IResponse response)
		{
			this.ServiceMsgEndPoint.SendResponse(response);
		}
		public void OnRequestArrived(Talrotro.Messaging.IServiceMsgEndPoint sender, Talrotro.Messaging.RequestArrivedEventArgs args)
		{
			// EndInvokeRequest can see the token only while the listener call runs; Dispose
			// removes it afterwards.
			using (new Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<Talrotro.Messaging.ServiceEndPoint, Talrotro.Util.ILockReleaseToken>(this, args.DispatcherLockReleaseToken))
			{
				Talrotro.Messaging.IServiceEndPointEventListener eventListener = this.EventListener;
				if (eventListener != null)
				{
					eventListener.OnRequestArrived(this, args);
				}
			}
		}
		public void OnResponseArrived(Talrotro.Messaging.IServiceMsgEndPoint sender, Talrotro.Messaging.ResponseArrivedEventArgs args)
		{
			// Within this class, only BeginInvokeRequest sends requests that get recorded for a
			// response, and it sends an InternalRequest, so the cast holds. Complete hands the
			// response to the AsyncResult that EndInvokeRequest waits on.
			using (new Talrotro.Messaging.ServiceEndPoint.ScopedThreadStaticState<Talrotro.Messaging.ServiceEndPoint, Talrotro.Util.ILockReleaseToken>(this, args.DispatcherLockReleaseToken))
			{
				((Talrotro.Messaging.ServiceEndPoint.InternalRequest)args.Request).Complete(args.Response);
			}
		}
		public void OnEndPointStatusChanged(Talrotro.Messaging.IServiceMsgEndPoint sender, Talrotro.Messaging.EndPointStatusChangedEventArgs args)
		{
		}
	}
}
