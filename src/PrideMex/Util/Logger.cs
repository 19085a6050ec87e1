using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PrideMex.Util
{
    /// <summary>
    /// How much the log writes: an entry is written when its level is at or below the current
    /// level. Several names share a value, as callers use them.
    /// </summary>
    public enum ILoggingLevel
    {
        ExceptionOnly = 1,
        Error = ExceptionOnly,
        ERROR = ExceptionOnly,
        Warning = 2,
        Normal = 3,
        Info = Normal,
        ExceptionAndInfo = Normal,
        Verbose = 4,
        DETAIL = Verbose
    }

    /// <summary>The logging levels under the names some callers use.</summary>
    public static class LoggingLevel
    {
        public const ILoggingLevel Error = ILoggingLevel.Error;
        public const ILoggingLevel Warning = ILoggingLevel.Warning;
        public const ILoggingLevel Warn = ILoggingLevel.Warning;
        public const ILoggingLevel Info = ILoggingLevel.Info;
        public const ILoggingLevel Verbose = ILoggingLevel.Verbose;
    }

    /// <summary>The logging levels under the names some callers use.</summary>
    public static class LoggingLevels
    {
        public const ILoggingLevel Warn = ILoggingLevel.Warning;
        public const ILoggingLevel Info = ILoggingLevel.Info;
    }

    /// <summary>The logging levels under the names some callers use.</summary>
    public static class LogLevels
    {
        public const ILoggingLevel Info = ILoggingLevel.Info;
    }

    /// <summary>The part of the terminal's log an entry belongs to.</summary>
    public enum ILoggingCategory
    {
        SmartClient = 0
    }

    /// <summary>Takes log entries on to another process.</summary>
    public interface IManagedLogger
    {
        void LogEntry(ILoggingCategory category, ILoggingLevel level, string message, string source);
    }

    /// <summary>
    /// The one place a process's log entries go, shared by every app domain through a proxy: it
    /// filters them by level, appends them to the log file and hands them to the managed logger.
    /// </summary>
    public sealed class LoggerSink : MarshalByRefObjectNoLifetime
    {
        private readonly object _lock = new object();

        public LoggerSink()
        {
            Level = ILoggingLevel.Normal;
        }

        public ILoggingLevel Level { get; set; }

        public string LogFile { get; set; }

        public IManagedLogger ManagedLogger { get; set; }

        public bool IsEnabled(ILoggingLevel level)
        {
            return level <= Level;
        }

        public void Write(ILoggingLevel level, string message, string source)
        {
            if (!IsEnabled(level))
            {
                return;
            }
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}{4}",
                DateTime.Now, level, Process.GetCurrentProcess().Id,
                string.IsNullOrEmpty(source) ? "" : source + ": ", message);
            lock (_lock)
            {
                string file = LogFile;
                if (!string.IsNullOrEmpty(file))
                {
                    File.AppendAllText(file, line + Environment.NewLine);
                }
            }
            IManagedLogger managedLogger = ManagedLogger;
            if (managedLogger != null)
            {
                try
                {
                    managedLogger.LogEntry(ILoggingCategory.SmartClient, level, message, source);
                }
                catch (Exception)
                {
                    // The terminal's log is best effort; the file keeps the entry.
                }
            }
        }
    }

    /// <summary>
    /// Writes log entries of the calling app domain to the process's LoggerSink.
    /// </summary>
    public static class Logger
    {
        public const ILoggingLevel LOG_ERROR = ILoggingLevel.Error;
        public const ILoggingLevel LOG_INFO = ILoggingLevel.Info;
        public const ILoggingLevel LOG_DEBUG = ILoggingLevel.Verbose;

        private static LoggerSink _sink;

        public static LoggerSink LoggerSink
        {
            get
            {
                if (_sink == null)
                {
                    _sink = (AppDomain.CurrentDomain.GetData("{BA210078-80DE-434d-A538-910C51E20071}") as LoggerSink) ?? new LoggerSink();
                }
                return _sink;
            }
            set { _sink = value; }
        }

        public static void WriteLine(ILoggingLevel level, string format, params object[] args)
        {
            try
            {
                LoggerSink.Write(level, args.Length == 0 ? format : string.Format(format, args), null);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        public static void WriteLine(ILoggingLevel level, IDictionary details)
        {
            var text = new StringBuilder();
            foreach (DictionaryEntry entry in details)
            {
                text.AppendFormat("{0}={1}; ", entry.Key, entry.Value);
            }
            WriteLine(level, text.ToString());
        }

        public static void LogException(Exception e)
        {
            WriteLine(ILoggingLevel.ExceptionOnly, e.ToString());
        }

        public static void WriteStats(string stats)
        {
            WriteLine(ILoggingLevel.Normal, "STATS|" + stats);
        }

        public static void ReportApplicationStartupError(string progId, Exception e, bool isOfficeHost = false)
        {
            WriteLine(ILoggingLevel.Error, "Application {0} failed to start{1}: {2}",
                progId, isOfficeHost ? " in the Office host" : "", e);
        }
    }

    /// <summary>
    /// Sends what an app domain traces to the log, marked with the domain's log source.
    /// </summary>
    public sealed class ApplicationTraceListener : TraceListener
    {
        private readonly string _source;

        public ApplicationTraceListener(string logSource)
        {
            _source = logSource;
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            Logger.LoggerSink.Write(ILoggingLevel.Verbose, message, _source);
        }
    }
}
