/*
 * Links one topic to one client; it counts as valid only while both the topic and the client
 * report IsValid.
 */
using System;

namespace Talrotro.Messaging.EventBus
{
    internal class Subscription
    {
        public Subscription(Topic topic, Client client) {
            Topic = topic;
            Client = client;
        }

        public Topic Topic { get; private set; }
        public Client Client { get; private set; }

        public Boolean IsValid {
            get { return Topic.IsValid && Client.IsValid; }
        }
    }
}
