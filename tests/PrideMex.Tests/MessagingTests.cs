using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Talrotro.Messaging;
using Talrotro.Util;
using Xunit;

namespace PrideMex.Tests
{
    /// <summary>A request or response carrying one string.</summary>
    class TextMsg : IRequest, IResponse
    {
        public string Text;
        public int CorrelationId { get; set; }
        public bool IsOneWay { get; set; }
        public bool IsCancelled { get; set; }
        public void Serialize(OutMsgStream outStream) { outStream.WriteUtf8StringWithLen(Text); }
        public void Deserialize(InMsgStream inStream) { Text = inStream.ReadUtf8StringWithLen(); }
        public string dump() { return Text; }
    }

    class TextMsgFactory : IServiceMsgFactory
    {
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream s)
        {
            var m = new TextMsg { CorrelationId = correlationId, IsOneWay = isOneWay };
            m.Deserialize(s);
            return m;
        }

        public IResponse CreateResponse(int correlationId, InMsgStream s)
        {
            var m = new TextMsg { CorrelationId = correlationId };
            m.Deserialize(s);
            return m;
        }
    }

    /// <summary>Answers "echo:" + text, holds requests starting with "hold", records one-way ones.</summary>
    class EchoService : IServiceEndPointEventListener
    {
        public readonly BlockingCollection<string> OneWay = new BlockingCollection<string>();
        public readonly BlockingCollection<EndPointStatus> Statuses = new BlockingCollection<EndPointStatus>();
        public readonly ConcurrentQueue<KeyValuePair<IServiceEndPoint, TextMsg>> Held = new ConcurrentQueue<KeyValuePair<IServiceEndPoint, TextMsg>>();

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            var request = (TextMsg)args.Request;
            if (request.IsOneWay)
                OneWay.Add(request.Text);
            else if (request.Text.StartsWith("hold"))
                Held.Enqueue(new KeyValuePair<IServiceEndPoint, TextMsg>(sender, request));
            else
                sender.SendResponse(new TextMsg { CorrelationId = request.CorrelationId, Text = "echo:" + request.Text });
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            Statuses.Add(args.Status);
        }
    }

    /// <summary>Echoes every raw frame back on the channel it came from, and records its size.</summary>
    class RawEcho : IMsgStreamEndPointEventListener
    {
        public readonly BlockingCollection<byte[]> Frames = new BlockingCollection<byte[]>();

        public void OnMsgStreamArrived(IMsgStreamEndPoint sender, MsgStreamArrivedEventArgs args)
        {
            var bytes = new byte[args.MsgStream.Remaining];
            if (bytes.Length > 0)
                args.MsgStream.ReadBytes(bytes, 0, bytes.Length);
            Frames.Add(bytes);
            if (sender.Channel.Connection is Connection c && !c.Name.EndsWith("[client]"))
                Send(sender, bytes);
        }

        public void OnEndPointStatusChanged(IMsgStreamEndPoint sender, EndPointStatusChangedEventArgs args) { }

        public static void Send(IMsgStreamEndPoint endPoint, byte[] bytes)
        {
            using (var msg = endPoint.AllocateOutMsgStream())
            {
                msg.WriteByteArray(bytes, 0, bytes.Length);
                endPoint.SendMsg(msg);
            }
        }
    }

    public class MessagingTests
    {
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static ConnectionInfo Info(ConnectionType type, ConnectionMode mode, string pipeName, int port)
        {
            return new ConnectionInfo
            {
                Type = type,
                Mode = mode,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = pipeName },
                SocketInfo = new TcpSocketConnectioninfo { Host = "127.0.0.1", Port = port }
            };
        }

        static Connection Connect(ConnectionInfo info, Action<Connection> createChannels)
        {
            var conn = new Connection(info);
            createChannels(conn);
            conn.EndConnect(conn.BeginConnect(true, null, null, 5000));
            return conn;
        }

        static byte[] Pattern(int size)
        {
            return Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();
        }

        [Theory]
        [InlineData(ConnectionType.TcpSocket)]
        [InlineData(ConnectionType.NamedPipe)]
        public void FramesOfAnySizeTravelBothWays(ConnectionType type)
        {
            string pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            int port = FreePort();
            var serverEcho = new RawEcho();
            using (var server = new ConnectionServer(Info(type, ConnectionMode.Server, pipe, port)))
            {
                server.set_EventListener("raw", serverEcho);
                server.Start();
                var clientSide = new RawEcho();
                IMsgStreamEndPoint endPoint = null;
                using (var conn = Connect(Info(type, ConnectionMode.Client, pipe, port),
                    c => { endPoint = c.CreateChannel("raw").CreateMsgStreamEndPoint(); endPoint.EventListener = clientSide; }))
                {
                    foreach (int size in new[] { 1, 1017, 5000, 200000 })
                    {
                        RawEcho.Send(endPoint, Pattern(size));
                        Assert.True(clientSide.Frames.TryTake(out byte[] back, 10000), "no echo for " + size);
                        Assert.Equal(Pattern(size), back);
                    }
                }
            }
        }

        [Fact]
        public void NamedChannelsShareOneConnectionAndPassthroughCarriesNoHeader()
        {
            string pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            var a = new RawEcho();
            var b = new RawEcho();
            using (var server = new ConnectionServer(Info(ConnectionType.NamedPipe, ConnectionMode.Server, pipe, 0)))
            {
                server.set_EventListener("a", a);
                server.set_EventListener("b", b);
                server.Start();
                IMsgStreamEndPoint toA = null, toB = null;
                var replies = new RawEcho();
                using (var conn = Connect(Info(ConnectionType.NamedPipe, ConnectionMode.Client, pipe, 0), c =>
                {
                    toA = c.CreateChannel("a").CreateMsgStreamEndPoint();
                    toB = c.CreateChannel("b").CreateMsgStreamEndPoint();
                    toA.EventListener = replies;
                    toB.EventListener = replies;
                }))
                {
                    Assert.Equal(2, conn.ChannelCount);
                    RawEcho.Send(toB, new byte[] { 2 });
                    RawEcho.Send(toA, new byte[] { 1 });
                    Assert.Equal(new byte[] { 1 }, a.Frames.Take());
                    Assert.Equal(new byte[] { 2 }, b.Frames.Take());
                    Assert.Equal(0, a.Frames.Count + b.Frames.Count);
                    Assert.Throws<InvalidOperationException>(() => conn.GetPassthroughChannel());
                }
            }

            pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            var pass = new RawEcho();
            using (var server = new ConnectionServer(Info(ConnectionType.NamedPipe, ConnectionMode.Server, pipe, 0)))
            {
                server.set_EventListener("", pass);
                server.Start();
                IMsgStreamEndPoint endPoint = null;
                using (var conn = Connect(Info(ConnectionType.NamedPipe, ConnectionMode.Client, pipe, 0),
                    c => endPoint = c.GetPassthroughChannel().CreateMsgStreamEndPoint()))
                {
                    RawEcho.Send(endPoint, new byte[] { 9, 8, 7 });
                    Assert.Equal(new byte[] { 9, 8, 7 }, pass.Frames.Take());
                }
            }
        }

        [Fact]
        public void ServiceEndPointsInvokeAnswerOneWayAndTimeOut()
        {
            string pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            var service = new EchoService();
            using (var server = new ConnectionServer(Info(ConnectionType.NamedPipe, ConnectionMode.Server, pipe, 0)))
            {
                server.set_EventListener("svc", service, new TextMsgFactory());
                server.Start();
                IServiceEndPoint client = null;
                using (Connect(Info(ConnectionType.NamedPipe, ConnectionMode.Client, pipe, 0),
                    c => client = c.CreateChannel("svc").CreateServiceEndPoint(new TextMsgFactory())))
                {
                    Assert.Equal("echo:one", ((TextMsg)client.InvokeRequest(new TextMsg { Text = "one" }, 5000)).Text);

                    var held = client.BeginInvokeRequest(new TextMsg { Text = "hold" }, null, null);
                    var inFlight = Enumerable.Range(0, 20)
                        .Select(i => client.BeginInvokeRequest(new TextMsg { Text = "n" + i }, null, null)).ToList();
                    for (int i = 19; i >= 0; i--)
                        Assert.Equal("echo:n" + i, ((TextMsg)client.EndInvokeRequest(inFlight[i], 5000)).Text);

                    client.SendOneWayRequest(new TextMsg { Text = "fire" });
                    Assert.True(service.OneWay.TryTake(out string oneWay, 5000));
                    Assert.Equal("fire", oneWay);

                    Assert.Throws<TimeoutException>(() => client.EndInvokeRequest(held, 300));
                    Assert.True(service.Held.TryDequeue(out var pending));
                    pending.Key.SendResponse(new TextMsg { CorrelationId = pending.Value.CorrelationId, Text = "late" });
                    Assert.Throws<InvalidOperationException>(() =>
                        pending.Key.SendResponse(new TextMsg { CorrelationId = pending.Value.CorrelationId, Text = "twice" }));
                }
            }
        }

        class StatusListener : IConnectionStatusEventListener
        {
            public readonly ManualResetEventSlim Failed = new ManualResetEventSlim();
            public void OnError(IConnection sender, Exception error) { Failed.Set(); }
        }

        [Fact]
        public void EndPointManagerSharesOneConnectionAndRemovesItWithTheLastEndPoint()
        {
            string pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            var service = new EchoService();
            using (var server = new ConnectionServer(Info(ConnectionType.NamedPipe, ConnectionMode.Server, pipe, 0)))
            {
                server.set_EventListener("one", service, new TextMsgFactory());
                server.set_EventListener("two", service, new TextMsgFactory());
                server.Start();
#pragma warning disable 612
                var manager = EndPointManager.Instance;
#pragma warning restore 612
                var info = Info(ConnectionType.NamedPipe, ConnectionMode.Client, pipe, 0);
                int before = manager.Connections.Count();
                var one = manager.CreateServiceEndPoint("one", new TextMsgFactory(), null, info);
                var two = manager.CreateServiceEndPoint("two", new TextMsgFactory(), null, new ConnectionInfo(info));
                Assert.Same(one.Channel.Connection, two.Channel.Connection);
                Assert.Equal(before + 1, manager.Connections.Count());
                Assert.Equal("echo:x", ((TextMsg)two.InvokeRequest(new TextMsg { Text = "x" }, 5000)).Text);

                manager.DestroyEndPoint(one);
                Assert.Equal(before + 1, manager.Connections.Count());
                manager.DestroyEndPoint(two);
                Assert.Equal(before, manager.Connections.Count());
                Assert.False(two.Channel.Connection.IsConnected);
            }
        }

        [Fact]
        public void StatusEventsFireWhenThePeerGoesAway()
        {
            string pipe = "talrotro-test-" + Guid.NewGuid().ToString("N");
            var server = new ConnectionServer(Info(ConnectionType.NamedPipe, ConnectionMode.Server, pipe, 0));
            server.set_EventListener("svc", new EchoService(), new TextMsgFactory());
            server.Start();
            var clientEvents = new EchoService();
            var status = new StatusListener();
            IServiceEndPoint client = null;
            using (var conn = Connect(Info(ConnectionType.NamedPipe, ConnectionMode.Client, pipe, 0), c =>
            {
                client = c.CreateChannel("svc").CreateServiceEndPoint(new TextMsgFactory());
                client.EventListener = clientEvents;
                c.StatusEventListener = status;
            }))
            {
                Assert.Equal(EndPointStatus.Connected, clientEvents.Statuses.Take());
                var pending = client.BeginInvokeRequest(new TextMsg { Text = "hold" }, null, null);
                server.Dispose();
                Assert.True(status.Failed.Wait(5000));
                Assert.True(clientEvents.Statuses.TryTake(out var disconnected, 5000));
                Assert.Equal(EndPointStatus.Disconnected, disconnected);
                Assert.Throws<ApplicationException>(() => client.EndInvokeRequest(pending, 5000));
            }
        }

        class AcceptedConnections : IConnectionServerEventListener
        {
            public bool Fatal;
            public readonly ManualResetEventSlim Accepted = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Removed = new ManualResetEventSlim();
            public void OnConnectionAccepted(ConnectionServer server, IConnection connection) { ((Connection)connection).TreatBadMsgAsFatal = Fatal; Accepted.Set(); }
            public void OnConnectionRemoved(ConnectionServer server, IConnection connection) { Removed.Set(); }
            public void OnError(ConnectionServer server, Exception error) { }
        }

        static byte[] Frame(byte[] body, uint tail)
        {
            var frame = new List<byte>(BitConverter.GetBytes(body.Length));
            frame.AddRange(body);
            frame.AddRange(BitConverter.GetBytes(tail));
            return frame.ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BadFrameIsDroppedOrClosesTheStream(bool fatal)
        {
            int port = FreePort();
            var echo = new RawEcho();
            var events = new AcceptedConnections { Fatal = fatal };
            using (var server = new ConnectionServer(Info(ConnectionType.TcpSocket, ConnectionMode.Server, null, port)))
            {
                server.ServerEventListener = events;
                server.set_EventListener("", echo);
                server.Start();
                using (var raw = new TcpClient("127.0.0.1", port))
                {
                    // Frames that arrive in one read are dropped together, so each is sent once
                    // the connection reads.
                    Assert.True(events.Accepted.Wait(5000));
                    Thread.Sleep(300);
                    var stream = raw.GetStream();
                    byte[] bad = Frame(new byte[] { 1, 2, 3 }, 0x12345678);
                    stream.Write(bad, 0, bad.Length);
                    Thread.Sleep(300);
                    byte[] good = Frame(new byte[] { 4, 5 }, 0x55555555);
                    stream.Write(good, 0, good.Length);
                    if (fatal)
                    {
                        Assert.True(events.Removed.Wait(5000));
                        Assert.False(echo.Frames.TryTake(out _, 300));
                    }
                    else
                    {
                        Assert.True(echo.Frames.TryTake(out byte[] body, 5000));
                        Assert.Equal(new byte[] { 4, 5 }, body);
                        Assert.False(events.Removed.IsSet);
                    }
                }
            }
        }
    }
}
