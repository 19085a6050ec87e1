/*
 * Runs a user application in the current process without a window. The constructor captures the
 * caller's principal, a cookie string and the input properties, and builds an OfficeProxy as its
 * communication component. CreateApplication then does the following under that principal: it gets
 * the service provider from the proxy, builds an assembly resolver, publishes a read-only property
 * dictionary to ApplicationState, calls the application's entry method with the service provider,
 * and records launch timing. Dispose releases the resolver that CreateApplication made and raises
 * Closed if SetAppInitArgs or the setter supplied one. Failures while reporting statistics are
 * only logged, while creation failures are logged and rethrown.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using PrideMex.Hosting.Blur;
using PrideMex.Util.Deployment;
using PrideMex.Util;

using PrideMex.Hosting.Sandbox.Schemas;
using PrideMex.Hosting.Sandbox;


namespace PrideMex.Hosting.Office
{
    /// <summary>
    /// Asserts the FullTrust permission set for the class's methods, so permission demands made by
    /// code they call are satisfied at this frame instead of walking on to the callers.
    /// </summary>
    [SecuritySafeCritical]
    [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
    internal class OfficeUiLessHost : MarshalByRefObjectNoLifetime, IApplicationHost
    {
        /// <summary>
        /// Wraps the constructing thread's principal once. CreateApplication reapplies it through
        /// SetPrincipal, so creation uses this identity rather than the calling thread's.
        /// </summary>
        private readonly IPrincipal _principal;
        private readonly IApplicationRepository _repository;
        private readonly string _applicationCookie;
        /// <summary>
        /// Also kept as a Guid, so CreateApplication can set it as the trace activity id.
        /// </summary>
        private readonly Guid _applicationCookieGuid;

        /// <summary>
        /// The constructor replaces this with the caller's InputProperties. InitializeInProps
        /// copies every key from it into the published dictionary.
        /// </summary>
        private readonly IDictionary _inputPropertiesEx = new Hashtable();
        /// <summary>
        /// Stays null until CreateApplication runs, which is why Dispose checks it before
        /// disposing.
        /// </summary>
        private AssemblyResolver _assemblyResolver;
        /// <summary>
        /// Started only on the first CreateApplication call, so a repeated call measures its total
        /// from that first start.
        /// </summary>
        private JaltetraStopwatch _stopWatchCreateScApp;
        private readonly string _pipeName;
        private readonly string _routerEndPointName;
        /// <summary>
        /// Supplies the service provider handed to the user entry point, and the init action run by
        /// CreateAppCommunicationComponent.
        /// </summary>
        private readonly IAppCommunicationComponent _appCommunicationComponent;
        
        public OfficeUiLessHost(ApplicationDescription appDescription, IApplicationRepository applicationRepository, CreateAppArgs appArgs, Guid applicationCookieGuid)
        {
            _applicationCookieGuid = applicationCookieGuid;
            // The "B" format wraps the GUID in braces, as {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx};
            // this string is what OfficeProxy and ApplicationCookie receive.
            _applicationCookie = _applicationCookieGuid.ToString("B");
            _repository = applicationRepository;
            _principal = new SmartPrincipal(Thread.CurrentPrincipal);

            // The as casts leave these fields null when a key is missing or holds a value that is
            // not a string.
            _pipeName = appArgs.InputProperties["RouterPipeName"] as string;
            _routerEndPointName = appArgs.InputProperties["RouterEndPointName"] as string;
            _inputPropertiesEx = appArgs.InputProperties;
            // ApplicationCookie reads _applicationCookie, so that field must be assigned above
            // before the proxy is built.
            _appCommunicationComponent = new OfficeProxy(ApplicationCookie, appArgs, appDescription);
        }
        public string ApplicationCookie
        {
            get { return _applicationCookie; }
        }

        public CrossAppDomainEventProxy Closed { get; set; }

        public void Dispose()
        {
            // Exceptions are logged and not rethrown. If the resolver's Dispose throws, Closed is
            // not raised.
            try
            {
                if (_assemblyResolver != null)
                {
                    _assemblyResolver.Dispose();
                }
                FireClosed(this, EventArgs.Empty);
 
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// called by the local IpcProxy
        /// </summary>
        /// <param name="appDescription"></param>
        /// <param name="streaming"></param>
        /// <param name="timeout"></param>
        /// <param name="userTime">
        /// Current time of the smart client manager machine as know by the client. This is used to update the last launched time for ranking.
        /// </param>
        public void CreateApplication(ApplicationDescription appDescription, bool streaming, int timeout, DateTime userTime)
        {
            // The body runs inside a SetPrincipal scope built from the captured principal, and the
            // scope ends when the using block exits, including on exception.
            using (new SetPrincipal(_principal))
            {
                // Tags traces from this call with the application's cookie GUID so they can be
                // correlated with it.
                Trace.CorrelationManager.ActivityId = _applicationCookieGuid;
                try
                {
                    if (_stopWatchCreateScApp == null)
                    {
                        _stopWatchCreateScApp = JaltetraStopwatch.StartNew();
                    }

                    JaltetraStopwatch stopwatch = JaltetraStopwatch.StartNew();
                    // Fetched first because both the published properties (under BlurCookie) and
                    // the entry-point call receive it.
                    IServiceProvider cookie = _appCommunicationComponent.GetServiceProvider();
                    DateTime start = DateTime.Now;
                    // The resolver must exist before CreateUserApplication, which loads the main
                    // assembly through it.
                    _assemblyResolver = AssemblyResolver.Create(_repository, appDescription, BackgroundInvoker.Direct);
                    // Published before the entry point runs, so the application can read its
                    // properties during start-up.
                    ApplicationState.SetData("InputProperties", InitializeInProps(appDescription, cookie));
                    CreateUserApplication(appDescription, cookie);
                    // Reached only after the entry method returned without throwing.
                    _assemblyResolver.SetApplicationReady();
                    stopwatch.Stop("CreateUserApplication");
                    // Reporting has its own try, so a failure to log or record the hit is logged
                    // and does not fail a launch that already succeeded.
                    try
                    {
                        // Milliseconds since start as a double, such as 1234.7; the (int) and
                        // (uint) casts below truncate that to 1234.
                        double duration = (DateTime.Now - start).TotalMilliseconds;
                        // Produces a line of the form HITS|<ProgId>|Launch=<ms>|Version=<version>.
                        Logger.WriteStats(string.Format("HITS|{0}|Launch={1}|Version={2}",
                                                        appDescription.ProgId, duration, appDescription.Version));
                        AppLaunchProfiler.Report(appDescription.ProgId, IntPtr.Zero, (int)duration);
                        _repository.ReportHit(appDescription.ApplicationId, (uint)duration, appDescription.ProgId,
                                              appDescription.Version.ToString(),
                                              appDescription.LaunchMode, appDescription.IsDevApp);
                        // Stores the caller-supplied userTime, not the local clock, as this
                        // version's last access date.
                        _repository.SetLastAccessDate(appDescription.ApplicationId, appDescription.VersionId, userTime);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }

                    // Runs only when creation succeeded; an exception skips stopping the total
                    // timer.
                    _stopWatchCreateScApp.Stop("Total: CreateApplication");
                }
                
                catch (Exception ex)
                {
                    // Collects the launch inputs and the exception text as key-value pairs for one
                    // error-level log entry.
                    IDictionary dict = new ListDictionary();

                    dict["ApplicationId"] = appDescription.ApplicationId;
                    dict["VersionId"] = appDescription.VersionId;
                    dict["LocalDirectory"] = appDescription.LocalDirectory;
                    dict["MainAssembly"] = appDescription.MainAssembly;
                    dict["MainClass"] = appDescription.MainClass;
                    dict["ParentHandleWnd"] = appDescription.ParentHandleWnd;
                    dict["timeout"] = timeout;
                    dict["Exception"] = ex.ToString();
                    Logger.WriteLine(LoggingLevel.Error, dict);

                    // A bare throw rethrows the original exception with its stack trace intact.
                    throw;
                }
            }
        }


        public void SetAppInitArgs(object[,] additionalArgs, object svcProviderIn, ProcessSCMessageWrapper processSCMessageWrapper, CrossAppDomainEventProxy closed)
        {
            // Stored so that FireClosed can raise it from Dispose.
            Closed = closed;
        }

        /// <summary>
        /// Not used/
        /// </summary>
        /// <param name="appDescription"></param>
        /// <param name="error"></param>
        public void DisplayError(ApplicationDescription appDescription, Exception error)
        {
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="parentHandle"></param>
        /// <returns></returns>
        public CreatePropertyInfo CreatePropertiesWindow(IntPtr parentHandle)
        {
            return null;
        }

        #region Helper Methods

        /// <summary>
        /// create an app communication component to return the IServiceprovider
        /// we need to call this in UILess Host, because the logic to register the IPC channel
        /// is in appcommunication component class (there is other places calling it as well)
        /// </summary>
        /// <param name="appArgs"></param>
        public void CreateAppCommunicationComponent(CreateAppArgs appArgs)
        {
            // The init action is fetched and invoked at once, on the calling thread.
            _appCommunicationComponent.GetInitAction(appArgs).Invoke();
        }


        private void FireClosed(object sender, EventArgs e)
        {

            // Does nothing when no Closed proxy was set.
            if (Closed != null)
            {
                Closed.FireEvent(sender, e);
            }
        }

       private void CreateUserApplication(ApplicationDescription appDescription, object cookie)
        {
            // Loads through the resolver created in CreateApplication, so this must run after
            // AssemblyResolver.Create.
            Assembly mainAssembly = _assemblyResolver.LoadMainAssembly();
            Int32 entryToken = appDescription.EntryToken;
            // A zero token selects lookup by class name through reflection. Any other value is
            // treated as the metadata token of the entry method in the main assembly's first
            // module.
            if (entryToken == 0)   //Reflection based RegisterFactory discovery
            {
                Logger.WriteLine(LoggingLevel.Warn, "Failed to load BlurApplication using metadata token. Failing back to reflection based discovery.");
                // Passing true makes GetType throw when MainClass is not found, instead of
                // returning null.
                Type mainClassType = mainAssembly.GetType(appDescription.MainClass, true);
                object[] parameters = new object[] { cookie };
                Type[] types = new Type[] { typeof(object) };
                // Only a public static RegisterFactory taking exactly one object parameter
                // matches; other overloads are not considered.
                MethodInfo methodInfo = mainClassType.GetMethod("RegisterFactory",
                    BindingFlags.Public | BindingFlags.Static, null, types, null);
                if (methodInfo == null)
                {
                    throw new ApplicationException("No valid method found during application creation.");
                }
                else
                {
                    methodInfo.Invoke(null, BindingFlags.CreateInstance | BindingFlags.Static, null, parameters, null);
                }
            }
            else
            {
                // Metadata tokens are scoped to a module, so the token is resolved against the
                // first module of the main assembly.
                var module = mainAssembly.GetModules()[0].ModuleHandle;
                var methodBase = MethodBase.GetMethodFromHandle(module.GetRuntimeMethodHandleFromMetadataToken(entryToken));
                // Invoked as a static method with the service provider as its only argument. An
                // exception thrown inside it arrives wrapped in TargetInvocationException.
                methodBase.Invoke(null, new object[] { cookie });
            }

        }

        private IDictionary InitializeInProps(ApplicationDescription appDescription, object cookie)
        {
            // Keys are written in three stages: descriptor values first, then every caller input
            // property, then host settings. The last write wins, so an input key such as AppId
            // replaces the descriptor's value, while an input WebServiceRoot is replaced by the
            // host's.
            IDictionary inprops = new Hashtable(25);
            inprops["SmartClientVersion"] = GetType().Assembly.GetName().Version;
            inprops["AppId"] = appDescription.ApplicationId;
            inprops["VersionId"] = appDescription.VersionId;
            inprops["AppVersion"] = appDescription.Version.ToString();
            inprops["AppReleaseType"] = appDescription.ReleaseType.ToString();
            inprops["ApplicationName"] = appDescription.Name;
           
            inprops["Application.LaunchMode"] = appDescription.LaunchMode;
            inprops["ApplicationDirectory"] = appDescription.LocalDirectory;
            inprops["IsCitrixOrBBACitrixEnvironment"] = ConfigSettings.Instance.IsBBACitrixEnvironment;
            inprops["IsStreamingEnvironment"] = false;
            // Copies each caller key unchanged, overwriting any entry of the same name written
            // above, including IsStreamingEnvironment.
            foreach (string key in _inputPropertiesEx.Keys)
            {
                inprops[key] = _inputPropertiesEx[key];
            }

            // We want to be able to override the original astraea urls
            inprops["WebServiceRoot"] = WebServiceUrl.Root;
            inprops["WebServiceRootAndPrefix"] = WebServiceUrl.GetUrl(string.Empty);
            inprops["Proxy"] = WebServiceUrl.Proxy;

            // Only store Terminal Data not required to use current user files
            inprops["Terminal.FirmId"] = ConfigSettings.Instance.UserTerminal.Terminal.FirmId;
            inprops["Terminal.Sid"] = ConfigSettings.Instance.UserTerminal.Terminal.Sid;
            inprops["Terminal.SidInstance"] = ConfigSettings.Instance.UserTerminal.Terminal.SidInstance;
            inprops["Terminal.SerialNumber"] = ConfigSettings.Instance.UserTerminal.Terminal.SerialNumber;
            //Save testing information
            inprops["User.FirmId"] = ConfigSettings.Instance.UserTerminal.User.FirmId;
            inprops["User.Sid"] = ConfigSettings.Instance.UserTerminal.User.Sid;
            inprops["User.SidInstance"] = ConfigSettings.Instance.UserTerminal.User.SidInstance;
            inprops["User.Uuid"] = ConfigSettings.Instance.UserTerminal.User.Uuid;
            // Log level
            inprops["LogLevel"] = ConfigSettings.Instance.LogLevel;
          
            // These flags and the cookie are set last, so no input property can override them.
            inprops["WaitForPipeErrorCode"] = true;
            inprops["CsPipeClient"] = appDescription.CustomStudySupportsPipeClient;
            inprops["BlurEnabled"] = true;
            inprops["BlurCookie"] = cookie;
            // Returned wrapped in ReadOnlyDictionary rather than as the Hashtable that was built.
            return new ReadOnlyDictionary(inprops);
        }
        #endregion
    }
}
