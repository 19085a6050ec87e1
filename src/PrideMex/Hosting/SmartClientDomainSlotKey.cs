namespace PrideMex.Hosting
{
    /// <summary>
    /// Class defines the property keys that can be set on a HostingDomain application domain
    /// </summary>
    internal class SmartClientDomainSlotKey
    {
        /// <summary>
        /// GUID names for AppDomain data slots, which keep them from colliding with other SetData
        /// keys.
        /// </summary>
        public const string HTTP_PROXY_PORT = "{49D564C4-034C-4f01-B9AF-B62C84B6010B}";
        public const string HFN_PROXY_PORT = "{8A5A1626-8743-4414-BDE6-6C47C42DB436}";
        public const string WEB_SOCKET_PORT = "{63A79377-BF48-4BC5-9DD9-DE220740BFDA}";
        public const string WINTRV_DOWNLOAD_DIR = "{14796722-BA28-42F1-8EDE-6956B4E7EDB8}";
    }
}
