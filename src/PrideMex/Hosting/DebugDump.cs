using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace PrideMex.Hosting
{
    /// <summary>Writes a dump of the host process with dbghelp's MiniDumpWriteDump.</summary>
    internal static class DebugDump
    {
        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, IntPtr hFile, uint dumpType,
                                                     IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        private const uint MiniDumpNormal = 0x0;
        private const uint MiniDumpWithFullMemory = 0x2;

        /// <summary>dumpType "full" writes the whole memory; any other type a normal dump.</summary>
        public static void Write(string dumpType, string dumpFile)
        {
            uint type = string.Equals(dumpType, "full", StringComparison.OrdinalIgnoreCase) ? MiniDumpWithFullMemory : MiniDumpNormal;
            using (Process process = Process.GetCurrentProcess())
            using (FileStream file = new FileStream(dumpFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                if (!MiniDumpWriteDump(process.Handle, (uint)process.Id, file.SafeFileHandle.DangerousGetHandle(), type,
                                       IntPtr.Zero, IntPtr.Zero, IntPtr.Zero))
                {
                    throw new IOException("MiniDumpWriteDump failed with error " + Marshal.GetLastWin32Error());
                }
            }
        }
    }
}
