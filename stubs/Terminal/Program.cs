// Stand-in for the terminal, which is another program and not part of this product (see
// TerminalStandIn). It starts the host, then sends it one hosting-service request per line of its
// standard input (or, after "app ", a request on the talkback pipe of the last application it
// named), printing each response and everything the host sends it. At the end of its input it goes
// away, and the host with it.
//
//   mono Terminal.exe [/httpport:n /hfnport:n /secureport:n /wsport:n /download:dir /loglevel:n /loggedin:bool /images:dir
//                      /eventbus:pipe /session:id /citrix:bool /features:name=value,...]
//                     [host options, such as /repository:folder /log:file /devapps:folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Terminal
{
    static class Program
    {
        static int Main(string[] args)
        {
            var hostArgs = new List<string>();
            Dictionary<string, string> settings = TerminalStandIn.Settings(args, hostArgs);

            using (var terminal = new TerminalStandIn(settings))
            {
                new Thread(() =>
                {
                    foreach (string line in terminal.Events.GetConsumingEnumerable())
                    {
                        Console.WriteLine(line);
                    }
                }) { IsBackground = true }.Start();

                terminal.StartHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrideMex.exe"), hostArgs);
                Console.WriteLine("host started");
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    try
                    {
                        Console.WriteLine("response " + (line.StartsWith("app ") ? terminal.SendToApplication(line.Substring(4)) : terminal.Send(line)));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("error " + e.Message);
                    }
                }
                int exitCode = terminal.Close(30000);
                Console.WriteLine("host exited with {0}", exitCode);
                return exitCode;
            }
        }
    }
}
