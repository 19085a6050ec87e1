using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class SilverlightTests
    {
        const string Create = "CreateSmartClientApplication progId=SAMPLE.SILVERLIGHT launchMode=OutOfPanel";

        /// <summary>
        /// The lines with the text that the Silverlight host process the host started wrote to
        /// the log its processes share, where each marks its lines with its pipe's name.
        /// </summary>
        static string[] HostProcessLog(HostSession host, string text)
        {
            string pipe = Regex.Match(host.WaitForLog("Silverlight host control pipe connected")[0], @"Host::([^\]]+)").Groups[1].Value;
            string log = Path.Combine(Path.GetTempPath(), "Talrotro", "Log", "blpslhost.log");
            for (DateTime end = DateTime.Now.AddSeconds(20); ; Thread.Sleep(100))
            {
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string[] lines = reader.ReadToEnd().Split('\n').Where(l => l.Contains("[" + pipe + "] ") && l.Contains(text)).ToArray();
                    if (lines.Length > 0 || DateTime.Now > end)
                    {
                        return lines;
                    }
                }
            }
        }

        [Fact]
        public void ApplicationStartsInTheHostProcessAfterThePolicyRequest()
        {
            using (var host = new HostSession())
            {
                host.Send(Create);
                Assert.Contains("appStatus = 1", host.WaitForEvent("app SCAppStartupInfo"));
                Assert.NotEmpty(host.WaitForLog("Client policy file request received"));
                Assert.NotEmpty(host.WaitForLog("Silverlight application is connected to host socket"));
                Assert.Matches(@"/PipeName:\S+ /LogFile:.* /ParentProcess:\d+$", HostProcessLog(host, "started as process")[0]);
                Assert.NotEmpty(HostProcessLog(host, "loaded SampleSilverlight.xap"));
                Assert.NotEmpty(HostProcessLog(host, "application started: InstanceId="));
            }
        }

        [Fact]
        public void ScMessagesLogLinesAndFilesGoBetweenTheTerminalAndTheApplication()
        {
            using (var host = new HostSession())
            {
                string marker = Guid.NewGuid().ToString("N");
                host.Send(Create);
                host.WaitForEvent("app SCAppStartupInfo");
                host.Terminal.SendToApplication("ProcessSCMessage header=test\\necho=" + marker + "\\nlog=" + marker + "\\nfile=SampleSilverlight.xap body=hello");
                host.WaitForEvent("body = '" + marker + "'");
                long size = new FileInfo(Path.Combine(host.Repository, "SAMPLE.SILVERLIGHT", "1.0.0.0", "SampleSilverlight.xap")).Length;
                host.WaitForEvent("body = 'file SampleSilverlight.xap: " + size + " bytes'");
                Assert.NotEmpty(HostProcessLog(host, "got SC test: hello"));
                Assert.NotEmpty(HostProcessLog(host, "log (level 3): " + marker));
            }
        }

        [Fact]
        public void SyncMessagesGoFromOneApplicationToAnother()
        {
            using (var host = new HostSession())
            {
                string channel = "sync-" + Guid.NewGuid().ToString("N");
                host.Send(Create);
                host.WaitForEvent("app SCAppStartupInfo");
                host.Terminal.SendToApplication("ProcessSCMessage header=test\\nsync=server:" + channel + " body=");
                host.Send(Create);
                host.WaitForEvent("app SCAppStartupInfo");
                host.Terminal.SendToApplication("ProcessSCMessage header=test\\nsync=client:" + channel + "\\nsyncdata=hello body=");
                host.WaitForEvent("body = 'sync " + channel + ": hello'");
            }
        }

        [Fact]
        public void ImageRequestIsAnsweredThroughTheTalkback()
        {
            using (var host = new HostSession())
            {
                Directory.CreateDirectory(host.Images);
                File.WriteAllText(Path.Combine(host.Images, "5.png"), "");
                host.Send(Create);
                host.WaitForEvent("app SCAppStartupInfo");
                host.Terminal.SendToApplication("ProcessSCMessage header=test\\nimage=5 body=");
                host.WaitForEvent("app GetImageById");
                host.WaitForEvent("body = 'image 5: " + Path.Combine(host.Images, "5.png") + "'");
            }
        }

        [Fact]
        public void DestroyEndsTheHostProcessAndReleasesThePort()
        {
            using (var host = new HostSession())
            {
                host.Send(Create);
                host.WaitForEvent("app SCAppStartupInfo");
                int port = int.Parse(Regex.Match(host.WaitForLog("connect to tcp port:")[0], @"port:(\d+)").Groups[1].Value);
                int process = int.Parse(Regex.Match(HostProcessLog(host, "started as process")[0], @"process (\d+)").Groups[1].Value);
                host.Send("DestroyApplication $app");
                host.WaitForEvent("host ApplicationDestroyed");
                // Destroy and Shutdown are sent without waiting for their answers and the process
                // then killed, so whether the process logged them first is a race; that it has
                // ended is not.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    try { return Process.GetProcessById(process).HasExited; }
                    catch (ArgumentException) { return true; }
                }, 5000));
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
            }
        }

        [Fact]
        public void HostProcessThatCannotLoadTheApplicationAnswersCreateWithAnError()
        {
            using (var host = new HostSession())
            {
                File.Delete(Path.Combine(host.Repository, "SAMPLE.SILVERLIGHT", "1.0.0.0", "SampleSilverlight.xap"));
                host.Send(Create);
                Assert.Contains("appStatus = 0", host.WaitForEvent("app SCAppStartupInfo"));
                Assert.NotEmpty(host.WaitForLog("ResponseCreateInstance returned status -2147024894"));
                host.WaitForEvent("host ApplicationDestroyed");
            }
        }
    }
}
