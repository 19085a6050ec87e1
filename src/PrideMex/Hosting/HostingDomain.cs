/*
 * Creates and owns a child application domain and drives it through a DomainProxy built inside
 * that domain. One constructor creates the domain with MyComputer zone evidence; the other creates
 * a sandbox with a permission set and a list of full-trust strong names. Both then run InitDomain,
 * which fills the domain's data slots and creates the proxy with the logger sink and helper
 * service. InitDomain then runs the proxy's startup code. RunInstall and LoadAssembly cross into
 * the domain through that proxy, and Dispose runs its shutdown code before unloading the domain,
 * either synchronously or through DomainUnloadThread.
 */
using System;
using System.Configuration.Install;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;

using PrideMex.Util;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Net;

namespace PrideMex.Hosting
{
    public sealed class HostingDomain : ICustomInstallerHost, IDisposable
    {
        private readonly AppDomain _domain;
        private DomainProxy _domainProxy;

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        public HostingDomain( AppDomainSetup setupInfo, bool isSharable, bool isUILess, bool getEnv, bool isPermanent, string logSource = null )
        {
           Evidence evidence = new Evidence();
           evidence.AddHost(new Zone(SecurityZone.MyComputer));
           // The friendly name comes from setupInfo.ApplicationName, which ToString and the unload
           // log message later report.
           _domain = AppDomain.CreateDomain( setupInfo.ApplicationName, evidence, setupInfo );
           
           InitDomain(isPermanent, isSharable, isUILess, getEnv, logSource);
        }

        public HostingDomain(AppDomainSetup setupInfo, bool isSharable, bool isUILess, bool getEnv, bool isPermanent, PermissionSet permSet, System.Security.Policy.StrongName[] fullTrustAsms, string logSource = null)
        {
            // Print
            StringBuilder sb = new StringBuilder("Creating .net 4.0 sandboxed appDomain - ").Append(setupInfo.ApplicationName);
            sb.AppendLine().AppendLine("FullTrust assemblies:");
            // fullTrustAsms must not be null, because it is enumerated for logging before the
            // domain exists.
            foreach (System.Security.Policy.StrongName sn in fullTrustAsms)
            {
                sb.AppendLine(String.Format("  {0}, Version={1}", sn.Name, sn.Version));
            }
            Logger.WriteLine(ILoggingLevel.DETAIL, sb.ToString());

            // Code in this domain gets permSet, while the listed strong-named assemblies get full
            // trust; no evidence is passed.
            _domain = AppDomain.CreateDomain(setupInfo.ApplicationName, null, setupInfo, permSet, fullTrustAsms);
                
            InitDomain(isPermanent, isSharable, isUILess, getEnv, logSource);
        }
        public bool IsPermanent { get; private set; }

        public bool RunInstall( String assembly, String applicationPrivateBase, bool install )
        {
            return _domainProxy.RunInstall( assembly, applicationPrivateBase, install );
        }

        public void LoadAssembly(String assembly)
        {
            _domainProxy.LoadAssembly(assembly);
        }

        public Object CreateInstanceAndUnwrap(Type proxyType, Object[] args)
        {
            // Creates proxyType inside the child domain, allowing non-public constructors, and
            // returns the unwrapped result.
            return _domain.CreateInstanceAndUnwrap(proxyType.Assembly.FullName, proxyType.ToString(), false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null, null, null);
        }

        public void MarshalStartupData()
        {
            // The terminal serial number is cast to int before being marshalled into the domain.
            new ApiSerialNumberMarshaller( (int)ConfigSettings.Instance.UserTerminal.Terminal.SerialNumber).MarshalToDomain( _domain );
        }

