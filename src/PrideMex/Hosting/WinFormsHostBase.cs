using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Install;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;

using PrideMex.Hosting.Blur;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using PrideMex.Util.UI.Controls;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Creates a user winforms object and serves as a terminal boundary
    /// for marshalling objects from outside the AppDomain.
    /// Exceptions generated during application creation need to be caught by the Host.
    /// </summary>
    /// 
    [SecuritySafeCritical]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Assert, Name = "FullTrust")]
    public abstract class WinFormsHostBase : MarshalByRefObjectNoLifetime, IApplicationHost, IDisposable
    {
        #region Member Fields

        private readonly ApplicationThread _thread;               //The thread that this control will run on.

        // These are thunked to the UI thread so shouldn't be in IDisposable.Dipose contract
        private String                 _applicationName           = "";                    
        private readonly String        _applicationArguments;     // The arguments passed into this launch
        private readonly String        _applicationId;            // The app ID passed
        private readonly String        _applicationCookie;        // A unique identifier to identify instance of the app
        private readonly Guid          _applicationCookieGuid;
        private readonly String        _security1;                // Flags for secure launch
        private readonly String        _security2;                // Flags for secure launch
        private SmartPrincipal         _smartPrincipal;           // used to use the IC principle during callbacks to SC from JALTETRA apps
        private object                 _userApp;                  // The user's application object   
        private Control                _ctlParent;                // The parent Panel to SmartClient Widget container
        private Control                _ctlProperties;            // The Property Page control that is hosted by SC
        private String                 _keyboardType = null;      // Keyboard type
        private CreatePropertyStatus   _createPropertyStatus;     // OK, NOT_SUPPORTED, ERROR_NOT_FOUND, or ERROR_OUTBOUND_ONLY                             
        private AssemblyResolver       _assemblyResolver = null;  // Default AppDomain focusu for resolving assemblies

        protected readonly ApplicationDescription _appDescription; // Application image description
        private readonly IApplicationRepository _repository;      // Application source of truth
        readonly uint[]                _colorPalette = new uint[0];
        ScAppStatus                    _appStatus = ScAppStatus.scAppStatusFailInit; // indicates how the the application started
        readonly IDictionary           _inputPropertiesEx = new Hashtable(); // account key, etc

        /// <summary>
        /// This identifies how long create SCApplication is taking.
        /// </summary>
        private JaltetraStopwatch _stopWatchCreateSCApp;
        private readonly DateTime _userTime; // only used for double event stats diagnostics

        private SCTalkBackWrapper _scTalkBack;

        /// <summary>
        /// Wrapper for GetService menu Id 257 and set out properties for chart service
        /// </summary>
        private ServiceProviderImpl _svcProviderOut;

        protected IAppCommunicationComponent _appCommunicationComponent;
        private readonly object _communicationComponentLock = new object();
        private bool _applicationCreated;
        private Action _communicationComponentCreateAction;


        protected abstract void SetAdditionalInputProperties(IDictionary inputProperties);

        [DllImport("kernel32.dll")]
        static extern uint GetCurrentThreadId();

        #endregion
        #region IWinFormsHost Members
        public CrossAppDomainEventProxy Closed { get; set; }

        /// <summary>
        /// Initializes an instance of the UserAppBootstrapper class
        /// </summary>
        /// <param name="thread"> The thread for this appDomain
        /// <param name="appDescription"> The UserApp DLL to load and start
        /// <param name="repository"> The repository which created this boostrapper
        /// <param name="appArgs"> CreateApplication Args
        /// <param name="applicationCookieGuid"> A unique Identifier  </param>
        /// </param>
        public WinFormsHostBase(ApplicationThread thread, ApplicationDescription appDescription, IApplicationRepository applicationRepository, CreateAppArgs appArgs, Guid applicationCookieGuid)
            : this(thread, appDescription, applicationRepository, appArgs)  
        {
            // This runs after the four-argument constructor, which has already stored a random
            // cookie. An empty Guid keeps that random cookie and leaves ApplicationCookieGuid as
            // Guid.Empty.
            if (applicationCookieGuid != Guid.Empty)
            {
                _applicationCookieGuid = applicationCookieGuid;
                // The "B" format wraps the Guid in braces, unlike the plain format used by the
                // other constructor.
                _applicationCookie = _applicationCookieGuid.ToString("B");
                if (appArgs.IsCustomStudy)
                {
                    // The indexer is needed here. The other constructor already added this key
                    // with Add, and a second Add would throw.
                    _inputPropertiesEx["CsInstanceId"] = _applicationCookie;
                }
            }
        }

        /// <summary>
        /// Initializes an instance of the UserAppBootstrapper class
        /// </summary>
        /// <param name="thread"> The thread for this appDomain
        /// <param name="appDescription"> The UserApp DLL to load and start
        /// <param name="repository"> The repository which created this boostrapper
        /// <param name="appArgs"> CreateApplication Args
        /// </param>
        public WinFormsHostBase(ApplicationThread thread, ApplicationDescription appDescription, IApplicationRepository applicationRepository, CreateAppArgs appArgs)
        {
            // Replaced by the five-argument constructor when it receives a non-empty Guid.
            _applicationCookie = Guid.NewGuid().ToString();
            _appDescription = appDescription;

            _applicationId = appDescription.ApplicationId;
            _applicationArguments = appArgs.Arguments;

            _security1 = appArgs.Security1;
            _security2 = appArgs.Security2;

            _colorPalette = appArgs.ColorPalette;

            _keyboardType = appArgs.KeyboardType;
            
            // Replaces the empty Hashtable from the field initializer. Keys added below go into
            // the dictionary returned by appArgs.InputProperties.
            _inputPropertiesEx = appArgs.InputProperties;
            if (appArgs.IsCustomStudy)
            {
                // Add throws if the dictionary passed in already holds "CsInstanceId".
                _inputPropertiesEx.Add("CsInstanceId", _applicationCookie);
            }

            _repository = applicationRepository;
            _userTime = appArgs.UserTime;

            _thread = thread;
        }
        #region Properties

        public string ApplicationCookie
        {
            get { return _applicationCookie; }
        }
        
        /// <summary>
        /// Guid.Empty when the host was built without a cookie Guid or with an empty one.
        /// </summary>
        public Guid ApplicationCookieGuid
        {
            get { return _applicationCookieGuid; }
        }

        private string ApplicationTitle
        {
            get
            {
                return Helpers.BuildApplicationTitle(_applicationName);
            }
        }

        private Control PropertiesControl
        {
            get { return _ctlProperties; }
            set { _ctlProperties = value; }
        }

        /// <summary>
        /// Owns _ctlParent: replacing it disposes the old control.
        /// </summary>
        private void SetParentControl(Control control){

            // Setting the same control again must do nothing; otherwise the control being set
            // would be disposed.
            if (ReferenceEquals(_ctlParent, control))
                return;

            if (_ctlParent != null)
            {
                // Unhooked before disposal so that destroying the old handle does not fire Closed.
                _ctlParent.HandleDestroyed -= Parent_HandleDestroyed;

                if (!_ctlParent.IsDisposed)
                {
                    _ctlParent.Dispose();
                }
            }

            _ctlParent = control;

            if (_ctlParent != null)
            {
                _ctlParent.HandleDestroyed += Parent_HandleDestroyed;
            }
        }
        /// <summary>
        /// Notification that window handle has been destroyed
        /// </summary>
        /// <remarks>
        /// Can be triggered by call to control.Close()
        /// </remarks>
        void Parent_HandleDestroyed(object sender, EventArgs e)
        {
            // Destroying the parent handle also happens inside Dispose, which then fires Closed
            // again, so the host may get Closed more than once.
            FireClosed(this, e); //Cal to Host
        }

        #endregion
        
        /// <summary>
        /// Non-UI resources are released on the calling thread. Controls and a UI-less app are
        /// disposed through DoWork with a 30-second limit. Closed fires last, even after a timeout.
        /// Exceptions are logged, not thrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (_assemblyResolver != null)
                    _assemblyResolver.Dispose();

                if(_svcProviderOut != null)
                    _svcProviderOut.Dispose();

                if (_scTalkBack != null)
                    _scTalkBack.Dispose();

                // If the UI thread is hung, we still want to continue on so that the app domain can
                // be let go. CommdBase will eventually kill the app domain. 

                bool success = DoWork( () =>
                {
                    if (_ctlParent != null && !_ctlParent.IsDisposed)
                    {
                        _ctlParent.Dispose();
                    }
                    if (_ctlProperties != null && !_ctlProperties.IsDisposed)
                    {
                        _ctlProperties.Dispose();
                    }

                    // dispose UI-less application
                    if (IsUIless)
                    {
                        // Only UI-less apps are disposed here directly.
                        IDisposable disposableUserApp = _userApp as IDisposable;
                        if (disposableUserApp != null)
                            disposableUserApp.Dispose();
                    }

                }, 30000);

                // On timeout the disposal work may still be running.
                if (!success)
                {
                    Logger.WriteLine(ILoggingLevel.ExceptionOnly, "timedout in dispose");
                }

                // After all the disposals are done, I should be done here.
                FireClosed(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
        void FireClosed(object sender, EventArgs e)       // Call to CommodBase thru CrossAppDomainEventProxy
        {
            if (Closed != null)
                Closed.FireEvent(sender, e);
        }
        #endregion
        #region IAppHost Members

        /// <summary>Starts the user's application/control.</summary>
        /// <param name="appDescription">Describes the application to run.</param>
        /// <param name="streaming"></param>
        /// <param name="timeout"></param>
        public void CreateApplication(ApplicationDescription appDescription, bool streaming, int timeout, DateTime userTime)
        {
            // With CallConstructorOnSameThread the call blocks until creation ends. Otherwise the
            // work is queued and this method returns at once, and errors are handled only inside
            // the work item.
            DoWork(() =>
            {
                Trace.CorrelationManager.ActivityId = _applicationCookieGuid;

                try
                {
                    // Created once per host; a repeated call stops the same stopwatch again.
                    if (_stopWatchCreateSCApp == null)
                    {
                        _stopWatchCreateSCApp = JaltetraStopwatch.StartNew();   // this is intentionally started on the AppDomain's creation thread
                    }

                    _applicationName = appDescription.Name;

                    Control ctl = null;
                    // Reset before anything can throw, so a failed launch reports
                    // scAppStatusFailInit.
                    _appStatus = ScAppStatus.scAppStatusFailInit;
                    _createPropertyStatus = CreatePropertyStatus.NOT_SUPPORTED;

                    IDictionary outputProperties;
                    InitializeOutProps(appDescription, out outputProperties);
                    IDictionary inputProperties;
                    InitializeInProps(appDescription, out inputProperties);

                  
                    // These entries are published before the user app is created, so its factory
                    // or constructor can read them.
                    ApplicationState.SetData("{6E46A0A6-418B-4baf-BB0B-962D1CC79D63}",
                                             new PropertyPageCallback());
                    ApplicationState.SetData("wintrvBlackBoxControlHandle", appDescription.ParentHandleWnd);
                    ApplicationState.SetData("InputProperties", inputProperties);
                    ApplicationState.SetData("ApplicationCookie", _applicationCookie);

                    SecurityPolicyMarshaller.SetSecurityPolicy(_appDescription.SecurityPolicy);

                    DateTime startTime = DateTime.Now;
                    // UI-less apps have no app thread, so the resolver gets
                    // BackgroundInvoker.Direct.
                    BackgroundInvoker putContextOnThread = _thread == null ? BackgroundInvoker.Direct : _thread.CreateBackgroundInvoker();
                    _assemblyResolver = AssemblyResolver.Create(_repository, appDescription, putContextOnThread);
                    // GetMainClass is evaluated first and loads the main assembly through the
                    // resolver created just above.
                    _userApp = CreateUserApplication(GetMainClass(appDescription), inputProperties, outputProperties);

                    if (!IsUIless)
                    {
                        // A UI app must return a Control. Anything else, including null, ends in
                        // the error path below.
                        ctl = _userApp as Control;

                        if (ctl == null)
                            throw new ApplicationException("Application failed the creation process and returned null.");
                    }

                    if (PropertyPageCallback.CreatePropertyPageCallback != null)
                        _createPropertyStatus = CreatePropertyStatus.OK;

                    // Reached only when creation succeeded.
                    _appStatus = ScAppStatus.scAppStatusRunningUnknown;
                    _assemblyResolver.SetApplicationReady();

                    if (IsUIless && !appDescription.CustomStudySupportsPipeClient){  // custom study pipe client sets app status in the outbound pipe server
                        // Uses _scTalkBack, which SetAppInitArgs creates, so that call must come
                        // first for UI-less apps.
                        _scTalkBack.SCWindowlessAppStartupInfo((uint) ScAppStatus.scAppStatusRunningUnknown, appDescription.Version.ToString());
                    }

                    // Statistics failures are logged and swallowed, so they never fail a launch
                    // that already succeeded.
                    try
                    {
                        double launchTime = (DateTime.Now - startTime).TotalMilliseconds;
                        Logger.WriteStats(string.Format("HITS|{0}|Launch={1}|Version={2}", appDescription.ProgId, launchTime, appDescription.Version));
                        // Reading ctl.Handle creates the window handle if it does not exist yet.
                        AppLaunchProfiler.Report(appDescription.ProgId, (ctl == null) ? IntPtr.Zero : ctl.Handle, (int) launchTime);
                        _repository.ReportHit(appDescription.ApplicationId, (uint)launchTime, appDescription.ProgId, appDescription.Version.ToString(), appDescription.LaunchMode, appDescription.IsDevApp);
                        _repository.SetLastAccessDate(appDescription.ApplicationId, appDescription.VersionId, userTime);
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }

                    if (!IsUIless)
                    {
                       CreateApplicationWindow(ctl, appDescription, outputProperties);
                    }
                    // Runs after the window step because it reads the size of the parent control.
                    ReportLaunchPadWindowSize(appDescription);

                    _stopWatchCreateSCApp.Stop(String.Format("Total: CreateApplication {0}", IsUIless?"":"(on UI Thread)"));

                    // The splash window is destroyed on both the success and the error path.
                    if (appDescription.PopupSplashWnd != IntPtr.Zero)
                    {
                        Helpers.DestroyPopupSplashScreen(appDescription.PopupSplashWnd);
                    }
                }
                catch (Exception e)
                {
                    Logger.ReportApplicationStartupError(appDescription.ProgId, e, HostingController.HostRole == HostRole.OfficeHost);

                    if (appDescription.PopupSplashWnd != IntPtr.Zero)
                    {
                        Helpers.DestroyPopupSplashScreen(appDescription.PopupSplashWnd);
                    }

                    IDictionary details = new ListDictionary
                                              {
                                                  {"ApplicationId", appDescription.ApplicationId},
                                                  {"VersionId", appDescription.VersionId},
                                                  {"LocalDirectory", appDescription.LocalDirectory},
                                                  {"MainAssembly", appDescription.MainAssembly},
                                                  {"MainClass", appDescription.MainClass},
                                                  {"ParentHandleWnd", appDescription.ParentHandleWnd},
                                                  {"timeout", timeout},
                                                  {"Exception", e.ToString()}
                                              };

                    Logger.WriteLine(ILoggingLevel.ExceptionAndInfo, details);

                    if (IsUIless)
                    {
                        _scTalkBack.SCWindowlessAppExceptionMessage(e.Message);
                    }

                    // These calls pass UserCancel false, so Installation_Canceled only cancels the
                    // install in the repository and closes nothing.
                    var parentControl = _ctlParent as ParentControl;
                    if (parentControl != null)
                    {
                        // For launches of packaged (vab file) or sideloaded (dll/json) apps inside panel or tab-framed panel: launcher activated on FE on error; simulate user cancel
                        Installation_Canceled(parentControl.ContainingControl, new InstallationCanceledEventArgs(false));
                    }

                    var topLevelForm = _ctlParent as TopLevelForm;
                    if (topLevelForm != null)
                    {
                        // For launches of packaged (vab file) or sideloaded (dll/json) apps always run panel or form mode: launcher activated on FE on error; simulate user cancel
                        Installation_Canceled(topLevelForm.ContainingControl, new InstallationCanceledEventArgs(false));
                    }
                    
                    // DisplayError shows nothing for UI-less apps.
                    DisplayError(appDescription, e);
               }
                finally
                {
                }
            }, ConfigSettings.Instance.CallConstructorOnSameThread ? -1 : 0);
        }

        /// <summary>
        /// Sets the Application Arguments
        /// </summary>
        /// <param name="additionalArgs">  [0]={key}, [1] = {arg value}   </param>
        /// <param name="svcProviderIn"> ScProvider ScPreconditionService, ScProvider ApplicationInstance (Charting)</param> 
        /// <param name="processSCMessageWrapper">Action class that is marshalled to outbound server (Charting)</param>
        /// <param name="closed"> Callback to AppDomainContainer</param>
        public void SetAppInitArgs(object[,] additionalArgs, Object svcProviderIn, ProcessSCMessageWrapper processSCMessageWrapper, CrossAppDomainEventProxy closed)
        {
            // Set before the app-thread work, so a close raised during initialization reaches the
            // host.
            Closed = closed;

            // Waits without limit, so _svcProviderOut is assigned before it is checked below.
            DoWork(() =>
                {
                    if (!IsUIless)
                    {
                        _svcProviderOut = new ServiceProviderImpl();
                    }

                    // UI-less apps get no outbound provider, so their message callback is null.
                    _scTalkBack = new SCTalkBackWrapper(svcProviderIn, IsUIless ? null : _svcProviderOut.ProcessScMessage, ApplicationCookie, _appDescription.LaunchMode == "OutOfPanel");

                    if (!IsUIless)
                    {
                        object[,] serviceProviderArray = ServiceProviderImpl.PreProcessMessages(additionalArgs);

                        ApplicationState.SetData(ServiceProviderImpl.InitializationArgsKey, serviceProviderArray);
                        ApplicationState.SetData("{549988BB-201B-4519-8D45-AA411CB7B113}", _scTalkBack.SvcProviderIn);
                        ApplicationState.SetData("{204FDB7E-F4E3-4b70-8716-A9B4B7D61339}", _svcProviderOut);
                        ApplicationState.SetData("{579AC9A4-6DD4-4718-B63A-6F6DDBD78952}", _scTalkBack.EmbeddingHostAccess);
                    }
                }, -1 /*Infinite*/);

            // Null only for UI-less apps, which then leave processSCMessageWrapper untouched.
            if (_svcProviderOut != null)
            {
                // We are on the user thread here so blocking it is, apparently, safe.
                processSCMessageWrapper.InitScServiceProviderWrapper(_svcProviderOut);
            }
        }

        /// <summary>
        /// Called when user has cancelled the installation of this componenet.
        /// </summary>
        /// <param name="sender">ContainingControl on ParentControl</param>
        /// <param name="e">InstallationCanceledEventArgs</param>
        void Installation_Canceled(Object sender, InstallationCanceledEventArgs e)
        {
            // The repository cancel runs for every cancel. Only a user cancel also closes the
            // window.
            _repository.CancelApplicationInstall2(_appDescription.ApplicationId); // mimic old behavior

            if (e.UserCancel)
            {
                if (_ctlParent is Form) 
                {
                    (_ctlParent as Form).Close();  // wither this form or the loader will go away and the host process should then terminate.
                }
                else if(_ctlParent is ParentControl)  // hosted inside another app
                {
                    (_ctlParent as ParentControl).PostCloseMsgToParentWnd(); //Ask the hosting app to close us
                }
            }
        }
        /// <summary>
        /// Brings the form to the foreground even though this thread may not own the input focus.
        /// </summary>
        private void ActivateForm(uint threadId, Form form)
        {
            bool formTopMost = form.TopMost;

            // NORNENIA Citrix Compatibility: attach to the input of the thread given by threadId so the form can be activated.
            uint currentThread = Win32Import.GetCurrentThreadId();
            // Attaching this thread's input to the given thread lets Activate take the foreground.
            // The finally block detaches only if the attach succeeded.
            bool success = Win32Import.AttachThreadInput(threadId, currentThread, true);
            try
            {
                // Makes the form the tracked parent, disposing any earlier parent control and
                // hooking HandleDestroyed to fire Closed.
                SetParentControl(form);
                // TopMost is raised only while activating and is restored in finally, even if
                // showing throws.
                form.TopMost = true;

                // This works but gets the form on any full screen app off screen too
                form.Show();
                form.Activate();
                form.Visible = true;
            }
            finally
            {
                if (success)
                {
                    Win32Import.AttachThreadInput(threadId, currentThread, false);
                }
                form.TopMost = formTopMost;
            }
        }


        /// <summary>
        /// Applies only keys whose value has the expected type. A missing key reads as null from
        /// the Hashtable and leaves that form setting unchanged.
        /// </summary>
        internal void SetTopLevelFormProperties(Form topForm, IDictionary outputProperties)
        {
            // AcceptButton //
            object button = outputProperties["MainForm_AcceptButton"];
            if (button != null && button is IButtonControl)
            {
                topForm.AcceptButton = (IButtonControl)button;
            }

            // CancelButton //
            button = outputProperties["MainForm_CancelButton"];
            if (button != null && button is IButtonControl)
            {
                topForm.CancelButton = (IButtonControl)button;
            }

            // TopMost //
            object o = outputProperties["MainForm_TopMost"];
            if (o != null && o is Boolean)
            {
                topForm.TopMost = (Boolean)o;
            }

            // ShowInTaskbar //
            o = outputProperties["MainForm_ShowInTaskbar"];
            if (o != null && o is Boolean)
            {
                topForm.ShowInTaskbar = (Boolean)o;
            }

            // MinimizeBox //
            o = outputProperties["MainForm_MinimizeBox"];
            if (o != null && o is Boolean)
            {
                topForm.MinimizeBox = (Boolean)o;
            }

            // MaximizeBox //
            o = outputProperties["MainForm_MaximizeBox"];
            if (o != null && o is Boolean)
            {
                topForm.MaximizeBox = (Boolean)o;
            }

            // HelpButton //
            o = outputProperties["MainForm_HelpButton"];
            if (o != null && o is Boolean)
            {
                topForm.HelpButton = (Boolean)o;
            }

            // ControlBox //
            o = outputProperties["MainForm_ControlBox"];
            if (o != null && o is Boolean)
            {
                topForm.ControlBox = (Boolean)o;
            }

            // AutoScale //
            o = outputProperties["MainForm_AutoScale"];
            if (o != null && o is Boolean)
            {
                // True selects font scaling; false turns scaling off.
                topForm.AutoScaleMode = ((Boolean)o == true) ? AutoScaleMode.Font : AutoScaleMode.None;
            }

            // Rectangle //
            Object r = outputProperties["MainForm_Rectangle"];

            // Window State //
            o = outputProperties["MainForm_WindowState"];
            if (o != null)
            {
                // Unboxing throws InvalidCastException if the value is not a FormWindowState.
                FormWindowState windowState = (FormWindowState)o;

                // The rectangle is used only together with a window state. If the rectangle is
                // neither null nor a Rectangle, the window state is not applied either.
                if (r == null)
                {
                    // Rectangle is empty - choose host defaults
                    topForm.StartPosition = FormStartPosition.WindowsDefaultLocation;
                    topForm.WindowState = windowState;

                }
                else if (r is Rectangle)
                {
                    // Rectangle is defined - set location first as it may affect the state setup
                    topForm.StartPosition = FormStartPosition.Manual;
                    topForm.WindowState = windowState;

                    // Set Rectangle
                    Rectangle rcWnd = (Rectangle)r;
                    // Bounds are applied after the state. With FormStartPosition.Manual they
                    // decide where the form opens.
                    topForm.Bounds = rcWnd;
                }
            }

            // Set Title Bar Text
            o = outputProperties["MainFrameTitle_String"];
            if (o != null && o is String)
            {
                topForm.Text = (String)o;
            }
        }

        /// <summary>
        /// A host without an app thread runs the app without UI, and every UI step checks this.
        /// </summary>
        bool IsUIless
        {
            get { return _thread == null; }
        }

        bool IsWidget()
        {
            // A missing key or any other string returns false; a non-string value throws on the
            // cast.
            if ((string)_inputPropertiesEx["application type"] == "widget")
                return true;

            return false;
        }

        #region support funcions

        /// <summary>
        /// The build order sets precedence. Entries from _inputPropertiesEx replace required keys
        /// of the same name, and the fixed keys after the loop replace those.
        /// SetAdditionalInputProperties runs last, so a subclass can override anything. The app
        /// only gets a read-only view.
        /// </summary>
        internal void InitializeInProps(ApplicationDescription appDescription, out IDictionary roInputProperties)
        {
            IDictionary inputProperties = new Hashtable(25); // probably smaller

            // Add Required Members
            inputProperties["Security1"] = _security1;
            inputProperties["Security2"] = _security2;
            inputProperties["KeyboardType"] = _keyboardType;
            inputProperties["SmartClientVersion"] = GetType().Assembly.GetName().Version;

            inputProperties["AppId"] = appDescription.ApplicationId;
            inputProperties["VersionId"] = appDescription.VersionId;
            inputProperties["AppVersion"] = appDescription.Version.ToString();
            inputProperties["AppReleaseType"] = appDescription.ReleaseType.ToString();

            inputProperties["ApplicationName"] = appDescription.Name;
            inputProperties["Application.LaunchMode"] = appDescription.LaunchMode;
            inputProperties["ApplicationDirectory"] = appDescription.LocalDirectory;
            inputProperties["AssemblyBindings"] = AssemblyBindingHelper.GenerateAssemblyBindingConfiguration(appDescription, true, true, _repository);
            inputProperties["IsCitrixOrNORNENIACitrixEnvironment"] = ConfigSettings.Instance.IsNORNENIACitrixEnvironment;
            inputProperties["IsStreamingEnvironment"] = false;

            // The string cast throws InvalidCastException for a non-string key.
            foreach (string key in _inputPropertiesEx.Keys)
            // Add any SC_APPLICATION_ARGUMENT from a /sdl/create.  This includes account key, settings file path,...
            {
                inputProperties[key] = _inputPropertiesEx[key];
            }

            // A null or empty palette adds no ColorPalette key.
            if (_colorPalette != null && _colorPalette.Length != 0)
            {
                Color[] colorPalette = new Color[_colorPalette.Length];
                for (int i = 0; i < _colorPalette.Length; i++)
                {
                    // Each entry holds red in the low byte, green in the next byte and blue in the
                    // third. The top byte is ignored and alpha is always 255. Example: 0x00336699
                    // gives r = 0x99 (153), g = 0x66 (102), b = 0x33 (51).
                    int r = (int)_colorPalette[i] & 0x0000FF;
                    // >> binds tighter than &, so the shift happens before the mask. The mask also
                    // keeps each channel in 0..255 when the cast to int turns a large value
                    // negative.
                    int g = (int)_colorPalette[i] >> 8 & 0x0000FF;
                    int b = (int)_colorPalette[i] >> 16 & 0x0000FF;
                    colorPalette[i] = Color.FromArgb(r, g, b);
                }
                inputProperties["ColorPalette"] = colorPalette;
            }

            inputProperties["LogLevel"] = ConfigSettings.Instance.LogLevel;
            inputProperties["UserTime"] = _userTime;
            inputProperties["WaitForPipeErrorCode"] = true; // see SCApplicationBase.CheckPipeClient() in SCApplicationBase.cs
            inputProperties["CsPipeClient"] = appDescription.CustomStudySupportsPipeClient;
            
            SetAdditionalInputProperties(inputProperties);

            // Wrapped after the subclass hook, so the hook still writes to the mutable table.
            roInputProperties = new ReadOnlyDictionary(inputProperties);
        }

        /// <summary>
        /// The app writes its window wishes into this table. Top-level defaults are seeded only
        /// without a parent handle. In panel mode only MainForm_AcceptButton is present, and
        /// CreateApplicationWindow passes it on as the container.
        /// </summary>
        internal void InitializeOutProps(ApplicationDescription appDescription, out IDictionary outputProperties)
        {
            outputProperties = new Hashtable(23); // probably smaller

            outputProperties["MainForm_AcceptButton"] = null;
            if (appDescription.ParentHandleWnd == IntPtr.Zero)
            {
                outputProperties["MainFrameTitle_String"] = appDescription.Name;
                outputProperties["MainForm_Rectangle"] = null;
                outputProperties["MainForm_WindowState"] = FormWindowState.Normal;
                outputProperties["MainForm_CancelButton"] = null;
                outputProperties["MainForm_TopMost"] = false;
                outputProperties["MainForm_ShowInTaskbar"] = true;
                outputProperties["MainForm_MinimizeBox"] = true;
                outputProperties["MainForm_MaximizeBox"] = true;
                outputProperties["MainForm_HelpButton"] = false;
                outputProperties["MainForm_ControlBox"] = true;
                outputProperties["MainForm_AutoScale"] = true;
            }
        }


        #endregion



        #region Application Creation Methods
        /// <summary>
        /// Creation and the pending communication-component init share one lock. An init action
        /// requested before the app existed runs once, right after creation, and later requests run
        /// at once.
        /// </summary>
        internal object CreateUserApplication(Type mainClass, IDictionary roInputProperties, IDictionary outputProperties)
        {
            var app = CreateUserApplicationImpl(mainClass, roInputProperties, outputProperties);
            
            lock (_communicationComponentLock)
            {
                // Set before the deferred action runs, so CreateAppCommunicationComponent calls
                // made afterwards run directly instead of being stored.
                _applicationCreated = true;

                if (_communicationComponentCreateAction != null)
                {
                    // Runs while the lock is held, on the thread that created the app.
                    _communicationComponentCreateAction();
                    _communicationComponentCreateAction = null;
                }
            }

            return app;
        }

        /// <summary>
        /// Looks for a public static factory taking (string, IDictionary, IDictionary), named by UI
        /// mode. Only the UI mode falls back to constructors, so a UI-less main class without
        /// CreateJaltetraApplicationNoUI always fails.
        /// </summary>
        private object CreateUserApplicationImpl(Type mainClass, IDictionary roInputProperties, IDictionary outputProperties)
        {
            object[] arguments = new object[3] { _applicationArguments, roInputProperties, outputProperties };
            Type[] argumentTypes = new Type[3] { typeof(string), typeof(IDictionary), typeof(IDictionary) };
            string methodName = IsUIless ? "CreateJaltetraApplicationNoUI" : "CreateJaltetraApplication";
            MethodBase mb = mainClass.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public, null, argumentTypes, null);

            if (mb != null)
            {
                try
                {
                    // Reflection wraps an exception thrown by the factory in a
                    // TargetInvocationException.
                    return mb.Invoke(null, BindingFlags.Static | BindingFlags.CreateInstance, null,
                        arguments, null);
                }
                finally
                {
                }
            }
            else if (!IsUIless)
            {
                // Create using old standard if not found.
                try
                {
                    // Tries the three-argument constructor first, then the parameterless one. The
                    // parameterless one receives neither the arguments nor the property
                    // dictionaries.
                    ConstructorInfo ctor = mainClass.GetConstructor(argumentTypes);

                    if (ctor == null)
                    {
                        // Try without sdl.marshal message arguments
                        ctor = mainClass.GetConstructor(new Type[0]);
                        if (ctor == null)
                            throw new ApplicationException("No valid constructor or method found during application creation.");

                        return ctor.Invoke(new object[0]);
                    }
                    else
                    {
                        return ctor.Invoke(arguments);
                    }
                }
                finally
                {
                }
            }
            else
            {
                throw new ApplicationException("No valid method found during application creation.");
            }
        }

        /// <summary>
        /// Needs _assemblyResolver, so it must run after AssemblyResolver.Create. A missing type
        /// throws rather than returning null.
        /// </summary>
        private Type GetMainClass(ApplicationDescription appDescription)
        {
            // now the main assembly is guaranteed to be loaded (The call to CreateUserApplication() will require it)
            return _assemblyResolver.LoadMainAssembly().GetType(appDescription.MainClass, true /*throwException*/);
        }

        /// <summary>
        /// Prepares a form for a child role within the host
        /// </summary>
        /// <param name="ctl">The form</param>
        void PrepareFormForChildhood(Control ctl)
        {
            // Controls that are not forms are left unchanged.
            Form ctlForm = ctl as Form;
            if (ctlForm != null)
            {   // setting these props irregardless of running in a window or OutOfPanel for both security as well as application consistency.
                // A Form must stop being top-level before it can sit inside another control;
                // WinForms rejects a top-level control as a child.
                ctlForm.TopLevel = false;
                ctlForm.MinimizeBox = false;
                ctlForm.MaximizeBox = false;
                ctlForm.ControlBox = false;
                ctlForm.ShowInTaskbar = false;
                ctlForm.WindowState = FormWindowState.Normal;
                ctlForm.SizeGripStyle = SizeGripStyle.Hide;
                ctlForm.FormBorderStyle = FormBorderStyle.None;
            }
        }

        /// <summary>
        /// Without a parent handle the app gets its own top-level window. With one, it is placed in
        /// a ParentControl bound to that handle.
        /// </summary>
        public void CreateApplicationWindow(Control ctl, ApplicationDescription appDescription, IDictionary outputProperties)
        {
            if (IsUIless)
            {
                return; // no window to create
            }

            if (appDescription.ParentHandleWnd == IntPtr.Zero)
            {
                // No Parent handle passed in/panel launch mode was not specified

                if (ctl == null) // This happens when we are told not to create a window (ex multi-monitor widgets)
                {
                    return;
                }

                Form ctlForm = ctl as Form;
                // A form whose TopLevel is false cannot be shown as its own window.
                if (ctlForm != null && !ctlForm.TopLevel) //Only Forms can be created directly under Launchpad
                {
                    throw new ApplicationException("Form must have TopLevel property set to true for OutOfPanel");
                }

                // An existing parent means the window is reused: a returned Form replaces it, and
                // a TopLevelForm takes new content. If the parent is neither and ctl is not a
                // Form, nothing changes.
                if (_ctlParent != null)
                {
                    if (ctl is Form)
                    {
                        SetParentControl(ctl);

                        _ctlParent.Show(); //reactivate the Parent
                        (_ctlParent as Form).Activate();
                    }
                    else if (_ctlParent is TopLevelForm)
                    {
                        TopLevelForm topForm = (TopLevelForm)_ctlParent;
                        SetTopLevelFormProperties(topForm, outputProperties);
                        topForm.SetContainingControl(ctl);
                    }
                }
                else
                {
                    Form topForm;
                    if (ctl is Form)
                    {
                        topForm = (Form)ctl;
                    }
                    else
                    {
                        // Only controls wrapped in a new TopLevelForm get the output properties. A
                        // Form returned by the app keeps its own settings.
                        topForm = new TopLevelForm(ctl);
                        SetTopLevelFormProperties(topForm, outputProperties);
                    }
                    ActivateForm(appDescription.MainUIThreadID, topForm);
                }
            }
            else
            {   // Launchpad passed in one of the 2 HWNDs for launchpad
                // prepare the ctl for childhood
                PrepareFormForChildhood(ctl);

                // inside the app
                if (_ctlParent != null)
                {
                    if (_ctlParent is ParentControl)
                    {
                        // The value stored under MainForm_AcceptButton is passed as the container
                        // argument.
                        object container = outputProperties["MainForm_AcceptButton"];
                        (_ctlParent as ParentControl).SetContainingControl(ctl, container);
                    }
                    _ctlParent.Show();
                }
                else
                {
                    // Same container convention as the reuse branch above.
                    object container = outputProperties["MainForm_AcceptButton"];

                    ParentControl ctlParent = new ParentControl();
                    SetParentControl(ctlParent);
                    ctlParent.Initialize(appDescription.ParentHandleWnd, ctl, container, appDescription.IsRunningInPanel);
                    _ctlParent.Show();
                }
            }
        }
        #endregion
        #region Error Display
        /// <summary>
        /// Shows the error on the app thread and waits at most one second. Any failure is logged
        /// and fires Closed instead.
        /// </summary>
        public void DisplayError(ApplicationDescription appDescription, Exception error)
        {
            try
            {
                // don't to try show any UI when the thread is being aborted or doesn't exist.
                if (_thread == null || AppDomain.CurrentDomain.IsFinalizingForUnload() || Thread.CurrentThread.ThreadState != System.Threading.ThreadState.Background && Thread.CurrentThread.ThreadState != System.Threading.ThreadState.Running)
                {
                    return;
                }

                _thread.Perform(delegate { OnDisplayError(appDescription, error); }).WaitFor(1000);
            }
            catch (Exception exception)
            {
                IDictionary list = new ListDictionary
                                       {
                                           {"Application Id", _applicationId},
                                           {"Exception", exception.ToString()
                                       }};
                Logger.WriteLine(ILoggingLevel.ExceptionAndInfo, list);

                FireClosed(this, EventArgs.Empty);
            }
           
        }

        /// <summary>
        /// Without a parent handle the error gets its own form. Otherwise it replaces the app
        /// content in the current parent, or a new parent is made when none is usable.
        /// </summary>
        private void OnDisplayError(ApplicationDescription appDescription, Exception error)
        {
            if (appDescription.ParentHandleWnd == IntPtr.Zero)
            {
                //Top level error form
                ErrorForm errorForm = new ErrorForm(true, ApplicationTitle, error);
                ActivateForm(appDescription.MainUIThreadID, errorForm);
            }
            else
            {
                ParentControl parentControl = _ctlParent as ParentControl;
                if (parentControl != null && (!parentControl.IsDisposed))
                {
                    if (parentControl.ContainingControl != null && (!parentControl.ContainingControl.IsDisposed))
                    {
                        parentControl.ContainingControl.Hide();
                    }
                    parentControl.SetContainingControl(new ErrorControl(ApplicationTitle, inPanel: true, exception: error), null);
                }
                else
                {
                    ParentControl ctlParent = new ParentControl();
                    SetParentControl(ctlParent);
                    ctlParent.Initialize(appDescription.ParentHandleWnd, new ErrorControl(ApplicationTitle, inPanel: true, exception: error), null, appDescription.IsRunningInPanel);
                    _ctlParent.Show();
                }

                ReportLaunchPadWindowSize(appDescription);
            }
        }
        #endregion

        #region Property Window
        /// <summary>
        /// UI-less hosts return null rather than a NOT_SUPPORTED result. Waits without limit;
        /// errors are logged and rethrown.
        /// </summary>
        public CreatePropertyInfo CreatePropertiesWindow(IntPtr parentHandle)
        {
            try
            {
                if (_thread == null) //UI-less
                {
                    return null;
                }

                CreatePropertyInfo result = null;
                _thread.Perform(delegate { result = OnCreatePropertiesWindow(parentHandle); }).WaitFor(-1);
                return result;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                throw;
            }
        }

        /// <summary>
        /// Creates an appCommunication component that wraps IBlurCommandHander that the application may have provided as a part of the PropertyPage callback.
        /// This method may be called multiple times to re-create the HandlerChain and thus pick any new command handlers registered during various callbacks. (E.g. DoubleClick after LoadPropertyPage())
        /// </summary>
        public void CreateAppCommunicationComponent(CreateAppArgs appArgs)
        {
            // Pairs with CreateUserApplication. Before the app exists only the latest init action
            // is kept, replacing any earlier one. Nothing happens while _appCommunicationComponent
            // is null.
            lock (_communicationComponentLock)
            {
                if (_appCommunicationComponent != null)
                {
                    if (_applicationCreated)
                    {
                        Action initAction = _appCommunicationComponent.GetInitAction(appArgs);
                        initAction();
                    }
                    else
                    {
                        _communicationComponentCreateAction = _appCommunicationComponent.GetInitAction(appArgs);
                    }
                }
            }
        }

        private CreatePropertyInfo OnCreatePropertiesWindow(IntPtr parentHandle)
        {
            if (PropertyPageCallback.CreatePropertyPageCallback == null)
                return new CreatePropertyInfo(CreatePropertyStatus.NOT_SUPPORTED);

            Control ctl = PropertyPageCallback.CreatePropertyPageCallback();

            if (ctl == null)
                return new CreatePropertyInfo(CreatePropertyStatus.NOT_SUPPORTED);

            // multi time call
            if (PropertiesControl != null && !PropertiesControl.IsDisposed) // Discard previously created 
                PropertiesControl.Dispose();

            // The callback has already run, and any earlier page has been disposed, even when this
            // status check fails.
            if (_createPropertyStatus != CreatePropertyStatus.OK)
                return new CreatePropertyInfo(_createPropertyStatus);

            // create the parent
            PrepareFormForChildhood(ctl);

            ParentControl propertiesParent = new ParentControl();
            PropertiesControl = propertiesParent;
            propertiesParent.Initialize(parentHandle, ctl, null, false);

            // CreateControl creates the handle, so Show and the bounds below act on a real window.
            if (! PropertiesControl.Created)
                PropertiesControl.CreateControl();

            PropertiesControl.Show();

            if (!ctl.Visible) //make sure the child control is visible
                ctl.Show();

            // The size reported is that of the child inside the new parent.
            int height = propertiesParent.ChildControlBounds.Height;
            int width = propertiesParent.ChildControlBounds.Width;

            return new CreatePropertyInfo(CreatePropertyStatus.OK, height, width);
        }

        /// <summary>
        ///  send launchpad window height, width to scwindowless
        /// </summary>
        /// <param name="appDescription"></param>
        private void ReportLaunchPadWindowSize(ApplicationDescription appDescription)
        {
            try
            {
                if (_appStatus == ScAppStatus.scAppStatusAlreadyRunning || _appStatus == ScAppStatus.scAppStatusRunningOutOfPanel) // report if running in panel only
                {
                    return;
                }

                // Only apps started with IsStartedByBig and hosted in a ParentControl report their
                // size. Errors are logged and never thrown.
                if (appDescription.IsStartedByBig)
                {
                    ParentControl parentControl = _ctlParent as ParentControl;
                    if (parentControl != null)
                    {
                        uint height = (uint) parentControl.ChildControlBounds.Height;
                        uint width = (uint) parentControl.ChildControlBounds.Width;
                        string appDetails = string.Format("SC v{0} {1}", _appDescription.Version, _appDescription.ProgId);
                        _scTalkBack.SCAppStartupInfo((uint) _appStatus, (uint) _createPropertyStatus, height, width, appDetails);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Runs work on the app thread when there is one. Otherwise it runs on the caller's side
        /// under a shared SmartPrincipal. Returns true only when the work finished within
        /// timeoutMs. Timeout.Infinite (-1) waits without limit, and 0 queues the work without
        /// waiting, so 0 always returns false on the app-thread path.
        /// </summary>
        private bool DoWork(ApplicationThread.Work work, int timeoutMs)
        {
            try
            {
                if (_thread != null)
                {
                    var completion = _thread.Perform(work);
                    // The && short-circuits, so with timeoutMs 0 WaitFor is never called and a
                    // failure of the queued work is not seen here.
                    return timeoutMs != 0 && completion.WaitFor(timeoutMs);
                }
                else
                {
                    IPrincipal savedPrincipal = Thread.CurrentPrincipal;
                    try
                    {
                        if (_smartPrincipal == null)
                        {
                            SmartPrincipal newPrincipal = new SmartPrincipal(Thread.CurrentPrincipal);
                            // Two callers racing here may both build a principal; CompareExchange
                            // keeps only the first, so every later call uses the same instance.
                            Interlocked.CompareExchange(ref _smartPrincipal, newPrincipal, null);
                        }

                        // The previous principal is restored in the finally block, even when work
                        // throws.
                        Thread.CurrentPrincipal = _smartPrincipal;

                        if (timeoutMs == Timeout.Infinite)
                        {
                            // With an infinite timeout the work runs inline on the calling thread,
                            // so its exceptions reach the caller directly.
                            work();
                            return true;
                        }
                        else
                        {
                            // BeginInvoke runs the delegate on a thread-pool thread. On timeout
                            // the work keeps running and EndInvoke is never called, so an
                            // exception it throws later is never rethrown.
                            var asyncResult = work.BeginInvoke(null, null);
                            bool result = asyncResult.AsyncWaitHandle.WaitOne(timeoutMs, false);
                            if (result)
                            {
                                // EndInvoke rethrows what the work raised, so a failure surfaces
                                // only when the work finished within the timeout.
                                work.EndInvoke(asyncResult);
                            }
                            return result;
                        }
                    }
                    finally
                    {
                        Thread.CurrentPrincipal = savedPrincipal;
                    }
                }
            }
            finally
            {
            }
        }
    }
}
