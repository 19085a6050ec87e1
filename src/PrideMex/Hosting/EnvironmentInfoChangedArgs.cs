/*
 * Carries the environment snapshot just received and the one it replaced, so change handlers can
 * compare the old and new values.
 */
using System;

namespace PrideMex.Hosting
{
    class EnvironmentInfoChangedArgs : EventArgs
    {
        public EnvironmentInfoChangedArgs(EnvironmentInfoData envInfo, EnvironmentInfoData previousValue)
        {
            EnvironmentInfo = envInfo;
            PreviousValue = previousValue;
        }

        public EnvironmentInfoData EnvironmentInfo { get; private set; }

        public EnvironmentInfoData PreviousValue { get; private set; }
    }
}
