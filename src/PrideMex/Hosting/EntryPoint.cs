/*
 * Public entry points for the main host and the add-in host; each passes its arguments to
 * HostingController and returns its result.
 */
using System.Windows.Forms;
using PrideMex.Util;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace PrideMex.Hosting
{
    public static class EntryPoint
    {
        public static int Main(string[] args)
        {
            return HostingController.Main(args);
        }

        public static int AddInHostMain(string[] args)
        {
            return HostingController.AddinHostMain(args);
        }
    }
}
