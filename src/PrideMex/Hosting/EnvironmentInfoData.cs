/*
 * Holds one environment snapshot as a data contract filled by JSON deserialization; with no
 * explicit names, each JSON key must match its property name exactly, including the nested proxy
 * ports.
 */
using System;
using System.Runtime.Serialization;

namespace PrideMex.Hosting
{
    [DataContract]
    public class EnvironmentInfoData
    {
        [DataMember]
        public ProxyInfo proxyInfo { get; set; }

        [DataMember]
        public String downloadDirectory { get; set; }

        [DataMember]
        public Boolean isBBACitrix { get; set; }

        [DataMember]
        public int language { get; set; }

        [DataMember]
        public String scVersion { get; set; }

        [DataMember]
        public Boolean isLoggedIn { get; set; }

        [DataMember]
        public int loginUUID { get; set; }

    }
}
