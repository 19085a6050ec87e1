/*
 * Gives embedded code a read-only dictionary of three delegates: AddHandler and RemoveHandler
 * manage subscribers to host messages, and MakeRequest forwards a string to the service's
 * SendHostRequest. OnMessageArrived passes each incoming message to the current subscribers.
 */
using System;
using System.Collections.Specialized;

using PrideMex.Util;
using PrideMex.Hosting.Service.Messaging;

namespace PrideMex.Hosting
{
    internal class EmbeddingHostAccess : ReadOnlyDictionary
    {
        public EmbeddingHostAccess(ScAppService service)
            : base(new ListDictionary())
        {
            // The lambdas capture this instance, so adding or removing a handler through the
            // dictionary changes this object's event.
            _original.Add("AddHandler",  new Action<Action<string>>(h => _handler += h));
            _original.Add("RemoveHandler",  new Action<Action<string>>(h => _handler -= h));
            _original.Add("MakeRequest",  new Action<string>(service.SendHostRequest));
        }

        public void OnMessageArrived(string message)
        {
            if (_handler != null)
            {
                _handler(message);
            }
        }

        private event Action<string> _handler;
    }
}
