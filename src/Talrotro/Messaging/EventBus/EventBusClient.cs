/*
 * Client side of the event bus: it opens a named-pipe connection to a broker, performs a Connect
 * handshake, then sends subscribe, unsubscribe, publish, close and query requests as blocking
 * calls on one service endpoint. Because it registers itself as the endpoint's event listener,
 * incoming Publish and AdminEvent requests arrive in OnRequestArrived. There they become
 * TopicEvent or AdminEvent objects, are queued, and are delivered by the callback dispatcher to
 * the handlers that SubscribeEx stored for each topic. Connect must run before any other call,
 * since every request goes through d_endpoint, which Dispose sets back to null. d_lock guards the
 * subscription table, the endpoint reference and status changes during teardown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Talrotro.Util;
using Talrotro.Util.Collections.FineGrained;

namespace Talrotro.Messaging.EventBus
{
    internal class EventBusClient : IEventEndPoint, IDisposable, IServiceEndPointEventListener
    {
        /// <summary>
        /// Maps a topic name to the handler pair given to SubscribeEx. Keys ignore case, so "News"
        /// and "news" share one entry and a later subscribe replaces the earlier handlers.
        /// NotifyEvent reads it and all writes happen under d_lock.
        /// </summary>
        private Dictionary<string, EventHandlerHolder_> d_subscriptions = new Dictionary<string, EventHandlerHolder_>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A value type, so TryGetValue in NotifyEvent hands back a copy holding both delegates.
        /// </summary>
        private struct EventHandlerHolder_ {
            public EventHandler<TopicEventArgs> TopicEventHandler;
            public EventHandler<AdminEventArgs> AdminEventHandler;
        }


        /// <summary>
        /// Assigned from the ConnectResponse in Connect and sent back as the Id or PublisherId of
        /// later requests; it stays null until then.
        /// </summary>
        public string Id { get; private set; }
        public string BrokerId { get; private set; }
        public string SessionId { get; private set; }
        public EventEndPointStatus Status { get; private set; }
        /// <summary>
        /// Raised by ChangeStatus; Dispose removes every subscriber before it reports NotConnected.
        /// </summary>
        public event EventHandler<EventEndPointStatusArgs> OnStatusChanged;

        /// <summary>
        /// Set in Connect and reset to null by Dispose; every request method calls InvokeRequest on
        /// it, so each one needs a prior Connect.
        /// </summary>
        private IServiceEndPoint d_endpoint;

        /// <summary>
        /// Builds a client named-pipe connection whose pipe name is the domain and creates the
        /// endpoint. It wires this object in as the listener before connecting, so events raised
        /// once the link is up already reach it. It then blocks on BeginConnect/EndConnect and
        /// sends a Connect request carrying clientClassId.
        /// </summary>
        public void Connect(string domain, string sessionId, string clientClassId, Boolean enableMsgTrace) {
            SessionId = sessionId;
            ConnectionInfo connInfo = new ConnectionInfo() {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo() {
                    PipeName = domain
                }
            };
            Connection conn = new Connection(connInfo);
            IServiceEndPoint endpoint = conn.CreateChannel("").CreateServiceEndPoint(new EventBusServiceMsgFactory());
            endpoint.EventListener = this;
            endpoint.EnableMsgTrace = enableMsgTrace;
            // Default wait for InvokeRequest calls on this endpoint: 5000 ms, which is five
            // seconds.
            endpoint.DefaultInvokeTimeoutMilliseconds = 5000;
            d_endpoint = endpoint;

            var ar = conn.BeginConnect(true, null, null);
            conn.EndConnect(ar);

            EventBusRequest req = new EventBusRequest();
            req.Msg.Connect = new Msg.Connect() {
                Id = clientClassId
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);
            // Only a ConnectResponse fills Id and BrokerId. Any other reply leaves them as they
            // were, and the status still becomes Connected below.
            switch (resp.Msg.GetSelectionId()) {
                case Msg.Response.SelectionId.ConnectResponse:
                    this.Id = resp.Msg.ConnectResponse.Id;
                    this.BrokerId = resp.Msg.ConnectResponse.BrokerId;
                    break;
                default:
                    break;
            }
            ChangeStatus(EventEndPointStatus.Connected);
        }
	
        /// <summary>
        /// Same as Dispose.
        /// </summary>
        public void Disconnect() {
            Dispose();
        }
        
        /// <summary>
        /// Asks the broker about one topic in this session. It returns null, rather than throwing,
        /// when the reply is a GenericResponse with a negative code or is not a TOPIC_INFO admin
        /// event.
        /// </summary>
        public TopicInfo QueryTopicInfo(string topic) {
            EventBusRequest req = new EventBusRequest();
            req.Msg.AdminEvent = new Msg.AdminEvent() {
                EventType = AdminEventUtil.ToString(AdminEventType.QUERY_TOPIC),
                SessionId = SessionId,
                Topic = topic
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            if (!CheckGenericResponse(resp, true)) return null;
            return CheckTopicInfoAdminEvent(resp, true);
        }

        /// <summary>
        /// Broker query sent without a session or topic. An error code yields null, but noThrow is
        /// false for the second check, so a reply that is not a BROKER_INFO admin event throws
        /// ApplicationException.
        /// </summary>
        public AdminEvent QueryBrokerInfo() {
            EventBusRequest req = new EventBusRequest();
            req.Msg.AdminEvent = new Msg.AdminEvent() {
                EventType = AdminEventUtil.ToString(AdminEventType.QUERY_BROKER)
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            if (!CheckGenericResponse(resp, true)) return null;
            return CheckBrokerInfoAdminEvent(resp, false);
        }

        /// <summary>
        /// Uses a default OpenTopicParams and discards the TopicInfo that SubscribeEx returns.
        /// </summary>
        public void Subscribe(string topic, EventHandler<TopicEventArgs> topicEventHandler, EventHandler<AdminEventArgs> adminEventHandler = null) {
            SubscribeEx(topic, new OpenTopicParams(), topicEventHandler, adminEventHandler);
        }

        /// <summary>
        /// Handlers are stored before the request is sent, so events for the topic can be delivered
        /// while the call is still in flight.
        /// </summary>
        public TopicInfo SubscribeEx(string topic, OpenTopicParams openParams, EventHandler<TopicEventArgs> topicEventHandler, EventHandler<AdminEventArgs> adminEventHandler = null) {
            lock(d_lock) {
                EventHandlerHolder_ holder = new EventHandlerHolder_() {
                    TopicEventHandler = topicEventHandler,
                    AdminEventHandler = adminEventHandler
                };
                // The indexer replaces any handlers already stored for this topic name.
                d_subscriptions[topic] = holder;
            }

            EventBusRequest req = new EventBusRequest();
            req.Msg.makeSelection(Msg.Request.SelectionId.Subscribe);
            // OpenMode goes through OpenTopicParamsUtil.ToMsgType, which throws
            // InvalidOperationException for a value outside the three known modes before anything
            // is sent.
            req.Msg.Subscribe = new Msg.Subscribe() {
                Id = this.Id,
                SessionId = this.SessionId,
                Topic = topic,
                OpenTopicParams = new Msg.OpenTopicParams() {
                    IsCloseEnd = openParams.IsCloseEnd,
                    NumOfParticipants = openParams.NumOfParticipants,
                    IsOwner = openParams.IsOwner,
                    NoEcho = openParams.NoEcho,
                    OpenMode = OpenTopicParamsUtil.ToMsgType(openParams.OpenMode)
                }
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            // A negative GenericResponse code throws here. The TopicInfo check that follows is
            // lenient and yields null for any other reply shape.
            CheckGenericResponse(resp);
            return CheckTopicInfoAdminEvent(resp, true);
        }

        /// <summary>
        /// The local entry is removed first, so NotifyEvent drops events for this topic that arrive
        /// before the broker answers. A negative GenericResponse code throws.
        /// </summary>
        public void Unsubscribe(string topic) {
            lock (d_lock) {
                d_subscriptions.Remove(topic);
            }
            EventBusRequest req = new EventBusRequest();
            req.Msg.Unsubscribe = new Msg.Unsubscribe() {
                Id = Id,
                SessionId = SessionId,
                Topic = topic
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            CheckGenericResponse(resp);
        }

        /// <summary>
        /// Sends only the session and topic, not this client's Id; the local handlers in
        /// d_subscriptions are left untouched.
        /// </summary>
        public void CloseTopic(string topic) {
            EventBusRequest req = new EventBusRequest();
            req.Msg.CloseTopic = new Msg.CloseTopic() {
                SessionId = SessionId,
                Topic = topic
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            CheckGenericResponse(resp);
        }

        /// <summary>
        /// Same as PublishTo with an empty target string.
        /// </summary>
        public void Publish(TopicEvent topicEvent) {
            PublishTo(topicEvent, "");
        }

        /// <summary>
        /// targetIds is copied unchanged into TargetId. The SessionId and PublisherId of the event
        /// are not used; this client's own values are sent instead.
        /// </summary>
        public void PublishTo(TopicEvent topicEvent, string targetIds) {
            EventBusRequest req = new EventBusRequest();
            req.Msg.Publish = new Msg.Publish() {
                PublisherId = Id,
                SessionId = SessionId,
                Topic = topicEvent.Topic,
                Content = topicEvent.Content,
                TargetId = targetIds
            };
            EventBusResponse resp = (EventBusResponse) d_endpoint.InvokeRequest(req);

            CheckGenericResponse(resp);
        }

        /// <summary>
        /// The connection is taken out under the lock but disposed outside it, so the lock is not
        /// held during connection teardown. Clearing OnStatusChanged first means the final
        /// NotConnected change reaches no listener. A second call finds d_endpoint null and only
        /// sets the status again.
        /// </summary>
        public void Dispose() {
            IConnection conn = null;
            lock (d_lock) {
                OnStatusChanged = null;
                if (d_endpoint != null) {
                    conn = d_endpoint.Channel.Connection;
                    d_endpoint = null;
                }
            }
            conn?.Dispose();
            lock (d_lock) {
                ChangeStatus(EventEndPointStatus.NotConnected);
            }
        }

        /// <summary>
        /// Endpoint callback for requests pushed by the broker; only Publish and AdminEvent are
        /// acted on, and anything else is ignored.
        /// </summary>
        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args) {
            Msg.Request msg = ((EventBusRequest) args.Request).Msg;
            switch (msg.GetSelectionId()) {
                case Msg.Request.SelectionId.Publish:
                    OnPublish(msg, args);
                    break;
                case Msg.Request.SelectionId.AdminEvent:
                    OnAdminEvent(msg, args);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs DispatchEventsCallback for the work items that OnPublish and OnAdminEvent queue.
        /// </summary>
        private ThreadNeutralDispatcher d_callbackDispatcher = new ThreadNeutralDispatcher(false);
        /// <summary>
        /// Holds TopicEvent and AdminEvent objects awaiting delivery. It is shared between the
        /// endpoint callbacks that fill it and NotifiyPendingEvents, which drains it.
        /// </summary>
        private ConcurrentQueue<Object> d_eventQueue = new ConcurrentQueue<Object>(false, false); 

        /// <summary>
        /// Each incoming event is queued together with one dispatch work item. A single callback
        /// drains the whole queue, so later work items may find it empty. The endpoint's dispatcher
        /// lock token is released before Dispatch, so subscriber handlers run after it is given up.
        /// </summary>
        private void OnPublish(Msg.Request msg, RequestArrivedEventArgs args) {
            Msg.Publish publish = msg.Publish;
            TopicEvent evt = new TopicEvent() {
                SessionId = publish.SessionId,
                Topic = publish.Topic,
                PublisherId = publish.PublisherId,
                Content = publish.Content
            };
            d_eventQueue.Enqueue(evt);
            d_callbackDispatcher.EnqueueCallback(new CallbackWorkItem() {
                Sender = this,
                Callback = DispatchEventsCallback
            });

            args.DispatcherLockReleaseToken.Release();
            d_callbackDispatcher.Dispatch();
        }

        private void OnAdminEvent(Msg.Request msg, RequestArrivedEventArgs args) {
            Msg.AdminEvent adminEvent = msg.AdminEvent;
            // Property names are copied into a case-insensitive dictionary, so when two names
            // differ only in case the later value wins.
            AdminEvent evt = new AdminEvent() {
                EventType = AdminEventUtil.FromString(adminEvent.EventType),
                SessionId = adminEvent.SessionId,
                Topic = adminEvent.Topic,
                Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            };
            foreach (var item in adminEvent.Properties) {
                evt.Properties[item.Name] = item.Value;
            }
            d_eventQueue.Enqueue(evt);
            d_callbackDispatcher.EnqueueCallback(new CallbackWorkItem() {
                Sender = this,
                Callback = DispatchEventsCallback
            });

            args.DispatcherLockReleaseToken.Release();
            d_callbackDispatcher.Dispatch();

        }

        /// <summary>
        /// Catches and traces anything a handler throws. Events still queued behind the failing one
        /// stay in the queue until the next dispatch.
        /// </summary>
        private void DispatchEventsCallback(Object sender, CallbackArgs args) {
            try {
                NotifiyPendingEvents();
            }
            catch (Exception exc) {
                Trace.WriteLine($"[eventbus] Error in NofifyPendingEvents - {exc.ToString()}");
            }
        }

        private void NotifiyPendingEvents() {
            object evt;
            // Loops until Dequeue reports no item, so one call delivers every event queued so far.
            while (d_eventQueue.Dequeue(out evt)) {
                NotifyEvent(evt);
            }
        }

        /// <summary>
        /// Events whose topic is null are traced and dropped, including any object that is neither
        /// a TopicEvent nor an AdminEvent. Handlers run while d_lock is held, so Subscribe,
        /// Unsubscribe and Dispose on other threads wait for them. The same thread can still call
        /// those methods because C# locks are reentrant.
        /// </summary>
        private void NotifyEvent(object evt) {
            string topic = null;
            TopicEvent topicEvent = evt as TopicEvent;
            AdminEvent adminEvent = evt as AdminEvent;
            if (topicEvent != null) topic = topicEvent.Topic;
            if (adminEvent != null) topic = adminEvent.Topic;
            if (topic == null) {
                Trace.WriteLine($"[eventbus] Received global adminEvent (not topic info), ingore for now");
                return;
            }
            lock (d_lock) {
                EventHandlerHolder_ holder;
                // With no entry for the topic, the event is dropped without a trace.
                if (d_subscriptions.TryGetValue(topic, out holder)) {
                    if (topicEvent != null) {
                        holder.TopicEventHandler?.Invoke(this, new TopicEventArgs(topicEvent));
                    }
                    if (adminEvent != null) {
                        holder.AdminEventHandler?.Invoke(this, new AdminEventArgs(adminEvent));
                    }
                }
            }
        }
        
        /// <summary>
        /// Fails only for a GenericResponse with a negative code; any other reply type, or a code
        /// of zero or more, counts as success. Example: code -2 throws ApplicationException
        /// carrying the code and description, or returns false when noThrow is true.
        /// </summary>
        private bool CheckGenericResponse(EventBusResponse response, Boolean noThrow = false)
        {
            Msg.Response msg = response.Msg;
            if (msg.GetSelectionId() == Msg.Response.SelectionId.GenericResponse) {
                Msg.GenericResponse genericResp = msg.GenericResponse;
                if (genericResp.Code < 0) {
                    if (noThrow) return false;
                    throw new ApplicationException($"Got error response, code={genericResp.Code}, description={genericResp.Description}");
                }
            }
            return true;
        }

        /// <summary>
        /// Requires an AdminEvent of type TOPIC_INFO and maps its properties onto a TopicInfo; with
        /// noThrow set, a mismatch yields null instead of ApplicationException.
        /// </summary>
        private TopicInfo CheckTopicInfoAdminEvent(EventBusResponse response, Boolean noThrow = false) {
            if (response.Msg.GetSelectionId() != Msg.Response.SelectionId.AdminEvent) {
                if (noThrow) return null;
                throw new ApplicationException($"Invalid response type {response.Msg.GetSelectionId()}, expecting AdminEvent");
            }
            Msg.AdminEvent adminEvent = response.Msg.AdminEvent;
            if (AdminEventUtil.FromString(adminEvent.EventType) != AdminEventType.TOPIC_INFO) {
                if (noThrow) return null;
                throw new ApplicationException("Invalid response AdminEvent, expecting TOPIC_INFO");
            }
            TopicInfo topicInfo = new TopicInfo() {
                SessionId = adminEvent.SessionId,
                Topic = adminEvent.Topic
            };
            // Names are compared exactly, case included, and unknown names are skipped. Each value
            // goes through AdminEventUtil.FromString, with false or 0 passed alongside the text.
            foreach (var item in adminEvent.Properties) {
                if (item.Name == "Owner") {
                    topicInfo.Owner = item.Value;
                } else if (item.Name == "NoEcho") {
                    topicInfo.NoEcho = AdminEventUtil.FromString(item.Value, false);
                } else if (item.Name == "IsCloseEnd") {
                    topicInfo.IsCloseEnd = AdminEventUtil.FromString(item.Value, false);
                } else if (item.Name == "NumOfParticipants") {
                    topicInfo.NumOfParticipants = AdminEventUtil.FromString(item.Value, 0);
                } else if (item.Name == "IsReady") {
                    topicInfo.IsReady = AdminEventUtil.FromString(item.Value, false);
                }
            }
            return topicInfo;
        }

        /// <summary>
        /// Runs the same checks for BROKER_INFO. The result carries every property in a
        /// case-insensitive dictionary but no session or topic.
        /// </summary>
        private AdminEvent CheckBrokerInfoAdminEvent(EventBusResponse response, Boolean noThrow = false) {
            Msg.Response msg = response.Msg;
            if (msg.GetSelectionId() != Msg.Response.SelectionId.AdminEvent) {
                if (noThrow) return null;
                throw new ApplicationException("Invalid response type, expecting AdminEvent");
            }
            Msg.AdminEvent adminEvent = msg.AdminEvent;
            if (AdminEventUtil.FromString(adminEvent.EventType) != AdminEventType.BROKER_INFO) {
                if (noThrow) return null;
                throw new ApplicationException("Invalid response content, expecting BROKER_INFO");
            }
            AdminEvent result = new AdminEvent() {
                EventType = AdminEventType.BROKER_INFO,
                Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            };
            foreach (var item in adminEvent.Properties) {
                result.Properties[item.Name] = item.Value;
            }
            return result;
        }

        /// <summary>
        /// Status is set before OnStatusChanged is raised, so handlers read the new value.
        /// </summary>
        private void ChangeStatus(EventEndPointStatus status) {
            EventEndPointStatus oldStatus = this.Status;
            this.Status = status;
            OnStatusChanged?.Invoke(this, new EventEndPointStatusArgs(status));
        }

        /// <summary>
        /// Guards d_subscriptions, d_endpoint and the status changes made in Dispose and
        /// OnDisconnected.
        /// </summary>
        private object d_lock = new object();

        /// <summary>
        /// Maps an endpoint status of Disconnected or Error to NotConnected; other endpoint
        /// statuses change nothing. Exceptions from status handlers are traced and not passed back
        /// to the endpoint.
        /// </summary>
        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args) {
            try {
                EndPointStatus status = args.Status;
                if (status == EndPointStatus.Disconnected || status == EndPointStatus.Error) {
                    OnDisconnected();
                }
            }
            catch (Exception exc) {
                Trace.WriteLine($"[eventbus] {exc.ToString()}");
            }
        }

        private void OnDisconnected() {
            lock (d_lock) {
                ChangeStatus(EventEndPointStatus.NotConnected);
            }
        }

    }
}
