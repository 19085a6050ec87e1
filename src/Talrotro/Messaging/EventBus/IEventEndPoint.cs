using System;

namespace Talrotro.Messaging.EventBus
{
    public enum EventEndPointStatus
    {
        NotConnected,
        Connected
    }

    /// <summary>
    /// A client of the event bus: publishes events to topics and receives the events of the topics
    /// it subscribes to.
    /// </summary>
    public interface IEventEndPoint : IDisposable
    {
        string Id { get; }
        string BrokerId { get; }
        string SessionId { get; }
        EventEndPointStatus Status { get; }
        event EventHandler<EventEndPointStatusArgs> OnStatusChanged;
        void Connect(string domain, string sessionId, string clientClassId, bool enableMsgTrace);
        void Disconnect();
        TopicInfo QueryTopicInfo(string topic);
        AdminEvent QueryBrokerInfo();
        void Subscribe(string topic, EventHandler<TopicEventArgs> topicEventHandler, EventHandler<AdminEventArgs> adminEventHandler = null);
        TopicInfo SubscribeEx(string topic, OpenTopicParams openParams, EventHandler<TopicEventArgs> topicEventHandler, EventHandler<AdminEventArgs> adminEventHandler = null);
        void Unsubscribe(string topic);
        void CloseTopic(string topic);
        void Publish(TopicEvent topicEvent);
        void PublishTo(TopicEvent topicEvent, string targetIds);
    }
}
