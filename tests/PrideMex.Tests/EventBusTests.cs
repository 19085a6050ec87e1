using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Talrotro.Messaging.EventBus;
using Xunit;

namespace PrideMex.Tests
{
    /// <summary>Runs the broker stand-in on a pipe of its own.</summary>
    sealed class BrokerProcess : IDisposable
    {
        public readonly string PipeName = "eventbus-test-" + Guid.NewGuid().ToString("N");
        public readonly Process Process;

        public BrokerProcess()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventBusBroker.exe");
            Process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + PipeName)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            Assert.StartsWith("broker listening", Process.StandardOutput.ReadLine());
        }

        public IEventEndPoint Connect(string clientClass)
        {
            var client = new EventBusClient();
            client.Connect(PipeName, "session-1", clientClass, false);
            return client;
        }

        public void Dispose()
        {
            try
            {
                Process.Kill();
            }
            catch (Exception) // it has gone already
            {
            }
            Process.Dispose();
        }
    }

    public class EventBusTests
    {
        static EventHandler<TopicEventArgs> Into(BlockingCollection<string> received)
        {
            return (sender, args) => received.Add(args.TopicEvent.Content);
        }

        [Fact]
        public void SubscriberReceivesWhatAnotherClientPublishesUntilItUnsubscribes()
        {
            using (var broker = new BrokerProcess())
            using (var publisher = broker.Connect("pub"))
            using (var subscriber = broker.Connect("sub"))
            {
                Assert.NotEqual(publisher.Id, subscriber.Id);
                var received = new BlockingCollection<string>();
                subscriber.Subscribe("news", Into(received));

                publisher.Publish(new TopicEvent { Topic = "news", Content = "first" });
                Assert.True(received.TryTake(out string first, 5000));
                Assert.Equal("first", first);

                publisher.PublishTo(new TopicEvent { Topic = "news", Content = "for you" }, subscriber.Id);
                publisher.PublishTo(new TopicEvent { Topic = "news", Content = "for nobody" }, publisher.Id);
                Assert.True(received.TryTake(out string targeted, 5000));
                Assert.Equal("for you", targeted);

                subscriber.Unsubscribe("news");
                publisher.Publish(new TopicEvent { Topic = "news", Content = "after" });
                Assert.False(received.TryTake(out _, 500));
            }
        }

        [Fact]
        public void QueriesAnswerFromTheBrokersState()
        {
            using (var broker = new BrokerProcess())
            using (var owner = broker.Connect("owner"))
            using (var other = broker.Connect("other"))
            {
                Assert.Null(other.QueryTopicInfo("room"));
                owner.SubscribeEx("room", new OpenTopicParams { IsOwner = true, IsCloseEnd = true, NumOfParticipants = 2 }, (s, e) => { });
                TopicInfo info = other.QueryTopicInfo("room");
                Assert.Equal(owner.Id, info.Owner);
                Assert.Equal(2, info.NumOfParticipants);
                Assert.False(info.IsReady);
                Assert.Throws<ApplicationException>(() => other.Publish(new TopicEvent { Topic = "room", Content = "early" }));

                other.Subscribe("room", (s, e) => { });
                Assert.True(other.QueryTopicInfo("room").IsReady);
                Assert.Throws<ApplicationException>(() =>
                    other.SubscribeEx("room", new OpenTopicParams { OpenMode = OpenTopicMode.CreateNew }, (s, e) => { }));

                AdminEvent brokerInfo = other.QueryBrokerInfo();
                Assert.Equal(AdminEventType.BROKER_INFO, brokerInfo.EventType);
                Assert.Equal("2", brokerInfo.Properties["NumOfClients"]);

                owner.CloseTopic("room");
                Assert.Null(other.QueryTopicInfo("room"));

                using (var leaving = broker.Connect("leaving"))
                {
                    leaving.Subscribe("hall", (s, e) => { });
                    leaving.Subscribe("yard", (s, e) => { });
                }
                for (DateTime end = DateTime.Now.AddSeconds(5); other.QueryBrokerInfo().Properties["NumOfClients"] != "2" && DateTime.Now < end; Thread.Sleep(100))
                {
                }
                Assert.Equal("2", other.QueryBrokerInfo().Properties["NumOfClients"]);
            }
        }

        [Fact]
        public void StatusEventFiresWhenTheBrokerGoesAway()
        {
            using (var broker = new BrokerProcess())
            using (var client = broker.Connect("watcher"))
            {
                Assert.Equal(EventEndPointStatus.Connected, client.Status);
                var changed = new ManualResetEventSlim();
                client.OnStatusChanged += (s, e) => changed.Set();
                broker.Process.Kill();
                Assert.True(changed.Wait(5000));
                Assert.Equal(EventEndPointStatus.NotConnected, client.Status);
            }
        }
    }
}
