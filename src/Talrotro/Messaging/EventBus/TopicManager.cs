/*
 * Stores open topics per session, keyed first by session id and then by topic id, both ignoring
 * case. OpenTopic applies the open mode to decide whether to return an existing topic or create
 * one. CloseTopic and Clear dispose topics, after which their IsValid is false and
 * SubscriptionManager's topic lookup skips subscriptions on them.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Msg = Talrotro.Messaging.EventBus.Msg;

namespace Talrotro.Messaging.EventBus
{
	internal class TopicManager
    {
        private Dictionary<string, Dictionary<string, Topic>> d_sessions = new Dictionary<string, Dictionary<string, Topic>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// With throwIfNull false, a missing session or topic gives null instead of
		/// KeyNotFoundException.
		/// </summary>
		public Topic FindTopic(string sessionId, string topicId, Boolean throwIfNull = true) {
            Dictionary<string, Topic>  topics;
            Topic topic;
            if (d_sessions.TryGetValue(sessionId, out topics) && topics.TryGetValue(topicId, out topic)) {
                return topic;
            }
            if (throwIfNull) throw new KeyNotFoundException(string.Format("Topic not found, sessionId={0}, topicId={1}", sessionId, topicId));
            return null;
        }

        /// <summary>
        /// Example: if topic "t1" exists, CreateNew throws, while OpenAlways and OpenExisting
        /// return it and ignore openParams; if "t1" is missing, OpenExisting throws and the other
        /// two create it. The session dictionary is added before these checks, so it stays even
        /// when opening throws. If the Topic constructor throws, nothing is stored.
        /// </summary>
        public Topic OpenTopic(string sessionId, string topicId, Msg.OpenTopicParams openParams, Client fromClient) {
            Dictionary<string, Topic> topics = null;
            if (!d_sessions.TryGetValue(sessionId, out topics)) {
                topics = new Dictionary<string, Topic>(StringComparer.OrdinalIgnoreCase);
                d_sessions.Add(sessionId, topics);
            }
            Topic topic = null;
            if (topics.TryGetValue(topicId, out topic)) {
                if (openParams.OpenMode == Msg.OpenTopicMode.MODE_CREATE_NEW) {
                    throw new InvalidOperationException($"Topic '{topicId}' already exist, cann't open with CreateNew mode");
                }
            } else {
                if (openParams.OpenMode == Msg.OpenTopicMode.MODE_OPEN_EXISTING) {
                    throw new InvalidOperationException($"Topic '{topicId}' doesn't exist, cann't open with OpenExisting mode");
                }
                topic = new Topic(sessionId, topicId, openParams, fromClient);
                topics[topicId] = topic;
            }
            return topic;
        }

        /// <summary>
        /// An unknown session or topic is ignored; the topic is removed from its session before it
        /// is disposed.
        /// </summary>
        public void CloseTopic(string sessionId, string topicId) {
            Dictionary<string, Topic> topics;
            Topic topic;
            if (d_sessions.TryGetValue(sessionId, out topics) && topics.TryGetValue(topicId, out topic)) {
                topics.Remove(topicId);
                topic.Dispose();
            }
        }

        public void Clear() {
            foreach (var topics in d_sessions.Values) {
                foreach (var topic in topics.Values) {
                    topic.Dispose();
                }
            }
            d_sessions.Clear();
        }

        public StringBuilder print(StringBuilder sb) {
            return sb;
        }
	}
}
