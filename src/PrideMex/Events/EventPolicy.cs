/*
 * Holds a process-wide tracing flag and event provider driven by an HKLM registry value.
 * Initialize reads the value and builds a new provider from it. MonitorRegistryValue starts a WMI
 * watcher whose events call Initialize again, so the flag follows later edits. Until Initialize
 * runs, GetEventProvider returns null and IsTracingEnabled is false.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Management;

namespace PrideMex.Events
{
    public static class EventPolicy
    {
        private static ITalrotroSmartHostEvents eventProvider = null;
        private static bool isTracingEnabled = false;
        private const string REG_KEY_PATH = "SOFTWARE\\Talrotro L.P.\\SmartClient";
        private const string REG_VALUE_NAME = "CSTraceLogging";
        private static ManagementEventWatcher watcher;

        public static ITalrotroSmartHostEvents GetEventProvider()
        {
            return eventProvider;
        }

        /// <summary>
        /// Sets the correlation id.
        /// </summary>
        /// <param name="correlationId">The id.</param>
        [Conditional("ETW")]
        public static void SetCorrelationId(Guid correlationId)
        {
            // Calls to this method are removed at compile time unless the calling code defines the
            // ETW symbol.
            Trace.CorrelationManager.ActivityId = correlationId;
        }

        [Conditional("ETW")]
        public static void ConditionalTrace(bool dummy)
        {
        }

        public static bool IsTracingEnabled
        {
            get
            {
                return isTracingEnabled;
            }
        }

        private static bool GetIsTracingEnabled()
        {
            bool isEnabled = false;
            try
            {
                // Any exception while opening or reading the key, such as denied access, is
                // swallowed and leaves tracing off.
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(REG_KEY_PATH, false))
                {
                    if (null != k)
                    {
                        UInt32 regValue;
                        // A missing value becomes an empty string and fails to parse. Only a value
                        // reading exactly 1 enables tracing; 0, 2 or text leave it off.
                        if (!UInt32.TryParse("" + k.GetValue(REG_VALUE_NAME), out regValue))
                        {
                            return false;
                        }

                        isEnabled = (1 == regValue);
                    }
                }
            } 
            catch
            {
            }

            return isEnabled;
        }


        private static bool SupportsManifestBasedETW()
        {
            // True for Windows version 6 and above.
            return Environment.OSVersion.Version.Major > 5;
        }

        private static void MonitorRegistryValue()
        {
            // The key path's backslashes are doubled because WQL string literals treat backslash
            // as an escape.
            string query = string.Format(
@"SELECT * FROM RegistryValueChangeEvent WHERE
Hive = 'HKEY_LOCAL_MACHINE'
AND KeyPath = '{0}'
AND ValueName = '{1}'", 
REG_KEY_PATH.Replace("\\", "\\\\"),
REG_VALUE_NAME);

            WqlEventQuery changeQuery = new WqlEventQuery(query);
            watcher = new ManagementEventWatcher("root\\default", query);

            watcher.EventArrived += new EventArrivedEventHandler(watcher_EventArrived);
            watcher.Start();
        }

        /// <summary>
        /// Runs on a WMI callback thread, and each change rebuilds the provider from the new flag.
        /// </summary>
        private static void watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Registry value changed, re-read it
            Initialize();
        }

        private static void Initialize()
        {
            isTracingEnabled = GetIsTracingEnabled();
            eventProvider = new WindowsXPDebuggerEvents(isTracingEnabled);
        }
    }
}
