using System.Runtime.Serialization;

namespace PrideMex.Hosting
{
    /// <summary>
    /// None of these properties carry [DataMember], so a data contract serializer ignores them.
    /// </summary>
    [DataContract]
    public class ProxyInfo
    {
        public int httpProxyPort { get; set; }

        public int hfnProxyPort { get; set; }

        public int secureProxyPort { get; set; }

        public int websocketPort { get; set; }

        public int publicBundlePort { get; set; }
    }
}