        private void InitDomain( bool isPermanent, bool isSharable, bool isUILess, bool getEnv, string logSource )
        {
            // IsPermanent is only recorded here for callers to read.
            IsPermanent = isPermanent;           
            _domain.SetData("{057D143D-79AB-4cdc-A36A-D76C838F3058}", isSharable);

            if (getEnv)
            {
                Service.WintrvService.Msg.EnvironmentInfo info = WintrvHelperSvcWrapper.GetEnvironmentInfo();
                if (info != null)
                {
                    // The port is also stored, cast to uint, in the host's ConfigSettings.
                    ConfigSettings.Instance.SetProxyPort((uint)info.proxyInfo.hfnProxyPort);
                    _domain.SetData("{49D564C4-034C-4f01-B9AF-B62C84B6010B}", new Uri("http://127.0.0.1:" + info.proxyInfo.httpProxyPort.ToString()));
                    _domain.SetData("{8A5A1626-8743-4414-BDE6-6C47C42DB436}", new Uri("http://127.0.0.1:" + info.proxyInfo.hfnProxyPort.ToString()));
                    _domain.SetData("{63A79377-BF48-4BC5-9DD9-DE220740BFDA}", new Uri("ws://127.0.0.1:"+info.proxyInfo.webSocketPort.ToString()));
                    _domain.SetData("{14796722-BA28-42F1-8EDE-6956B4E7EDB8}", info.downloadDirectory);
                }
            }

            if (isUILess)
            {
                _domain.SetData(".appDomain", "disable");
            }
            // Called after SetProxyPort, so any port set above is already in ConfigSettings when
            // it is marshalled.
            ConfigSettings.Instance.MarshalToDomain(_domain);

            //crate our trustedinner proxy inside the new domain.
            _domainProxy = (DomainProxy)_domain.CreateInstanceAndUnwrap(typeof(DomainProxy).Assembly.FullName, typeof(DomainProxy).FullName, false, BindingFlags.Instance | BindingFlags.Public, null, new object[] { Logger.LoggerSink, WintrvHelperSvcWrapper.WintrvHelperSvc }, null, null, null);

            //tell the trusted domain to do something on startup
            _domainProxy.StartupCode(isUILess, HostingController.StartupMainData, logSource);
        }

        /// <summary>
        /// The declarative full-trust Assert on the class covers the proxy's members, so stack
        /// walks stop at them instead of reaching less trusted callers.
        /// </summary>
        [PermissionSet(SecurityAction.Assert, Name= "FullTrust" )]

        internal sealed class DomainProxy : MarshalByRefObjectNoLifetime
        {
            /// <summary>
            /// This constructor runs inside the child domain, so these static assignments set that
            /// domain's logger sink and helper service, not the host's.
            /// </summary>
            public DomainProxy(LoggerSink loggerSink, Object wintrvHelperSvc )
            {
                
                Logger.LoggerSink = loggerSink;

                WintrvHelperSvcWrapper.WintrvHelperSvc = wintrvHelperSvc;


            }
            internal void StartupCode( bool isUILess, StartupMainData startupMainData, string logSource )
            {
                // Adds the handler in the child domain; ShutdownCode removes the same delegate
                // before unload.
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(UnhandledExceptions.Domain_UnhandledException);

                // App Domains share SOME - not all - static state; dso expects its appdomain loggerSink to be
                // accessible by both its appdomains, so copy the sink object.
                AppDomain.CurrentDomain.SetData( "{BA210078-80DE-434d-A538-910C51E20071}",
                                                 Logger.LoggerSink );

                // Now that the sink is set up, the handleCallback object can be smuggled into the same domain
                AppDomain.CurrentDomain.SetData("{C8E63967-5701-4e4b-A968-B1F227BD9973}", new HandleCallbackImpl());

                // Statics are per domain, so the host's startup data is copied into this domain's
                // field.
                HostingController.StartupMainData = startupMainData;

                // Clearing first means Trace output in this domain goes only to
                // ApplicationTraceListener.
                System.Diagnostics.Trace.Listeners.Clear();
                System.Diagnostics.Trace.Listeners.Add(new PrideMex.Util.ApplicationTraceListener(logSource));

                // Domains with a UI also get app info, the GO callback holder, and HTTP settings.
                // The HTTP settings skip the 100-continue handshake, allow up to 4 connections per
                // endpoint, and use an empty default proxy.
                if (!isUILess)
                {
                    AppDomain.CurrentDomain.SetData(APIAppInfoData.API_DATA_SLOT_KEY, new APIAppInfoData());
                    AppDomain.CurrentDomain.SetData("{78238393-6873-4ccb-82CB-0DBCD52E572C}", new HandleGOCallbackImpl());
                    //for performance: don't send 100-continue requests for httppost
                    ServicePointManager.Expect100Continue = false;
                    //for performance: paralleling download connection from DM host ADs.
                    ServicePointManager.DefaultConnectionLimit = 4;
                    //for performance it may be helpful to explicitly get the value once on the main thread than to let
                    //the threads interupt us every time. 
                    WebRequest.DefaultWebProxy = GlobalProxySelection.GetEmptyWebProxy();
                }
            }

