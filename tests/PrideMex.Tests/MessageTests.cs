using System.IO;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class MessageTests
    {
        static string InPanel(string tails)
        {
            return "CreateSmartClientApplicationInPanel uiThreadId=1 hwndParent=$panel xml=<DataMessage><CreateInPanel><TargetingInfo>" +
                   "<ProgId>SAMPLE.APP</ProgId><Tails>" + tails + "</Tails></TargetingInfo></CreateInPanel></DataMessage>";
        }

        [Fact]
        public void ScMessagesReachOnlyTheSubscribedSubject()
        {
            using (var host = new HostSession())
            {
                host.Send(InPanel("messages"));
                host.WaitForEvent("app SCAppStartupInfo");
                host.Terminal.SendToApplication("ProcessSCMessage header=other body=nobody");
                host.Terminal.SendToApplication("ProcessSCMessage header=sample\\nkind=note body=hello");
                Assert.NotEmpty(host.WaitForLog("SampleApp got sample (kind=note): hello"));
                Assert.Empty(host.Log("SampleApp got other"));
            }
        }

        [Fact]
        public void WindowlessStatusReachesTheTerminalOnTheApplicationsPipe()
        {
            using (var host = new HostSession())
            {
                host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP luw=7 publicBlob=context");
                Assert.Contains("appStatus = 1 version = '1.0.0.0'", host.WaitForEvent("app SCWindowlessAppStartupInfo"));
                host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP luw=8 publicBlob=throw");
                host.WaitForEvent("app SCWindowlessAppExceptionMessage");
                Assert.NotEmpty(host.WaitForLog("SampleApp was asked to fail at start"));
            }
        }

        [Fact]
        public void HostRequestsReachTheTerminalAndHostMessagesTheApplication()
        {
            using (var host = new HostSession())
            {
                host.Send(InPanel("request=hello"));
                Assert.Contains("'hello'", host.WaitForEvent("app SendHostRequest"));
                host.Terminal.SendToApplication("OnHostMessage welcome");
                Assert.NotEmpty(host.WaitForLog("SampleApp got host message welcome"));
            }
        }

        [Fact]
        public void ImagesComeBackByTheHostAndByTheTalkback()
        {
            using (var host = new HostSession())
            {
                Directory.CreateDirectory(host.Images);
                File.WriteAllText(Path.Combine(host.Images, "5.png"), "");
                File.WriteAllText(Path.Combine(host.Images, "7.png"), "");
                host.Send(InPanel("image=5 talkbackimage=5 replaceimage=6,7"));
                Assert.NotEmpty(host.WaitForLog("SampleApp got image 5: " + Path.Combine(host.Images, "5.png")));
                Assert.NotEmpty(host.WaitForLog("SampleApp got image 5 through the talkback: " + Path.Combine(host.Images, "5.png")));
                // The reply to the cancelled request for 6 does not stand in for the one for 7, under the same cookie.
                Assert.NotEmpty(host.WaitForLog("SampleApp got image 7: " + Path.Combine(host.Images, "7.png")));
            }
        }

        [Fact]
        public void BulkImageRequestGetsAnErrorForAMissingImage()
        {
            using (var host = new HostSession())
            {
                Directory.CreateDirectory(host.Images);
                File.WriteAllText(Path.Combine(host.Images, "5.png"), "");
                host.Send(InPanel("image=5,7"));
                Assert.NotEmpty(host.WaitForLog("SampleApp got image 7: error No image 7"));
                Assert.NotEmpty(host.WaitForLog("SampleApp got image 5: " + Path.Combine(host.Images, "5.png")));
            }
        }
    }
}
