using System;

namespace PrideMex.Util
{
    /// <summary>
    /// The host's settings: the terminal and user that Initialize reports, the proxy port and the
    /// log level. MarshalToDomain copies them into an application's domain, where Instance finds
    /// the copy.
    /// </summary>
    [Serializable]
    public sealed class ConfigSettings
    {
        private const string DomainDataKey = "{0F1B0C3E-5C7A-4C36-9B1B-6F4E8D3A2C11}";

        private static ConfigSettings _instance;

        [Serializable]
        public sealed class TerminalInfo
        {
            public uint SerialNumber { get; set; }
            public int Sid { get; set; }
            public int SidInstance { get; set; }
            public int FirmId { get; set; }
        }

        [Serializable]
        public sealed class UserInfo
        {
            public int Uuid { get; set; }
            public int FirmId { get; set; }
            public int Sid { get; set; }
            public int SidInstance { get; set; }
        }

        [Serializable]
        public sealed class UserTerminalInfo
        {
            public UserTerminalInfo()
            {
                Terminal = new TerminalInfo();
                User = new UserInfo();
            }

            public TerminalInfo Terminal { get; private set; }
            public UserInfo User { get; private set; }
            public uint ProxyPort { get; set; }
            public uint SecureProxyPort { get; set; }
            public uint WintrvPid { get; set; }
            public bool UseHfnProxy { get; set; }
        }

        private ConfigSettings()
        {
            UserTerminal = new UserTerminalInfo();
            LogLevel = ILoggingLevel.Normal;
        }

        public static ConfigSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (AppDomain.CurrentDomain.GetData(DomainDataKey) as ConfigSettings) ?? new ConfigSettings();
                }
                return _instance;
            }
        }

        public UserTerminalInfo UserTerminal { get; private set; }

        public ILoggingLevel LogLevel { get; set; }

        /// <summary>
        /// Whether an application's constructor runs to completion before CreateApplication returns.
        /// </summary>
        public bool CallConstructorOnSameThread { get; set; }

        /// <summary>The host does not run under Citrix.</summary>
        public bool IsNORNENIACitrixEnvironment { get; private set; }

        public bool IsBBACitrixEnvironment { get; private set; }

        public void SetProxyPort(uint port)
        {
            UserTerminal.ProxyPort = port;
        }

        /// <summary>Takes up the environment info the terminal publishes on the event bus.</summary>
        internal void SetEnvironmentInfo(PrideMex.Hosting.EnvironmentInfoData info)
        {
            if (info == null)
            {
                return;
            }
            IsBBACitrixEnvironment = info.isBBACitrix;
            if (info.proxyInfo != null)
            {
                SetProxyPort((uint)info.proxyInfo.hfnProxyPort);
            }
        }

        public void MarshalToDomain(AppDomain domain)
        {
            domain.SetData(DomainDataKey, this);
        }
    }

    /// <summary>
    /// The terminal's clock: the time the terminal last reported, moved on by the time elapsed
    /// since then.
    /// </summary>
    public static class WinTrvTime
    {
        private static TimeSpan _offset = TimeSpan.Zero;

        public static DateTime Now
        {
            get { return DateTime.Now + _offset; }
        }

        public static void SetWintrvTimeNow(DateTime wintrvNow)
        {
            _offset = wintrvNow - DateTime.Now;
        }
    }
}
