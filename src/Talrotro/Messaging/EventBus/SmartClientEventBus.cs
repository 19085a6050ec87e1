namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// The host's one connection to the event bus, shared by everything in the process that
    /// publishes or subscribes.
    /// </summary>
    public static class SmartClientEventBus
    {
        public static IEventEndPoint EndPoint { get; private set; }

        /// <summary>
        /// Connects to the broker serving the pipe brokerPipeName; topics are scoped by sessionId.
        /// </summary>
        public static void Connect(string brokerPipeName, string sessionId, string clientClassId)
        {
            EventBusClient client = new EventBusClient();
            client.Connect(brokerPipeName, sessionId, clientClassId, false);
            EndPoint = client;
        }
    }
}
