/*
 * EventArgs types that the event bus client passes to its callbacks; TopicEventArgs and
 * AdminEventArgs each hold one received event behind a property that only the constructor sets.
 */
using System;

namespace Talrotro.Messaging.EventBus
{
    public class EventEndPointStatusArgs : EventArgs
    {
        public EventEndPointStatusArgs(EventEndPointStatus status) {

        }
    }

    public class TopicEventArgs : EventArgs
    {
        public TopicEventArgs(TopicEvent topicEvent) {
            TopicEvent = topicEvent;
        }

        public TopicEvent TopicEvent { get; private set; }
    }

    public class AdminEventArgs : EventArgs
    {
        public AdminEventArgs(AdminEvent adminEvent) {
            AdminEvent = adminEvent;
        }

        public AdminEvent AdminEvent { get; private set; }
    }
}
