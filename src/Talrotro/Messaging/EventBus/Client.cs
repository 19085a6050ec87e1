using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A client as the broker keeps it: its id, and the endpoint that reaches it. Disposed when it
    /// disconnects, which makes its subscriptions invalid.
    /// </summary>
    internal class Client : IDisposable
    {
        public Client(string clientId, IServiceEndPoint endPoint) {
            ClientId = clientId;
            EndPoint = endPoint;
        }

        public string ClientId { get; private set; }
        public IServiceEndPoint EndPoint { get; private set; }

        private Boolean d_disposed = false;

        public void Dispose() {
            d_disposed = true;
        }

        public Boolean IsValid { get { return !d_disposed; } }
    }
}
