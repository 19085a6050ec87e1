/*
 * Holds the proxy and socket port numbers nested inside an environment snapshot; the JSON keys
 * must match these property names.
 */
using System.Runtime.Serialization;

namespace PrideMex.Hosting
{
    [DataContract]
    public class ProxyInfo
    {
        [DataMember]
        public int httpProxyPort { get; set; }

        [DataMember]
        public int hfnProxyPort { get; set; }

        [DataMember]
        public int secureProxyPort { get; set; }

        [DataMember]
        public int websocketPort { get; set; }

        [DataMember]
        public int publicBundlePort { get; set; }
    }
}
