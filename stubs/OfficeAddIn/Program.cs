// Stand-in for the Office add-in (see OfficeAddInStandIn). "OfficeAddIn.exe /host <host options>"
// runs the Office host as the add-in does. Otherwise it starts the host, then sends it one
// OfficeHost.xsd message per line of its standard input, printing everything the host sends it; at
// the end of its input it goes away, and the host with it.
//
//   mono OfficeAddIn.exe [terminal settings, see the terminal stand-in] [host options]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrideMex.Hosting;
using Terminal;

namespace OfficeAddIn
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "/host")
            {
                return EntryPoint.AddInHostMain(args.Skip(1).ToArray());
            }
            var hostArgs = new List<string>();
            Dictionary<string, string> settings = TerminalStandIn.Settings(args, hostArgs);
            using (var addIn = new OfficeAddInStandIn(settings))
            {
                new Thread(() =>
                {
                    foreach (string line in addIn.Terminal.Events.GetConsumingEnumerable())
                    {
                        Console.WriteLine(line);
                    }
                }) { IsBackground = true }.Start();
                addIn.StartHost(hostArgs);
                Console.WriteLine("Office host started");
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    try
                    {
                        addIn.Send(line);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("error " + e.Message);
                    }
                }
                int exitCode = addIn.Close(30000);
                Console.WriteLine("host exited with {0}", exitCode);
                return exitCode;
            }
        }
    }
}
