using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using Msg = PrideMex.Hosting.Service.ScHostingService.Msg;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class SandboxTests
    {
        static string OutOfPanel(string tails, string versionStartupOptions)
        {
            return "CreateSmartClientApplicationOutOfPanel uiThreadId=1 xml=<DataMessage><CreateOutOfPanel><TargetingInfo><ProgId>SAMPLE.APP</ProgId>" +
                   "<Versions>1.0.0.0</Versions><Tails>" + tails + "</Tails></TargetingInfo><VersionStartupOptions>" + versionStartupOptions +
                   "</VersionStartupOptions></CreateOutOfPanel></DataMessage>";
        }

        [Fact]
        public void SandboxedApplicationRunsInATargetProcessAndClosesWithItsWindow()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send(OutOfPanel("sandboxed", "1.0.0.0;SBOX=RED")));
                Assert.Contains("errorCode = 0", host.WaitForEvent("NotifyCreateOutOfPanelCompletion"));
                Assert.NotEmpty(host.WaitForLog("spawned for " + host.Terminal.LastApplicationId));
                Assert.Contains("Arguments: sandboxed", host.WaitForLog("[sandbox] SampleApp started")[0]);

                PanelTests.Xdotool("windowclose " + PanelTests.WaitForWindow("^Sample application$"));
                Assert.Contains(host.Terminal.LastApplicationId, host.WaitForEvent("host ApplicationDestroyed"));
            }
        }

        [Fact]
        public void SandboxedApplicationInPanelGetsItsPropertyPageImagesMessagesAndDestroy()
        {
            using (var host = new HostSession())
            {
                Directory.CreateDirectory(host.Images);
                File.WriteAllText(Path.Combine(host.Images, "5.png"), "");
                host.Send("CreateSmartClientApplicationInPanel uiThreadId=1 hwndParent=$panel xml=<DataMessage><CreateInPanel><TargetingInfo>" +
                          "<ProgId>SAMPLE.APP</ProgId><Tails>properties image=5</Tails></TargetingInfo><Properties><Property>" +
                          "<Name>VersionStartupOptions</Name><Value>1.0.0.0;SBOX=RED</Value></Property></Properties></CreateInPanel></DataMessage>");
                Assert.Contains("appStatus = 1", host.WaitForEvent("app SCAppStartupInfo"));
                Assert.Contains("status = 1 height = 120 width = 240", host.Send("CreateSmartClientProperty applicationId=$app hWndParent=$properties"));

                // The target asks the terminal for image 5; the terminal's answer comes through the host.
                Assert.NotEmpty(host.WaitForLog("[sandbox] SampleApp got image 5: " + Path.Combine(host.Images, "5.png")));
                host.Terminal.SendToApplication("ProcessSCMessage header=sample body=boxed");
                Assert.NotEmpty(host.WaitForLog("[sandbox] SampleApp got sample (): boxed"));

                string id = host.Terminal.LastApplicationId;
                host.Send("DestroyApplication " + id);
                Assert.Contains(id, host.WaitForEvent("host ApplicationDestroyed"));
                Assert.NotEmpty(host.WaitForLog("[sandbox] Destroyed application " + id));
            }
        }

        [Fact]
        public void TargetReachesTheRepositoryThroughTheRepositoryService()
        {
            using (var host = new HostSession())
            {
                host.Send(OutOfPanel("sandboxed", "1.0.0.0;SBOX=RED"));
                host.WaitForLog("[sandbox] SampleApp started");
                string usage = Path.Combine(host.Repository, "SAMPLE.APP", "usage.log");
                string used = HostSession.WaitForFile(usage, "access", 5000);
                Assert.Contains("hit 1.0.0.0 launch=0ms method=sandbox", used);
                Assert.Contains("access 1.0.0.0", used);
            }
        }

        [Fact]
        public void PolicyFileWhoseHashDoesNotMatchOrIsNotRecordedIsRefused()
        {
            using (var host = new HostSession())
            {
                string version = Path.Combine(host.Repository, "SAMPLE.APP", "1.0.0.0");
                File.AppendAllText(Path.Combine(version, "manifest.pol"), "<!-- changed -->");
                host.Send(OutOfPanel("sandboxed", "1.0.0.0;SBOX=RED"));
                string completion = host.WaitForEvent("NotifyCreateOutOfPanelCompletion");
                Assert.Contains("errorCode = 1 errorMessage = 'Sandbox policy file appears to be modified.'", completion);

                string metadata = Path.Combine(version, "application.xml");
                File.WriteAllText(metadata, Regex.Replace(File.ReadAllText(metadata), " hash=\"[^\"]*\"", ""));
                host.Send("RefreshApplicationMetadata progId=SAMPLE.APP");
                host.Send(OutOfPanel("sandboxed", "1.0.0.0;SBOX=RED"));
                Assert.Contains("errorCode = 1", host.WaitForEvent("NotifyCreateOutOfPanelCompletion"));
            }
        }

        [Fact]
        public void OopModeRedirectsTheLaunchToAHostOfItsOwn()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send(OutOfPanel("redirected", "1.0.0.0;MODE=OOP")));
                string id = host.Terminal.LastApplicationId;
                Assert.NotEmpty(host.WaitForLog("Redirected SAMPLE.APP 1.0.0.0 as " + id + " to a host started with MODE:OOP"));
                string redirectedLog = Path.ChangeExtension(host.LogFile, ".redirected.log");
                Assert.Contains("Arguments: redirected", HostSession.WaitForFile(redirectedLog, "Arguments: redirected", 10000));

                host.Send("DestroyApplication " + id);
                Assert.Contains(id, host.WaitForEvent("host ApplicationDestroyed"));
            }
        }

        [Fact]
        public void OopModeRedirectsALaunchWithArgumentsWithItsScProperties()
        {
            using (var host = new HostSession())
            {
                string id = System.Guid.NewGuid().ToString("B");
                var request = new Msg.Request
                {
                    CreateSmartClientApplication = new Msg.CreateSmartClientApplicationRequest
                    {
                        applicationId = id, progId = "SAMPLE.APP", arguments = "cad", launchMode = "OutOfPanel", uiThreadId = 1,
                        additionalMessages = new List<Msg.Message>
                        {
                            new Msg.Message
                            {
                                header = Encoding.ASCII.GetBytes("sc_properties xml"),
                                body = Encoding.ASCII.GetBytes("<input name='allowed versions' value='1.0.0.0'/><input name='VersionStartupOptions' value='1.0.0.0;MODE=OOP'/>" +
                                    "<input name='Mnemonic' value='ABC'></input>")
                            }
                        }
                    }
                };
                Assert.Equal(0, host.Terminal.Send(request).CreateSmartClientApplication.result.resultCode);
                string redirectedLog = Path.ChangeExtension(host.LogFile, ".redirected.log");
                Assert.Contains("StartupOptions = MODE:OOP", HostSession.WaitForFile(redirectedLog, "Arguments: cad", 10000));
            }
        }
    }
}
