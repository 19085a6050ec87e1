using System;
using System.Collections;

namespace PrideMex.Util
{
    /// <summary>Takes SC messages and image answers in to an application.</summary>
    public interface IProcessSCMessage
    {
        void ProcessSCMessage(byte[] header, byte[] data);
        void ProcessImageById(uint imageId, uint cookie, string imagePath, string errorMessage);
    }

    /// <summary>Hands out the services of an application or of the terminal by name.</summary>
    public interface ISCServiceProvider
    {
        object GetService(string service);
    }

    /// <summary>What an application reports back to the terminal about its start.</summary>
    public interface ISCTalkback
    {
        void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version);
        void SCWindowlessAppStartupInfo(uint appStatus, string version);
        void SCWindowlessAppExceptionMessage(string exceptionMessage);
    }

    /// <summary>Notified as an application's installers run.</summary>
    public interface IInstallationProgress
    {
        void Started();
        void Completed();
        void Failed();
        bool FireAppOnProgressStart { set; }
    }

    /// <summary>Runs the installers of an application's assembly in the application's domain.</summary>
    public interface ICustomInstallerHost
    {
        bool RunInstall(string assembly, string applicationPrivateBase, bool install);
    }

    /// <summary>How an application started, as the terminal is told.</summary>
    public enum ScAppStatus : uint
    {
        scAppStatusFailInit = 0,
        Failed = scAppStatusFailInit,
        scAppStatusRunningUnknown = 1,
        AppStarted = scAppStatusRunningUnknown,
        scAppStatusRunningOutOfPanel = 2,
        scAppStatusAlreadyRunning = 3,
        FailedToFindFreePort = 4
    }

    /// <summary>How the host runs.</summary>
    public enum ScRunMode
    {
        Normal
    }

    /// <summary>The network environment the terminal reports.</summary>
    public enum HfnEnv
    {
        Production
    }
}
