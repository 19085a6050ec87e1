using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using Talrotro;
using Talrotro.Messaging;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using PrideMex.Hosting.Blur;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Office
{
    /// <summary>
    /// The communication component of an Office application. Its service container is the cookie
    /// the application's RegisterFactory gets: the launch arguments are in it, the application adds
    /// its MessageHandler to it, and takes from it an Action&lt;string, byte[]&gt; that sends a
    /// message back. Once the application is created it serves the router pipe the add-in named
    /// (the input property RouterPipeName), on which the messages of OfficeHost.xsd reach it.
    /// </summary>
    internal sealed class OfficeProxy : IAppCommunicationComponent, IServiceEndPointEventListener
    {
        /// <summary>The encoding of a message's data as SendMessage gives it: BER.</summary>
        public const int BerEncoding = 0;

        private readonly string _cookie;
        private readonly string _progId;
        private readonly ServiceContainer _services = new ServiceContainer();
        private readonly List<IServiceEndPoint> _peers = new List<IServiceEndPoint>();
        private ConnectionServer _router;

        public OfficeProxy(string cookie, CreateAppArgs appArgs, ApplicationDescription appDescription)
        {
            _cookie = cookie;
            _progId = appDescription.ProgId;
            _services.AddService(typeof(Action<string, byte[]>), new Action<string, byte[]>(Send));
        }

        public IServiceProvider GetServiceProvider()
        {
            return _services;
        }

        public Action GetInitAction(CreateAppArgs args)
        {
            return () =>
            {
                _services.RemoveService(typeof(CreateAppArgs));
                _services.AddService(typeof(CreateAppArgs), args);
                string pipeName = args.InputProperties["RouterPipeName"] as string;
                if (string.IsNullOrEmpty(pipeName) || _router != null)
                {
                    return;
                }
                _router = new ConnectionServer(new ConnectionInfo
                {
                    Type = ConnectionType.NamedPipe,
                    Mode = ConnectionMode.Server,
                    PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName }
                });
                _router.set_EventListener(args.InputProperties["RouterEndPointName"] as string ?? "", this, new OfficeHostMsgFactory());
                _router.Start();
            };
        }

        /// <summary>A message of OfficeHost.xsd that carries the data to the peer under the schema's name.</summary>
        public static OfficeHostRequestWrapper Envelope(string to, string schema, byte[] data)
        {
            var request = new OfficeHostRequestWrapper();
            request.Message.SendMessage = new SendMessage { to = to, schema = schema, encoding = BerEncoding, data = data, cookie = new byte[0] };
            return request;
        }

        /// <summary>A message of OfficeHost.xsd that carries the BER of the message to the peer under the schema's name.</summary>
        public static OfficeHostRequestWrapper Envelope(string to, string schema, Encodeable message)
        {
            using (var data = new MemoryStream())
            {
                CodecUtil.BerEncode(data, message);
                return Envelope(to, schema, data.ToArray());
            }
        }

        /// <summary>Sends the data, under the schema's name, to whoever is connected to the router pipe.</summary>
        private void Send(string schema, byte[] data)
        {
            IServiceEndPoint[] peers;
            lock (_peers)
            {
                peers = _peers.ToArray();
            }
            foreach (IServiceEndPoint peer in peers)
            {
                peer.SendOneWayRequest(Envelope(_cookie, schema, data));
            }
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            lock (_peers)
            {
                if (!_peers.Contains(sender))
                {
                    _peers.Add(sender);
                }
            }
            TopLevelMessage message = ((OfficeHostRequestWrapper)args.Request).Message;
            if (message.GetSelectionId() != TopLevelMessage.SelectionId.SendMessage)
            {
                Logger.WriteLine(ILoggingLevel.Warning, "{0} takes no {1} on its router pipe", _progId, message.GetSelectionId());
                return;
            }
            var handler = (MessageHandler)_services.GetService(typeof(MessageHandler));
            if (handler == null)
            {
                Logger.WriteLine(ILoggingLevel.Warning, "{0} handles no messages; one of {1} is dropped", _progId, message.SendMessage.schema);
                return;
            }
            var headers = new StringDictionary
            {
                { "encoding", message.SendMessage.encoding.ToString(CultureInfo.InvariantCulture) },
                { "cookie", Convert.ToBase64String(message.SendMessage.cookie ?? new byte[0]) }
            };
            handler(message.SendMessage.schema, headers, message.SendMessage.data);
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            if (!sender.Channel.IsConnected)
            {
                lock (_peers)
                {
                    _peers.Remove(sender);
                }
            }
        }
    }
}
