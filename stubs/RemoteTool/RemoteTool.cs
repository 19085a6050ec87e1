// An example remote tool, which is no part of the host. The host serves "RemoteServices.rem" on the
// IPC channel "PrideMex.<session>", and loads assemblies named PrideMex.RemoteServices from its
// repository when a remote caller names their types; this assembly is such a plug-in (HostServices,
// created in the host) as well as the tool that calls it.
//
//   mono PrideMex.RemoteServices.exe <operation of HostAccess> [argument...]
//
// prints what the operation returns. A Guid, Version, number or flag is written as text; a table
// of arguments as name=value;name=value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Threading;

namespace RemoteTool
{
    /// <summary>Created in the host: calls the host's HostAccess operations for the tool.</summary>
    public sealed class HostServices : MarshalByRefObject
    {
        private const BindingFlags Operations = BindingFlags.Static | BindingFlags.Public;

        public string Invoke(string operation, string[] arguments)
        {
            Type hostAccess = Type.GetType("PrideMex.Hosting.Remoting.HostAccess, PrideMex", true);
            PropertyInfo property = hostAccess.GetProperty(operation, Operations);
            if (property != null)
            {
                return Text(property.GetValue(null, null));
            }
            MethodInfo method = hostAccess.GetMethod(operation, Operations);
            if (method == null)
            {
                throw new ArgumentException("HostAccess has no operation " + operation);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < arguments.Length ? Convert(arguments[i], p.ParameterType) : null).ToArray();
            return Text(method.Invoke(null, values));
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(object[,]))
            {
                string[][] rows = text.Split(';').Select(r => r.Split(new[] { '=' }, 2)).ToArray();
                var table = new object[rows.Length, 2];
                for (int i = 0; i < rows.Length; i++)
                {
                    table[i, 0] = rows[i][0];
                    table[i, 1] = rows[i][1];
                }
                return table;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        private static string Text(object value)
        {
            var table = value as object[,];
            if (table == null)
            {
                return value == null ? "null" : value.ToString();
            }
            var text = new StringBuilder();
            for (int row = 0; row < table.GetLength(0); row++)
            {
                text.AppendLine(string.Join(", ", Enumerable.Range(0, table.GetLength(1)).Select(column => table[row, column])));
            }
            return text.ToString().TrimEnd();
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            ChannelServices.RegisterChannel(new IpcClientChannel(), false);
            var provider = (IServiceProvider)Activator.GetObject(typeof(IServiceProvider), "ipc://PrideMex.0/RemoteServices.rem");
            // The host's ready event can't be opened from another process on Mono, so the tool
            // waits for the channel instead.
            HostServices services = null;
            for (int attempt = 0; services == null; attempt++)
            {
                try
                {
                    services = (HostServices)provider.GetService(typeof(HostServices));
                }
                catch (RemotingException)
                {
                    if (attempt == 100)
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
            try
            {
                Console.WriteLine(services.Invoke(args[0], args.Skip(1).ToArray()));
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("error " + (e.InnerException ?? e).Message);
                return 1;
            }
        }
    }
}
