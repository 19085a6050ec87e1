using System;
using System.IO;
using Xunit;

namespace PrideMex.Tests
{
    [Collection("Desktop")]
    public class HostTests
    {
        [Fact]
        public void HostServesTheTerminalAndStopsWhenItGoes()
        {
            var host = new HostSession();
            try
            {
                host.WaitForEvent("wintrvsvc GetLogLevel");
                Assert.Contains("resultCode = 0", host.Send("GetSmartClientVersion"));
                Assert.NotEmpty(host.WaitForLog("Terminal connected to the hosting service"));
            }
            finally
            {
                Assert.Equal(0, host.Terminal.Close(20000));
            }
            Assert.NotEmpty(host.Log("Terminal disconnected from the hosting service"));
            Assert.NotEmpty(host.Log("stopped"));
        }

        [Fact]
        public void InitializeReachesTheInputPropertiesOfApplications()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send("Initialize term_sn=1234 term_firmId=77 user_uuid=4242"));
                Assert.Contains("resultCode = 0", host.Send("CreateSmartClientApplication progId=SAMPLE.APP launchMode=OutOfPanel uiThreadId=1"));
                string started = host.WaitForLog("SampleApp started")[0];
                Assert.Contains("Terminal.SerialNumber = 1234", started);
                Assert.Contains("Terminal.FirmId = 77", started);
                Assert.Contains("User.Uuid = 4242", started);
            }
        }

        [Fact]
        public void VersionsAnswer()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("version = '1.0.0.0'", host.Send("GetSmartClientVersion"));
                Assert.Contains("version = 'Native'", host.Send("GetSilverlightVersion"));
            }
        }

        [Fact]
        public void SetLogLevelChangesWhatTheLogWrites()
        {
            using (var host = new HostSession())
            {
                Assert.Contains("resultCode = 0", host.Send("SetLogLevel Error"));
                host.Send("Initialize term_sn=1");
                Assert.Empty(host.Log("Initialized for terminal 1,"));
                Assert.Contains("resultCode = 0", host.Send("SetLogLevel Info"));
                host.Send("Initialize term_sn=2");
                Assert.NotEmpty(host.Log("Initialized for terminal 2,"));
                Assert.Contains("resultCode = 1", host.Send("SetLogLevel Loud"));
            }
        }

        [Fact]
        public void GenerateDebugDumpWritesTheFile()
        {
            using (var host = new HostSession())
            {
                string dump = Path.Combine(host.Folder, "host.dmp");
                Assert.Contains("resultCode = 0", host.Send("GenerateDebugDump dumpType=normal dumpFile=" + dump));
                Assert.StartsWith("MDMP", File.ReadAllText(dump));
            }
        }

        [Fact]
        public void RequestForAnUnknownApplicationIsRefused()
        {
            using (var host = new HostSession())
            {
                string response = host.Send("CurrentApplicationVersion progId=NO.SUCH.APP");
                Assert.Contains("resultCode = 1", response);
                Assert.Contains("NO.SUCH.APP", response);
                Assert.Contains("resultCode = 0", host.Send("GetSmartClientVersion"));
            }
        }
    }
}
