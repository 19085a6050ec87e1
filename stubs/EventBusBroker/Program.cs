// Stand-in for the event-bus broker, which is another program and not part of this product.
// It serves the protocol EventBusClient speaks (the JSON messages of Talrotro's EventBus/Msg over a
// service endpoint on a named pipe) with only what the client calls: connect, subscribe,
// unsubscribe, publish to a topic or to chosen clients, close topic, and the topic and broker
// queries. It keeps its state with the broker bookkeeping classes of Talrotro.
//
//   mono EventBusBroker.exe <pipe name>
//
// Each line read from standard input of the form "<session> <topic> <content>" is published to
// that topic as the broker itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;
using Msg = Talrotro.Messaging.EventBus.Msg;

namespace EventBusBroker
{
    class Broker : IServiceEndPointEventListener, IConnectionServerEventListener
    {
        private const string BrokerId = "eventbus-stand-in";
        private readonly object _lock = new object();
        private readonly TopicManager _topics = new TopicManager();
        private readonly SubscriptionManager _subscriptions = new SubscriptionManager();
        private readonly Dictionary<IServiceEndPoint, Client> _clients = new Dictionary<IServiceEndPoint, Client>();
        private int _nextClientId;

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            var request = (EventBusRequest)args.Request;
            Msg.Response response;
            try
            {
                lock (_lock)
                {
                    response = Handle(sender, request.Msg);
                }
            }
            catch (Exception e)
            {
                response = new Msg.Response { GenericResponse = new Msg.GenericResponse { Code = -1, Description = e.Message } };
            }
            if (!request.IsOneWay)
            {
                sender.SendResponse(new EventBusResponse(response) { CorrelationId = request.CorrelationId });
            }
        }

