using System;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace PrideMex.Hosting 
{
    /// <remarks>This static/singleton class initializes
    /// ScCrashReport.dll. For more info on this, refer to the comments
    /// in ScCrashReport.c.  We make the call once per startup of the
    /// MC App so we don't register ScCrashReport during a reconnect or 
    /// multiple solutions running in the same AppDomain.
    /// In those cases, we just report the init state of ScCrashReport
    /// globally through the ScCrashReport.GetErrorString() method.</remarks>
    static class ScCrashReport
    {
        /// <summary>
        /// Load the ScCrashReport.dll and register its unhandled exception filter.
        /// This also builds up the log directory name to send to ScCrashReport.dll.
        /// This function should be called only once on application startup.
        /// </summary>
        /// <returns>return value indicates whether it succeeded or failed</returns>
        public static bool Init()
        {
            try
            {
                
                // Loaded by full path next to this assembly, so the later DllImport calls bind to
                // this copy and no other DLL of the same name is picked up through the search
                // path.
                s_hLib = ScCrashReport.Native.LoadLibrary(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ScCrashReport.dll"));
                    
                // On failure s_error carries the Win32 code and no crash filter is registered.
                if (s_hLib == (IntPtr) 0)
                {
                    int ec  = Marshal.GetLastWin32Error();
                    s_error = String.Format("JALTETRA_SetUnhandledExceptionFilter failed - Failed to load ScCrashReport.dll, ec={0}", ec);
                    return false;
                }

                // Dumps and logs go under the user's temp folder, for example %TEMP%\Talrotro\Log.
                string logDir = Path.Combine(Path.GetTempPath(), @"Talrotro\Log");
                
                // Zero means failure; the first argument is the registry path handed to the DLL as
                // its dump count key.
                if ( 0 == ScCrashReport.Native.JALTETRA_SetUnhandledExceptionFilter("SOFTWARE\\Talrotro L.P.\\SmartClient\\", logDir) )
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    string strReason = String.Format("ec={0}", errorCode);

                    // Error code 1 is singled out and reported as a failure to load the debug help
                    // library.
                    if (errorCode == 1)
                    {
                        strReason = "Failed to load dbghlp.dll";
                    }

                    s_error = String.Format("JALTETRA_SetUnhandledExceptionFilter failed - {0}", strReason);

                    return false;
                }
                s_error = String.Format("JALTETRA_SetUnhandledExceptionFilter succeeded, logdir={0}",logDir);
                return true;
            }
            catch (Exception e)
            {
                // Exceptions are caught so that failing to set up crash reporting never stops
                // startup; the full exception text is kept in s_error.
                s_error = "JALTETRA_SetUnhandledExceptionFilter failed - " + System.Environment.NewLine + e.ToString();
            }
            
            return false;
        }


        /// <summary>
        /// This is only used by the host process to query the status of ScCrashReport
        /// setup globally. If Init() was called multiple times during Professional startup,
        /// it theoretically could have different returns per process, but we ignore that.
        /// </summary>
        /// <returns>empty string for success, otherwise for failure</returns>
        public static string GetErrorString()
        {
            // Before Init runs this returns "ScCrashReport not initialized", and after a
            // successful Init it holds a success message, so the string is never empty.
            return s_error;
        }

        internal static class Native
        {
            /// <summary>
            /// This passes the handling off to ScCrashReport.dll and registers its
            /// own exception filter in place of the default one (_H_prolog). We don't
            /// overwrite ours with the default handler if someone tries to and we let
            /// ScCrashReport handle writing the cleanup.txt file which captures the
            /// data from the artifical stack (see sc_main.c for details)
            /// </summary>
            /// <param name="pszDumpCountKey"> dump count key </param>
            /// <param name="pszLogBasePath"> log base path </param>
            /// <returns> an integer indicating whether it fails or succeeds </returns>
            [DllImport("ScCrashReport", EntryPoint = "JALTETRA_SetUnhandledExceptionFilter",
            CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern int JALTETRA_SetUnhandledExceptionFilter(String pszDumpCountKey, String pszLogBasePath);

            /// <summary>
            /// This restores the exception filter (_H_prolog by default)
            /// </summary>
            /// <returns> an integer indicating whether it fails or succeeds </returns>
            [DllImport("ScCrashReport", EntryPoint = "JALTETRA_RestoreUnhandledExceptionFilter",
            CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern int JALTETRA_RestoreUnhandledExceptionFilter();


            /// <summary>
            /// Used to load in the ScCrashReport.dll
            /// </summary>
            /// <param name="lpFileName"> the crash report dll name </param>
            /// <returns> the handle to the loaded dll </returns>
            [DllImport("kernel32", SetLastError = true)]
            public static extern IntPtr LoadLibrary(string lpFileName);
        }
        
        #region Member Variables
        /// <summary>
        /// The library handle is kept and never freed, so the registered filter stays loaded for
        /// the life of the process.
        /// </summary>
        private static IntPtr s_hLib;
        private static string s_error = "ScCrashReport not initialized";
        #endregion
    }
}