            internal void ShutdownCode()
            {
                AppDomain.CurrentDomain.UnhandledException -=
                    new UnhandledExceptionEventHandler(UnhandledExceptions.Domain_UnhandledException);
            }

            internal bool RunInstall(String assembly, String applicationPrivateBase, bool install )
            {
                // A null or empty base returns false without touching the assembly.
                if ( applicationPrivateBase == null || applicationPrivateBase.Length == 0 )
                {
                    return false; // uninstall cannot be done without knowing the application base / installer path
                }

                // For example, a base of C:\apps\x with Foo.dll gives C:\apps\x\Foo.dll.
                String path = Path.Combine(applicationPrivateBase, assembly);

                //only do the install if the file contains an installer
                try
                {
                    // The assembly is loaded by its simple name with the extension stripped, then
                    // checked for installability. Any failure in either step returns false, so
                    // only assemblies that contain installers go on.
                    System.Reflection.Assembly asm = System.Reflection.Assembly.Load(System.IO.Path.GetFileNameWithoutExtension(assembly));
                    AssemblyInstaller.CheckIfInstallable(path);
                }
                catch (Exception)
                {
                    return false;
                }	
				// These arguments give an empty log file name and turn off console logging.
				AssemblyInstaller installer = new AssemblyInstaller( path, new string[]{ "/logfile=", "/logtoconsole=false" } );
                // A fresh state dictionary is passed to Install or Uninstall and discarded
                // afterwards.
                System.Collections.IDictionary dictionary = new System.Collections.Hashtable();
                if (install)
                {
                    installer.Install(dictionary);
                }
                else
                {
                    installer.Uninstall(dictionary);
                }
                // True means Install or Uninstall ran; exceptions they throw propagate to the
                // caller.
                return true;
            }
            internal void LoadAssembly(String assembly)
            {
                try
                {
                    // Null or empty names are ignored.
                    if (String.IsNullOrEmpty(assembly)) return;
                    System.Reflection.Assembly asm = System.Reflection.Assembly.Load(assembly);
                    AssemblyName[] referencedAssemblies = asm.GetReferencedAssemblies();
                    // Each referenced assembly is loaded eagerly; one that fails is logged and the
                    // rest are still tried.
                    foreach (AssemblyName assemblyName in referencedAssemblies)
                    {
                        try
                        {
                            System.Reflection.Assembly.Load(assemblyName);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure to load the main assembly is logged, not thrown.
                    Logger.LogException(ex);
                }
            }
        }
        #region util functions

        public void Dispose(bool sync)
        {
            try
            {
                if (_domainProxy != null)
                {
                    _domainProxy.ShutdownCode();
                }
            }
            finally
            {
                // Being in finally, the unload happens even if ShutdownCode throws.
                if (sync)
                {
                    // The name is read before Unload, since the domain cannot be queried
                    // afterwards.
                    String str = String.Format("Domain unloaded synchronously: {0}", _domain.FriendlyName);
                    AppDomain.Unload(_domain);
                    Logger.WriteLine(ILoggingLevel.DETAIL, str);
                }
                else
                {
                    // Asynchronous path: the background thread unloads the domain later and logs
                    // its name itself.
                    DomainUnloadThread.Instance.QueueUnload(_domain);
                }
            }
        }

        public override string ToString()
        {
            return _domain.FriendlyName;
        }

        public void Dispose()
        {
            // The IDisposable path always unloads synchronously.
            Dispose(true);
        }

        public void ReportCasSecurityInfo()
        {
            if (_domain == null)
            {
                return;
            }
            System.Type type = typeof(CasUtilReport);
            // CasUtilReport is created inside the child domain, so its report describes that
            // domain's security, not the host's.
            CasUtilReport casUtilReport = (CasUtilReport)_domain.CreateInstanceAndUnwrap(type.Assembly.FullName, type.FullName);
            casUtilReport.ReportCurrentAppDomainSecurityInfo();
        }

        #endregion
    }
}
