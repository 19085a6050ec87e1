/*
 * Tracks the current feature set over the SmartClient event bus. Start subscribes to the feature
 * topic, publishes a "Cache" request on the command topic and waits up to waitMs for the first
 * reply, returning whatever FeatureSet then holds. Refresh publishes a "Fresh" request and relies
 * on the endpoint that Start stored. Each reply is deserialized, and when its hash differs from
 * the current one FeatureSet is replaced, the pending first result is completed and
 * FeatureSetChanged is raised. Every error is logged, not thrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

using Talrotro.Util;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    internal class FeatureSetMonitor
    {
        public event EventHandler<FeatureSetChangedArgs> FeatureSetChanged;

        public FeatureSet FeatureSet { get; private set; }

        public FeatureSet Start(int waitMs = 500)
        {
            try
            {
                d_firstResult = new AsyncResult<FeatureSet>(null, null);
                d_endpoint = SmartClientEventBus.EndPoint;
                d_endpoint.Subscribe(TOPIC_SC_FEAT, OnGotFeatureSet, (object sender, AdminEventArgs args) => {});

                TopicEvent evt = new TopicEvent
                {
                    Topic = TOPIC_SC_CMD,
                    Content = "{\"cmd\":\"pub_sc_features\", \"featureDataType\":\"Cache\"}",
                };
                d_endpoint.Publish(evt);

                d_firstResult.End(waitMs);
                // Cleared after the wait so that later replies no longer try to complete the first
                // result.
                d_firstResult = null;
            }
            catch (Exception ex)
            {
                Logger.WriteLine(LoggingLevel.Error, ex.ToString());
            }

            // This is null when no reply came within waitMs; a later reply still sets it and
            // raises FeatureSetChanged.
            return FeatureSet;
        }

        public void Refresh()
        {
            try
            {
                TopicEvent evt = new TopicEvent
                {
                    Topic = TOPIC_SC_CMD,
                    Content = "{\"cmd\":\"pub_sc_features\", \"featureDataType\":\"Fresh\"}",
                };
                d_endpoint.Publish(evt);
            }
            catch (Exception ex)
            {
                Logger.WriteLine(LoggingLevel.Error, ex.ToString());
            }
        }

        private void OnGotFeatureSet(object sender, TopicEventArgs args)
        {
            try
            {
                // The simple dictionary format lets features be read from a plain JSON object of
                // string pairs instead of an array of key/value entries.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(
                    typeof(FeatureSetData), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(args.TopicEvent.Content)))
                {
                    FeatureSetData fs = serializer.ReadObject(ms) as FeatureSetData;

                    // With no current set, FeatureSet?.Hash is null, so the first reply that
                    // carries a hash is taken. A reply with the same hash is ignored and raises no
                    // event.
                    if (FeatureSet?.Hash != fs.hash)
                    {
                        Logger.WriteLine(LoggingLevel.Verbose, "Got new FeatureSet: " + args.TopicEvent.Content);
                        FeatureSet = new FeatureSet(fs.uuid, fs.domain, fs.application, fs.component, fs.hash, fs.last_updated, fs.features);
                        d_firstResult?.Complete(FeatureSet);
                        FeatureSetChanged?.Invoke(this, new FeatureSetChangedArgs(FeatureSet));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(LoggingLevel.Error, ex.ToString());
            }
        }

        private Talrotro.Messaging.EventBus.IEventEndPoint d_endpoint;
        private AsyncResult<FeatureSet> d_firstResult;
        private const string TOPIC_SC_CMD = "sc_cmd";
        private const string TOPIC_SC_FEAT = "sc_features";
    }
}
