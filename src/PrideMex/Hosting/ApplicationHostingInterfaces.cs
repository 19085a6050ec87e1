using System;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows.Forms;

namespace PrideMex.Hosting
{
    /// <summary>
    /// uses native ::SCA_GetLanguage API, which is C++: enum JALTETRA_LANGUAGE
    /// </summary>
    public enum JaltetraLanguage
    {
        /// <summary>
        /// Values mirror the native language enum returned by SCA_GetLanguage; the gap between 9
        /// and 15 is part of that mapping, so never renumber.
        /// </summary>
        BLPLANG_ENGLISH = 0,
        BLPLANG_JAPANESE = 1,
        BLPLANG_FRENCH = 2,
        BLPLANG_GERMAN = 3,
        BLPLANG_SPANISH = 4,
        BLPLANG_PORTUGUESE = 5,
        BLPLANG_ITALIAN = 6,
        BLPLANG_TRADCHINESE = 7,
        BLPLANG_KOREAN = 8,
        BLPLANG_SIMPCHINESE = 9,
        BLPLANG_RUSSIAN = 15,
        /// <summary>
        /// BLPLANG_LAST and the label values are not languages in the run of 0 to 15.
        /// </summary>
        BLPLANG_LAST = 16,
        BLPLANG_LABEL1 = 30,
        BLPLANG_LABEL2 = 31,
    }

    public delegate void CallbackHandler(string id, string name, object[] args);

    public delegate Control CreatePropertyPageCallbackHandler();

    /// <summary>
    /// uses native ::SCA_CreateProperties API, which is C++: enum CREATE_PROPERTY_STATUS
    /// </summary>
    public enum CreatePropertyStatus
    {
        /// <summary>
        /// Mirrors the native property status codes, so 0 and 1 must stay as they are.
        /// </summary>
        NOT_SUPPORTED = 0,
        OK            = 1,
    }

    /// <summary>
    /// used to find name of SC host library to load.  
    /// </summary>
    internal enum DotnetMode
    {
        /// <summary>
        /// The numeric value is used in finding the host library name, so values are not
        /// sequential.
        /// </summary>
        None = 0,
        MSRuntime2 = 2,
    }

    /// <summary>
    /// defines roles SmartClient applications can play
    /// </summary>
    public enum HostRole
    {
        /// <summary>
        /// Unknown is the default value of the enum, so an unset role reads as Unknown.
        /// </summary>
        Unknown,          //Controller.cs define this one
        Default,          //plain SmartClient app, no command line args
        Deployment,       //Sandbox.cs defines this one
        CustomStudies,    //CalcNode.cs defines this one 
        AppPortal,        //SCLauncher.cs defines this one
        OfficeHost,       //OfficePseudoUIHost.cs
        SandboxTarget,    //SandboxTarget.cs, used when building Sandbox.exe
        /// <summary>
        /// Kept so existing numeric role values stay stable; removing it would shift nothing but
        /// would break code that names it.
        /// </summary>
        [Obsolete("TCServer is no longer used. Legacy TC server has been removed.")]
        TCServer          //Used to identify legacy TC launched SmartClient apps
    }

    /// <summary>
    /// Defines what a class that's hosting some other class in an App Domain must implement.
    /// </summary>
    public interface IApplicationHost : IDisposable
    {
        /// <summary>
        /// Raised across domains through the proxy, so listeners in another domain can learn the
        /// hosted app closed.
        /// </summary>
        Util.CrossAppDomainEventProxy Closed { get; }

        string ApplicationCookie { get; }

        /// <summary>
        /// Must be called before CreateApplication, which relies on these args, the service
        /// provider and the message wrapper.
        /// </summary>
        void SetAppInitArgs(object[,] additionalArgs, object svcProviderIn,
           ProcessSCMessageWrapper processSCMessageWrapper, Util.CrossAppDomainEventProxy closed);

        /// <summary>
        /// creates an app from the supplied appDescription.  This is the
        /// primary work horse method of an ApplicationHost object.
        /// If we can't serialize, it might be noop'd, depending on which class
        /// is overriding CreateApplication.  If we get a error like the assembly is
        /// not found, we'd try to init the user's default install domain (which 
        /// is initialized at startup), and then tell that object to createApp.
        /// Note that if a file gets loaded into the main app domain of controller
        /// we are in big trouble b/c the file stays locked until controller
        /// exits and nothing new can get overwritten. Currently class.Load and
        /// class.LoadFrom are the culprits.
        /// 
        /// streaming = true => start the streaming as part of create app
        /// timeout => timeout value for streaming thread to exit and force close
        /// </summary>
        void CreateApplication(Util.Deployment.ApplicationDescription appDescription, bool streaming, int timeout,DateTime userTime);

        /// <summary>
        /// Reports a failure for the given description, such as one caught during
        /// CreateApplication.
        /// </summary>
        void DisplayError(Util.Deployment.ApplicationDescription appDescription, Exception error);

        /// <summary>
        /// Requests that the host application create a properties window, which
        /// is a modal wizard which allows the user to specify preferred settings
        /// governing the appearance and behavior of this given SmartClient application.
        /// </summary>
        CreatePropertyInfo CreatePropertiesWindow(IntPtr parentHandle);

        /// <summary>
        /// Requests that the host application instantiate and initialize a
        /// communication component, which allows messages to be transmitted to
        /// and from this given SmartClient application.  
        /// </summary>
        /// <param name="appArgs">The app Args.</param>
        void CreateAppCommunicationComponent(CreateAppArgs appArgs);
    }

    /// <summary>
    /// Our internal interface for the not yet implemented "isMessageInput" method
    /// </summary>
    public interface IHostMessageFilter
    {
        void PostCloseMsgToParentWnd();

        /// <summary>
        /// Message is passed by ref so the filter may change it before it is handled further.
        /// </summary>
        void PostWMKeyDownNotify(ref Message m);

        void PostWMKeyUpNotify(ref Message m);

        void PostWmCharNotify(ref Message m);

        void PostWmLButtonDownNotify(ref Message m);

        void PostWmRButtonUpNotify(ref Message m);

        /// <summary>
        /// Lets the host move focus out of the hosted control when the user tabs past its last
        /// element.
        /// </summary>
        void PostWMTabOutNotify(ref Message m);

        void PostKeyPreviewNotify(ref Message m);
    }
}
