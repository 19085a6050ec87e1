using System;
using System.Collections.Generic;

namespace PrideMex.Util
{
    /// <summary>
    /// The features switched on for a user, as the terminal publishes them; Hash tells one
    /// publication from the next.
    /// </summary>
    [Serializable]
    public sealed class FeatureSet
    {
        public FeatureSet(string uuid, string domain, string application, string component, string hash,
                          string lastUpdated, IDictionary<string, string> features)
        {
            Uuid = uuid;
            Domain = domain;
            Application = application;
            Component = component;
            Hash = hash;
            LastUpdated = lastUpdated;
            Features = features ?? new Dictionary<string, string>();
        }

        public string Uuid { get; private set; }
        public string Domain { get; private set; }
        public string Application { get; private set; }
        public string Component { get; private set; }
        public string Hash { get; private set; }
        public string LastUpdated { get; private set; }
        public IDictionary<string, string> Features { get; private set; }
    }
}
