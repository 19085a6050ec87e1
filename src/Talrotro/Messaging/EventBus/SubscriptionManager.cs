/*
 * Indexes subscriptions twice: by internal topic id then client id, and by client id then internal
 * topic id. The same Subscription object is stored under both, so lookups from either side are
 * direct. Every add and remove updates both indexes, and all keys ignore case. The class takes no
 * lock of its own.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Talrotro.Messaging.EventBus
{
	internal class SubscriptionManager
    {
        private Dictionary<string, Dictionary<string, Subscription>> d_byInternalTopicId = new Dictionary<string, Dictionary<string, Subscription>>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Dictionary<string, Subscription>> d_byClientId = new Dictionary<string, Dictionary<string, Subscription>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Example: topic "//s1/t1" and client "c1" store one sub as
		/// d_byInternalTopicId["//s1/t1"]["c1"] and as d_byClientId["c1"]["//s1/t1"]. Creating the
		/// same pair again replaces the earlier object in both maps.
		/// </summary>
		public Subscription CreateSubscription(Topic topic, Client client) {
            Subscription sub = new Subscription(topic, client);
            if (!d_byInternalTopicId.ContainsKey(topic.InternalTopicId)) {
                d_byInternalTopicId[topic.InternalTopicId] = new Dictionary<string, Subscription>(StringComparer.OrdinalIgnoreCase);
            }
            d_byInternalTopicId[topic.InternalTopicId][client.ClientId] = sub;
            if (!d_byClientId.ContainsKey(client.ClientId)) {
                d_byClientId[client.ClientId] = new Dictionary<string, Subscription>(StringComparer.OrdinalIgnoreCase);
            }
            d_byClientId[client.ClientId][topic.InternalTopicId] = sub;
            return sub;
        }

		/// <summary>
		/// Returns the subscription whether or not it is still valid, and null when either key is
		/// missing.
		/// </summary>
		public Subscription FindSubscription(string internalTopicId, string clientId) {
            Dictionary<string, Subscription> dict;
            if (d_byInternalTopicId.TryGetValue(internalTopicId, out dict)) {
                Subscription sub = null;
                if (dict.TryGetValue(clientId, out sub)) {
                    return sub;
                }
            }
            return null;
        }

        public ICollection<Subscription> FindSubscriptionsByInternalTopicId(string internalTopicId) {
            List<Subscription> result = new List<Subscription>();
            Dictionary<string, Subscription> dict;
            if (d_byInternalTopicId.TryGetValue(internalTopicId, out dict)) {
                foreach (var item in dict.Values) {
                    // Only valid subscriptions are returned.
                    if (item.IsValid) result.Add(item);
                }
            }
            return result;
        }

        public ICollection<Subscription> FindSubscriptionsByClientId(string clientId) {
            Dictionary<string, Subscription> dict;
            if (d_byClientId.TryGetValue(clientId, out dict)) {
                // This returns the live value collection, not a copy.
                return dict.Values;
            }
            // Returns a fresh empty list when the client has no entry, so callers can enumerate
            // without a null check.
            return new List<Subscription>();
        }

        public void RemoveSubscription(Subscription subscription) {
            RemoveSubscription(subscription.Topic.InternalTopicId, subscription.Client.ClientId);
        }

        /// <summary>
        /// Missing keys are ignored. Inner dictionaries stay in the maps even after their last
        /// entry is removed.
        /// </summary>
        public void RemoveSubscription(string internalTopicId, string clientId) {
            Dictionary<string, Subscription> dict = null;
            if (d_byInternalTopicId.TryGetValue(internalTopicId, out dict)) {
                dict.Remove(clientId);
            }
            if (d_byClientId.TryGetValue(clientId, out dict)) {
                dict.Remove(internalTopicId);
            }
        }

        public void RemoveSubscriptions(Topic topic) {
            RemoveSubscriptionsByInternalTopicId(topic.InternalTopicId);
        }

        public void RemoveSubscriptions(Client client) {
            RemoveSubscriptionsByClientId(client.ClientId);
        }

        public void RemoveSubscriptionsByInternalTopicId(string internalTopicId) {
            Dictionary<string, Subscription> dict;
            if (d_byInternalTopicId.TryGetValue(internalTopicId, out dict)) {
                // The keys are copied first because RemoveSubscription deletes from this same
                // dictionary, and changing a Dictionary while enumerating it throws
                // InvalidOperationException.
                foreach (var clientId in new List<string>(dict.Keys)) {
                    RemoveSubscription(internalTopicId, clientId);
                }
            }
        }

        public void RemoveSubscriptionsByClientId(string clientId) {
            // Copied into a list because FindSubscriptionsByClientId hands back the live values
            // that RemoveSubscription shrinks. Invalid subscriptions are removed too, since this
            // lookup does not filter them.
            var subscriptions = new List<Subscription>(FindSubscriptionsByClientId(clientId));
            foreach (var item in subscriptions) {
                RemoveSubscription(item);
            }
        }

        /// <summary>
        /// Returns the builder unchanged and appends nothing.
        /// </summary>
        public StringBuilder print(StringBuilder sb) {
            return sb;
        }
	}
}
