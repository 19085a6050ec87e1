using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class ApplicationTests
    {
        static string DomainOf(string startedLine)
        {
            return Regex.Match(startedLine, @"app domain (\d+)").Groups[1].Value;
        }

        [Fact]
        public void ApplicationWithCadArgumentsOpensItsWindow()
        {
            using (var host = new HostSession())
            {
                string response = host.Send("CreateSmartClientApplication progId=SAMPLE.APP launchMode=OutOfPanel arguments=hello uiThreadId=1");
                Assert.Contains("resultCode = 0", response);
                Assert.Contains(host.Terminal.LastApplicationId, response);
                Assert.Contains("Arguments: hello", host.WaitForLog("SampleApp started in app domain")[0]);
                // The launch statistics carry the handle of the application's window.
                string launch = host.WaitForLog("STATS|LAUNCH|SAMPLE.APP|")[0];
                Assert.NotEqual("0", launch.Split('|')[3]);
            }
        }

        [Fact]
        public void WindowlessApplicationReportsItsLaunchStatus()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP luw=7 publicBlob=context"));
                string status = host.WaitForEvent("NotifyLegacyCustomStudyLaunchStatus");
                Assert.Contains("publicBlob = 'context'", status);
                Assert.Contains("errorCode = 0", status);
                Assert.NotEmpty(host.WaitForLog("SampleApp started without a window"));
            }
        }

        [Fact]
        public void OutOfPanelApplicationFromXmlCompletes()
        {
            using (var host = new HostSession())
            {
                const string id = "{11111111-2222-3333-4444-555555555555}";
                Assert.Contains("resultCode = 0", host.Send("CreateSmartClientApplicationOutOfPanel applicationId=" + id + " uiThreadId=5 xml=" +
                    "<DataMessage><CreateOutOfPanel><TargetingInfo><ProgId>SAMPLE.APP</ProgId><Versions>1.0.0.0</Versions>" +
                    "<Tails>from xml</Tails></TargetingInfo><Language>0</Language><Dictionary><items><Key>k</Key><Value>v</Value></items></Dictionary>" +
                    "</CreateOutOfPanel></DataMessage>"));
                Assert.Contains("errorCode = 0", host.WaitForEvent("NotifyCreateOutOfPanelCompletion"));
                Assert.Contains("Arguments: from xml", host.WaitForLog("SampleApp started in app domain")[0]);
                Assert.NotEmpty(host.Log("as " + id));
            }
        }

        [Fact]
        public void DestroyedApplicationClosesAndItsDomainIsUnloaded()
        {
            using (var host = new HostSession())
            {
                host.Send("CreateSmartClientApplication progId=SAMPLE.APP launchMode=OutOfPanel uiThreadId=1");
                string id = host.Terminal.LastApplicationId;
                host.WaitForLog("SampleApp started");
                Assert.Equal("sent", host.Send("DestroyApplication " + id));
                Assert.Contains(id, host.WaitForEvent("host ApplicationDestroyed"));
                Assert.NotEmpty(host.WaitForLog("Domain unloaded"));
                Assert.NotEmpty(host.Log("STATS|APPCLOSE|SAMPLE.APP|" + id));
            }
        }

        [Fact]
        public void ApplicationsShareADomainOnlyWhenTheirPolicyLetsThem()
        {
            using (var host = new HostSession())
            {
                host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP isSharedDomain=1 luw=5");
                host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP isSharedDomain=1 luw=5");
                host.Send("CreateSmartClientWindowlessApplication progId=SAMPLE.APP isSharedDomain=0 luw=5");
                string[] started = null;
                for (int i = 0; i < 100 && (started == null || started.Length < 3); i++)
                {
                    started = host.WaitForLog("SampleApp started without a window");
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(3, started.Length);
                Assert.Equal(DomainOf(started[0]), DomainOf(started[1]));
                Assert.NotEqual(DomainOf(started[0]), DomainOf(started[2]));
            }
        }

        [Fact]
        public void UnknownProgIdFailsAndTheHostGoesOn()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 1", host.Send("CreateSmartClientApplication progId=NO.SUCH.APP"));
                Assert.Contains("resultCode = 0", host.Send("CreateSmartClientApplication progId=SAMPLE.APP launchMode=OutOfPanel"));
            }
        }
    }
}
