using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Terminal;
using Xunit;

// One test at a time: the hosts, brokers and servers of tests run side by side slowed the test
// process so much that a host's first request to the terminal stand-in timed out now and then.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrideMex.Tests
{
    /// <summary>
    /// A host started by the terminal stand-in (or, in the Office host role, by the add-in
    /// stand-in), with a copy of the sample install folder and a log of its own.
    /// </summary>
    sealed class HostSession : IDisposable
    {
        public readonly TerminalStandIn Terminal;
        public readonly OfficeAddIn.OfficeAddInStandIn AddIn;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pridemex-test-" + Guid.NewGuid().ToString("N"));
        public string Repository { get { return Path.Combine(Folder, "Applications"); } }
        public string LogFile { get { return Path.Combine(Folder, "host.log"); } }
        /// <summary>The images the terminal answers with, one file each, named by the image's id.</summary>
        public string Images { get { return Path.Combine(Folder, "Images"); } }

        public HostSession(params string[] hostArgs)
            : this(new Dictionary<string, string>(), hostArgs)
        {
        }

        /// <param name="settings">settings of the terminal stand-in, besides its log level and images</param>
        public HostSession(Dictionary<string, string> settings, params string[] hostArgs)
            : this(settings, false, hostArgs)
        {
        }

        /// <summary>The Office host, started by the add-in stand-in; the terminal's settings stay live.</summary>
        public static HostSession Office(Dictionary<string, string> settings)
        {
            return new HostSession(settings, true, new string[0]);
        }

        private HostSession(Dictionary<string, string> settings, bool office, string[] hostArgs)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(Path.Combine(baseDirectory, "Applications"), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Repository, file.Substring(Path.Combine(baseDirectory, "Applications").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            settings["loglevel"] = "4";
            settings["images"] = Images;
            hostArgs = new[] { "/repository:" + Repository, "/log:" + LogFile }.Concat(hostArgs).ToArray();
            if (office)
            {
                AddIn = new OfficeAddIn.OfficeAddInStandIn(settings);
                Terminal = AddIn.Terminal;
                AddIn.StartHost(hostArgs);
            }
            else
            {
                Terminal = new TerminalStandIn(settings);
                Terminal.StartHost(Path.Combine(baseDirectory, "PrideMex.exe"), hostArgs);
            }
        }

        /// <summary>The text of the file once it holds the text sought, or as it is when the time is up.</summary>
        public static string WaitForFile(string file, string text, int timeoutMilliseconds)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(timeoutMilliseconds); ; Thread.Sleep(100))
            {
                string content = File.Exists(file) ? File.ReadAllText(file) : "";
                if (content.Contains(text) || DateTime.Now > end)
                {
                    return content;
                }
            }
        }

        /// <summary>Installs a copy of the sample application as the given version into the folder.</summary>
        public static void InstallSample(string root, string version)
        {
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Applications", "SAMPLE.APP", "1.0.0.0");
            string target = Path.Combine(root, "SAMPLE.APP", version);
            Directory.CreateDirectory(target);
            File.Copy(Path.Combine(sample, "SampleApp.dll"), Path.Combine(target, "SampleApp.dll"));
            File.WriteAllText(Path.Combine(target, "application.xml"), File.ReadAllText(Path.Combine(sample, "application.xml"))
                .Replace("<Version>1.0.0.0</Version>", "<Version>" + version + "</Version>")
                .Replace("0b8e5c3d-1f2a-4d6e-8b7c-9a0f1e2d3c4b", "0b8e5c3d-1f2a-4d6e-8b7c-9a0f1e2d3c4" + version[0]));
        }

        /// <summary>Runs the example remote tool with the operation and its arguments; returns what it prints.</summary>
        public static string RemoteTool(params string[] operation)
        {
            string tool = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Applications", "PRIDEMEX.REMOTESERVICES", "1.0.0.0", "PrideMex.RemoteServices.exe");
            var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + tool + "\" " + string.Join(" ", operation))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }

        public string Send(string line)
        {
            return Terminal.Send(line);
        }

        /// <summary>The next line from the host that contains the text.</summary>
        public string WaitForEvent(string text, int timeoutMilliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            string line;
            while (Terminal.Events.TryTake(out line, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                if (line.Contains(text))
                {
                    return line;
                }
            }
            throw new TimeoutException("No event with " + text);
        }

        /// <summary>The log lines that contain the text, once there is one.</summary>
        public string[] WaitForLog(string text, int timeoutMilliseconds = 20000)
        {
            return WaitForFile(LogFile, text, timeoutMilliseconds).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Contains(text)).ToArray();
        }

        public string[] Log(string text)
        {
            return WaitForLog(text, 0);
        }

        public void Dispose()
        {
            if (AddIn != null)
            {
                AddIn.Close(20000);
            }
            Terminal.Close(20000);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
