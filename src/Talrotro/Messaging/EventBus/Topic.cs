using System;

using Msg = Talrotro.Messaging.EventBus.Msg;

namespace Talrotro.Messaging.EventBus
{
    internal class Topic : IDisposable
    {
        public Topic(string sessionId, string topicId, Msg.OpenTopicParams openParams, Client fromClient) {
            SessionId = sessionId;
            TopicId = topicId;
            // The internal id scopes a topic by session. For example, session "s1" and topic "t"
            // give "//s1/t".
            InternalTopicId = string.Format("//{0}/{1}", sessionId, topicId);

            IsCloseEnd = openParams.IsCloseEnd;
            NoEcho = openParams.NoEcho;
            NumOfParticipants = openParams.NumOfParticipants;

            // If the topic is CloseEnd and not ready, senders shouldn't be able to 
            // publish event to it until all Participants are there.
            IsReady = true;

            // A CloseEnd topic needs at least 1 participant. With exactly 1 it is ready at once;
            // with 2 or more it starts not ready.
            if (IsCloseEnd) {
                // The client may also specify the Participants param, which may alter the above IsReady state
                if (NumOfParticipants < 1) {
                    throw new ArgumentException("Invalid numOfParticipants for CloseEnd topic");
                } else if (NumOfParticipants > 1) {
                    // Not ready
                    IsReady = false;
                }
            }

            if (openParams.IsOwner) {
                Owner = fromClient.ClientId;
            }
        }

        public String SessionId { get; private set; }
        public String TopicId { get; private set; }
        public String InternalTopicId { get; private set;}

        public Boolean NoEcho { get; private set; }
        public Boolean IsCloseEnd { get; private set; }
        public int NumOfParticipants { get; private set; }

        public string Owner { get; private set; }
        public Boolean IsReady { get; set; }

        #region IDisposable implementation
        private Boolean d_disposed = false;
        /// <summary>
        /// Only marks the topic invalid, which hides it from the valid-only subscription lookup;
        /// nothing else is released.
        /// </summary>
        public void Dispose() {
            d_disposed = true;
        }

        public Boolean IsValid { get { return !d_disposed; } }

        #endregion
    }

    /// <summary>
    /// Structure to communicate with remote EventBus
    /// </summary>
    public class TopicEvent
    {
        public string SessionId;
        public string PublisherId;
        public string Topic;
        public string Content;
    }
    public class TopicInfo
    {
        public string SessionId;
        public string Topic;
        public string Owner;
        public Boolean IsCloseEnd;
        public int NumOfParticipants;
        public Boolean NoEcho;
        public Boolean IsReady;
    }
}
