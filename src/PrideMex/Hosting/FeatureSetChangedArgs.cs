/*
 * Carries the FeatureSet that FeatureSetMonitor passes with its FeatureSetChanged event.
 */
using System;

using Talrotro.Util;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    internal class FeatureSetChangedArgs : EventArgs
    {
        public FeatureSetChangedArgs(FeatureSet featureSet)
        {
            FeatureSet = featureSet;
        }

        public FeatureSet FeatureSet { get; private set; }
    }
}
