/*
 * JSON data contract for the replies FeatureSetMonitor receives on its feature topic. The members
 * carry no DataMember names, so the JSON keys must match the lower-case property names exactly.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Talrotro.Util;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    [DataContract]
    public class FeatureSetData
    {
        [DataMember]
        public string uuid { get; set; }
        [DataMember]
        public string domain { get; set; }
        [DataMember]
        public string application { get; set; }
        [DataMember]
        public string component { get; set; }
        [DataMember]
        public string hash { get; set; }
        [DataMember]
        public string last_updated { get; set; }
        /// <summary>
        /// FeatureSetMonitor reads it with the simple dictionary format, so it comes from a plain
        /// JSON object of string pairs.
        /// </summary>
        [DataMember]
        public IDictionary<string, string> features { get; set; }
    }
}
