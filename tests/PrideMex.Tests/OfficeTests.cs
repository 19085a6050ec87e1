using System;
using System.Collections.Generic;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class OfficeTests
    {
        static string Pipe()
        {
            return "addin-test-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void UiLessApplicationIsCreatedOrItsFailureReported()
        {
            using (var host = HostSession.Office(new Dictionary<string, string>()))
            {
                string pipe = Pipe();
                host.AddIn.Send("CreateApplication ProgId=SAMPLE.APP PipeName=" + pipe + " AppData=hello");
                Assert.Contains("application data = hello", host.WaitForLog("SampleApp registered for Office as SAMPLE.APP")[0]);
                Assert.NotEmpty(host.WaitForLog("Office application " + pipe + " started"));

                string failing = Pipe();
                host.AddIn.Send("CreateBlurApplication ProgId=SAMPLE.APP PipeName=" + failing + " AppData=throw");
                Assert.Contains(failing, host.WaitForEvent("addin AppCreationFailed"));
            }
        }

        [Fact]
        public void UnknownProgIdFailsWithAppCreationFailed()
        {
            using (var host = HostSession.Office(new Dictionary<string, string>()))
            {
                string pipe = Pipe();
                host.AddIn.Send("CreateApplication ProgId=NO.SUCH.APP PipeName=" + pipe);
                string failed = host.WaitForEvent("addin AppCreationFailed");
                Assert.Contains("PipeName = '" + pipe + "'", failed);
                Assert.Contains("No installed version of NO.SUCH.APP", failed);
            }
        }

        [Fact]
        public void MessagesReachTheNamedApplicationUntilItIsDestroyed()
        {
            using (var host = HostSession.Office(new Dictionary<string, string>()))
            {
                string pipe = Pipe();
                host.AddIn.Send("CreateApplication ProgId=SAMPLE.APP PipeName=" + pipe);
                host.WaitForLog("Office application " + pipe + " started");
                host.AddIn.Send("SendMessage to=" + pipe + " schema=text encoding=0 data=hello");
                Assert.NotEmpty(host.WaitForLog("SampleApp got text from the add-in: hello"));
                host.AddIn.Send("DestroyApplication PipeName=" + pipe);
                Assert.NotEmpty(host.WaitForLog("Domain unloaded synchronously: Dedicated: 0b8e5c3d"));
            }
        }

        [Fact]
        public void InitInfoGivesApplicationsTheAddInsUris()
        {
            using (var host = HostSession.Office(new Dictionary<string, string>()))
            {
                host.AddIn.Send("InitInfo proxiUri=http://proxy.example:1 localUri=http://local.example:2");
                host.AddIn.Send("CreateApplication ProgId=SAMPLE.APP PipeName=" + Pipe());
                string registered = host.WaitForLog("SampleApp registered for Office")[0];
                Assert.Contains("Proxy = http://proxy.example:1/", registered);
                Assert.Contains("WebServiceRoot = http://local.example:2/", registered);
            }
        }

        [Fact]
        public void PolicyManagerStopsTheAppPortalApplicationsOfALoggedOutUser()
        {
            using (var host = HostSession.Office(new Dictionary<string, string> { { "loggedin", "false" } }))
            {
                string portal = Pipe(), plain = Pipe();
                host.AddIn.Send("CreateAppPortalApplication ProgId=SAMPLE.APP PipeName=" + portal);
                host.AddIn.Send("CreateApplication ProgId=SAMPLE.APP PipeName=" + plain);
                Assert.Contains("Stopped by policy", host.WaitForEvent("addin AllAppsShutdown"));
                Assert.NotEmpty(host.Log("AppPortalController: the user is logged out"));
                Assert.Single(host.Log("Destroyed application"));
            }
        }
    }
}
