using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class HostCommandTests
    {
        [Fact]
        public void RepositoryCommandsFromTheTerminal()
        {
            string devApps = Path.Combine(Path.GetTempPath(), "pridemex-dev-" + Guid.NewGuid().ToString("N"));
            HostSession.InstallSample(devApps, "2.0.0.0");
            using (var host = new HostSession("/devapps:" + devApps))
            {
                Assert.Contains("version = '1.0.0.0'", host.Send("CurrentApplicationVersion progId=SAMPLE.APP"));
                Assert.Contains("resultCode = 0", host.Send("LoadDevApps"));
                Assert.Contains("version = '2.0.0.0'", host.Send("CurrentApplicationVersion progId=SAMPLE.APP"));

                HostSession.InstallSample(host.Repository, "3.0.0.0");
                Assert.Contains("3.0.0.0", host.Send("RefreshApplicationMetadata progId=SAMPLE.APP"));

                Assert.Contains("resultCode = 0", host.Send("GatewayCommand command=RefreshMetadata synchronous=true"));
                Assert.Contains("resultCode = 1 error = 'Unknown gateway command Bogus'", host.Send("GatewayCommand command=Bogus synchronous=true"));
            }
            Directory.Delete(devApps, true);
        }

        [Fact]
        public void RemoteToolReachesTheHost()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("SAMPLE.APP", HostSession.RemoteTool("GetApplications"));
                HostSession.InstallSample(host.Repository, "2.0.0.0");
                host.Send("RefreshApplicationMetadata progId=SAMPLE.APP");
                Assert.Equal("null", HostSession.RemoteTool("SetDefaultVersion2", "SAMPLE.APP", "1.0.0.0"));
                Assert.Contains("version = '1.0.0.0'", host.Send("CurrentApplicationVersion progId=SAMPLE.APP"));
                Assert.Equal("True", HostSession.RemoteTool("IsDefaultVersion2", "SAMPLE.APP", "1.0.0.0"));

                HostSession.RemoteTool("CreateApplication2", "SAMPLE.APP", "2.0.0.0", "Arguments=remote");
                Assert.Contains("AppVersion = 2.0.0.0", host.WaitForLog("Arguments: remote")[0]);

                HostSession.RemoteTool("Shutdown");
                Assert.NotEmpty(host.WaitForLog("stopped"));
            }
        }

        [Fact]
        public void EnvironmentInfoAndFeatureSetComeFromTheEventBus()
        {
            using (var broker = new BrokerProcess())
            using (var host = new HostSession(new Dictionary<string, string> { { "eventbus", broker.PipeName }, { "citrix", "true" }, { "features", "charts=on" } }))
            {
                Assert.Contains("\"isBBACitrix\":true", host.WaitForLog("Got new EnvironmentInfo")[0]);
                Assert.Contains("\"charts\":\"on\"", host.WaitForLog("Got new FeatureSet")[0]);
                // The monitor logs the environment info before the host takes it up.
                string anywhere = "";
                for (int i = 0; i < 20 && anywhere != "True"; i++, System.Threading.Thread.Sleep(250))
                {
                    anywhere = HostSession.RemoteTool("IsTalrotroAnywhere");
                }
                Assert.Equal("True", anywhere);
            }
        }
    }
}
