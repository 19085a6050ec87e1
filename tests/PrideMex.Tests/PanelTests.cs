using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace PrideMex.Tests
{
    /// <summary>
    /// The tests that open windows run one at a time, so that the keys and clicks of one reach
    /// its own windows.
    /// </summary>
    [CollectionDefinition("Desktop")]
    public class DesktopCollection { }

    [Collection("Desktop")]
    public class PanelTests
    {
        static string InPanel(string tails)
        {
            return "CreateSmartClientApplicationInPanel uiThreadId=1 hwndParent=$panel xml=<DataMessage><CreateInPanel><TargetingInfo>" +
                   "<ProgId>SAMPLE.APP</ProgId><Tails>" + tails + "</Tails></TargetingInfo><Luw>3</Luw></CreateInPanel></DataMessage>";
        }

        /// <summary>Runs xdotool, which plays the user's keys and clicks on the X display.</summary>
        internal static string Xdotool(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>The ids of the windows the name matches, once there is one, or none after 5 seconds.</summary>
        internal static string WaitForWindow(string name)
        {
            string windows = "";
            for (int i = 0; i < 50 && windows.Length == 0; i++, System.Threading.Thread.Sleep(100))
            {
                windows = Xdotool("search --name \"" + name + "\"").Trim();
            }
            return windows;
        }

        [Fact]
        public void ApplicationInPanelReportsItsStatusAndSize()
        {
            using (var host = new HostSession())
            {
                string response = host.Send(InPanel("hello"));
                Assert.Contains("resultCode = 0", response);
                Assert.Matches(@"applicationId = '\{[0-9a-f-]{36}\}'", response);
                Assert.Contains("appStatus = 1 propertyPageStatus = 0 height = 320 width = 480", host.WaitForEvent("app SCAppStartupInfo"));
                Assert.Contains("Arguments: hello", host.WaitForLog("SampleApp started")[0]);
            }
        }

        [Fact]
        public void PropertyPageOpensWhereTheApplicationHasOne()
        {
            using (var host = new HostSession())
            {
                host.Send(InPanel("properties"));
                Assert.Contains("propertyPageStatus = 1", host.WaitForEvent("app SCAppStartupInfo"));
                Assert.Contains("status = 1 height = 120 width = 240", host.Send("CreateSmartClientProperty applicationId=$app hWndParent=$properties"));

                host.Send(InPanel("plain"));
                host.WaitForEvent("app SCAppStartupInfo");
                string response = host.Send("CreateSmartClientProperty applicationId=$app hWndParent=$properties");
                Assert.Contains("resultCode = 0", response);
                Assert.Contains("status = 0", response);
            }
        }

        [Fact]
        public void KeysAndClicksReachThePanelAndTabLeavesAfterTheLastField()
        {
            using (var host = new HostSession())
            {
                host.Send(InPanel("keys"));
                host.WaitForEvent("app SCAppStartupInfo");
                Xdotool("mousemove --window " + host.Terminal.Panel("panel") + " 50 50 click 1");
                host.WaitForEvent("panel LBUTTONDOWN_NOTIFY");
                // The first tab moves from the details to the notes field, the second leaves the application.
                Xdotool("key Tab");
                Xdotool("key Tab");
                var events = new List<string>();
                for (string e = ""; !e.Contains("TABOUT_NOTIFY"); events.Add(e))
                {
                    e = host.WaitForEvent("panel ");
                }
                Assert.Equal(2, events.Count(e => e.StartsWith("panel KEYDOWN_NOTIFY 9 ")));
            }
        }

        [Fact]
        public void ApplicationThatFailsToStartShowsTheError()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send(InPanel("throw")));
                Assert.Contains("appStatus = 0", host.WaitForEvent("app SCAppStartupInfo"));

                host.Send("CreateSmartClientApplication progId=SAMPLE.APP launchMode=OutOfPanel arguments=throw uiThreadId=1");
                Assert.Contains("SampleApp was asked to fail at start", host.WaitForEvent("failed to start"));
                Assert.NotEmpty(WaitForWindow("Sample application - Smart Client"));
            }
        }

        [Fact]
        public void InPanelRequestRefusesOtherXml()
        {
            using (var host = new HostSession())
            {
                string response = host.Send("CreateSmartClientApplicationInPanel uiThreadId=1 hwndParent=$panel xml=" +
                    "<DataMessage><CreateOutOfPanel><TargetingInfo><ProgId>SAMPLE.APP</ProgId></TargetingInfo></CreateOutOfPanel></DataMessage>");
                Assert.Contains("resultCode = 1 error = 'The XML holds no CreateInPanel'", response);
            }
        }
    }
}
