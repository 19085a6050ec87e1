using System;
using PrideMex.Util;

namespace PrideMex.Hosting.Blur
{
    /// <summary>The talkback of a Blur application: hands its start status and version to the callback.</summary>
    internal sealed class BlurSCProviderIn : MarshalByRefObjectNoLifetime, ISCTalkback
    {
        private readonly Action<uint, string> _startupInfo;

        public BlurSCProviderIn(Action<uint, string> startupInfo)
        {
            _startupInfo = startupInfo;
        }

        public void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version)
        {
            _startupInfo(appStatus, version);
        }

        public void SCWindowlessAppStartupInfo(uint appStatus, string version)
        {
            _startupInfo(appStatus, version);
        }

        public void SCWindowlessAppExceptionMessage(string exceptionMessage)
        {
            Logger.WriteLine(ILoggingLevel.Error, exceptionMessage);
        }
    }
}
