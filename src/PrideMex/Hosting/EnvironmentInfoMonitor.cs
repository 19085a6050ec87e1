/*
 * Tracks environment info published on an event bus. Start subscribes to the environment topic and
 * then calls Refresh, which asks for a publish on the command topic; each reply is parsed into a
 * snapshot in OnGotEnvInfo. The hash of the raw message text is kept, so an identical repeat is
 * dropped without parsing. Each accepted message replaces EnvironmentInfo and raises
 * EnvironmentInfoChanged with the new and previous values. Failures are logged, not thrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

using Talrotro.Messaging.EventBus;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    class EnvironmentInfoMonitor
    {
        private const string TOPIC_SC_CMD = "sc_cmd";
        private const string TOPIC_SC_ENV = "sc_env";

        private IEventEndPoint d_endpoint;
        /// <summary>
        /// Hash of the raw JSON of the last accepted message, compared against each incoming
        /// message in OnGotEnvInfo.
        /// </summary>
        private int d_envInfoHashCode = 0;

        public event EventHandler<EnvironmentInfoChangedArgs> EnvironmentInfoChanged;

        public EnvironmentInfoData EnvironmentInfo { get; private set; }

        public void Start()
        {
            try
            {
                d_endpoint = SmartClientEventBus.EndPoint;
                d_endpoint.Subscribe(
                    TOPIC_SC_ENV,
                    this.OnGotEnvInfo,
                    delegate(object sender, AdminEventArgs args)
                    {
                        //do nothing
                    });

                // Subscribing first means the reply to this publish request can be received.
                Refresh();
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.LOG_ERROR, e.ToString());
            }
        }

        public void Refresh()
        {
            try
            {
                // The reply arrives later through OnGotEnvInfo, not as a return value; if Start
                // has not set the endpoint, the failure is only logged.
                d_endpoint.Publish(new TopicEvent() { Topic = TOPIC_SC_CMD, Content = "{\"cmd\":\"pub_sc_env\"}" });
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.LOG_ERROR, e.ToString());
            }
        }

        private void OnGotEnvInfo(object sender, TopicEventArgs args)
        {
            try
            {
                // short circuit if no change in envInfo
                int hashCode = args.TopicEvent.Content.GetHashCode();
                // Identical text gives the same hash, so a re-sent unchanged snapshot returns here
                // without parsing or raising the event.
                if (hashCode == d_envInfoHashCode)
                {
                    return;
                }

                DataContractJsonSerializer ser = new DataContractJsonSerializer(
                    typeof(EnvironmentInfoData), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(args.TopicEvent.Content)))
                {
                    Logger.WriteLine(Logger.LOG_INFO, "Got new EnvironmentInfo: " + args.TopicEvent.Content);

                    // Malformed JSON throws and is logged below, leaving the previous snapshot and
                    // hash in place.
                    EnvironmentInfoData envInfo = ser.ReadObject(ms) as EnvironmentInfoData;
                    var previousValue = EnvironmentInfo;

                    // update environment info
                    EnvironmentInfo = envInfo;
                    // The hash is stored only after a successful parse, so a message that failed
                    // to parse is tried again if it arrives again.
                    d_envInfoHashCode = hashCode;

                    // Handlers run after the property and hash are updated; an exception from a
                    // handler is caught and logged below.
                    EnvironmentInfoChanged?.Invoke(this, new EnvironmentInfoChangedArgs(envInfo, previousValue));
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.LOG_ERROR, e.ToString());
            }
        }
    }
}