        private Msg.Response Handle(IServiceEndPoint sender, Msg.Request msg)
        {
            switch (msg.GetSelectionId())
            {
                case Msg.Request.SelectionId.Connect:
                    var client = new Client(msg.Connect.Id + "#" + (++_nextClientId), sender);
                    _clients[sender] = client;
                    Console.WriteLine("connect {0}", client.ClientId);
                    return new Msg.Response { ConnectResponse = new Msg.ConnectResponse { Id = client.ClientId, BrokerId = BrokerId } };
                case Msg.Request.SelectionId.Subscribe:
                    Msg.Subscribe subscribe = msg.Subscribe;
                    Topic topic = _topics.OpenTopic(subscribe.SessionId, subscribe.Topic, subscribe.OpenTopicParams, _clients[sender]);
                    _subscriptions.CreateSubscription(topic, _clients[sender]);
                    if (topic.IsCloseEnd)
                    {
                        topic.IsReady = _subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId).Count >= topic.NumOfParticipants;
                    }
                    return TopicInfo(topic);
                case Msg.Request.SelectionId.Unsubscribe:
                    Topic unsubscribed = _topics.FindTopic(msg.Unsubscribe.SessionId, msg.Unsubscribe.Topic);
                    _subscriptions.RemoveSubscription(unsubscribed.InternalTopicId, _clients[sender].ClientId);
                    return Ok();
                case Msg.Request.SelectionId.Publish:
                    Publish(msg.Publish);
                    return Ok();
                case Msg.Request.SelectionId.CloseTopic:
                    Topic closed = _topics.FindTopic(msg.CloseTopic.SessionId, msg.CloseTopic.Topic);
                    _subscriptions.RemoveSubscriptions(closed);
                    _topics.CloseTopic(closed.SessionId, closed.TopicId);
                    return Ok();
                case Msg.Request.SelectionId.AdminEvent:
                    if (msg.AdminEvent.EventType == AdminEventType.QUERY_TOPIC.ToString())
                    {
                        return TopicInfo(_topics.FindTopic(msg.AdminEvent.SessionId, msg.AdminEvent.Topic));
                    }
                    return AdminEvent(AdminEventType.BROKER_INFO, null, null, new Dictionary<string, string>
                    {
                        { "BrokerId", BrokerId },
                        { "NumOfClients", _clients.Values.Count(c => c.IsValid).ToString() }
                    });
                default:
                    throw new NotSupportedException(msg.GetSelectionId().ToString());
            }
        }

        /// <summary>
        /// Sends the event one-way to every subscriber of the topic, or to those of them named in
        /// TargetId (comma separated); a NoEcho topic skips the publisher.
        /// </summary>
        public void Publish(Msg.Publish publish)
        {
            lock (_lock)
            {
                PublishToSubscribers(publish);
            }
        }

        private void PublishToSubscribers(Msg.Publish publish)
        {
            Topic topic = _topics.FindTopic(publish.SessionId, publish.Topic, false);
            if (topic == null)
            {
                return;
            }
            if (!topic.IsReady)
            {
                throw new InvalidOperationException("Topic '" + topic.TopicId + "' is not ready");
            }
            var targets = (publish.TargetId ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (Subscription subscription in _subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId))
            {
                string clientId = subscription.Client.ClientId;
                if ((topic.NoEcho && clientId == publish.PublisherId) || (targets.Length > 0 && !targets.Contains(clientId)))
                {
                    continue;
                }
                var request = new EventBusRequest();
                request.Msg.Publish = publish;
                subscription.Client.EndPoint.SendOneWayRequest(request);
            }
        }

        private static Msg.Response Ok()
        {
            return new Msg.Response { GenericResponse = new Msg.GenericResponse() };
        }

        private static Msg.Response TopicInfo(Topic topic)
        {
            return AdminEvent(AdminEventType.TOPIC_INFO, topic.SessionId, topic.TopicId, new Dictionary<string, string>
            {
                { "Owner", topic.Owner ?? "" },
                { "NoEcho", topic.NoEcho.ToString() },
                { "IsCloseEnd", topic.IsCloseEnd.ToString() },
                { "NumOfParticipants", topic.NumOfParticipants.ToString() },
                { "IsReady", topic.IsReady.ToString() }
            });
        }

        private static Msg.Response AdminEvent(AdminEventType type, string sessionId, string topic, Dictionary<string, string> properties)
        {
            var adminEvent = new Msg.AdminEvent { EventType = type.ToString(), SessionId = sessionId, Topic = topic };
            foreach (var property in properties)
            {
                adminEvent.Properties.Add(new Msg.Property { Name = property.Key, Value = property.Value });
            }
            return new Msg.Response { AdminEvent = adminEvent };
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args) { }

        public void OnConnectionAccepted(ConnectionServer server, IConnection connection) { }

        /// <summary>
        /// A client that goes away loses its subscriptions.
        /// </summary>
        public void OnConnectionRemoved(ConnectionServer server, IConnection connection)
        {
            lock (_lock)
            {
                foreach (var gone in _clients.Where(c => c.Key.Channel.Connection == connection).ToList())
                {
                    Console.WriteLine("disconnect {0}", gone.Value.ClientId);
                    _subscriptions.RemoveSubscriptions(gone.Value);
                    gone.Value.Dispose();
                    _clients.Remove(gone.Key);
                }
            }
        }

        public void OnError(ConnectionServer server, Exception error)
        {
            Console.Error.WriteLine(error.Message);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: EventBusBroker <pipe name>");
                return 2;
            }
            var broker = new Broker();
            var server = new ConnectionServer(new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Server,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = args[0] }
            });
            server.ServerEventListener = broker;
            server.set_EventListener("", broker, new EventBusServiceMsgFactory());
            server.Start();
            Console.WriteLine("broker listening on {0}", args[0]);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ' }, 3);
                if (parts.Length == 3)
                {
                    var publish = new Msg.Publish { SessionId = parts[0], Topic = parts[1], Content = parts[2], PublisherId = "broker", TargetId = "" };
                    broker.Publish(publish);
                }
            }
            server.Dispose();
            return 0;
        }
    }
}
