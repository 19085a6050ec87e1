/*
 * Runs an Office session: the constructor names a pipe, creates a policy manager bound to it,
 * starts the policy manager's app on that pipe and begins login monitoring. Login changes flow
 * from the monitor through OnUserLogin to the policy manager. Policy events flow back through
 * OnPolicyEvent, where they stop or verify running apps. Dispose destroys the app by pipe name.
 */
using System;
using System.Runtime.InteropServices;
using PrideMex.Util;
using System.IO.Pipes;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec;

namespace PrideMex.Hosting.Office.SessionMgr
{
    internal class PolicyEventArgs : EventArgs
    {
        public bool StopRunningApps { get;set;}
        public bool CheckRunningApps { get; set; }
    }

    internal partial class OfficeSessionController: IDisposable
    {

        //The well-known ProgId of policy mgr
        const string PolicyMgrProgId = "TALROTRO.APPPORTAL.CONTROLLER";

        readonly OfficeController _officeController;

        readonly UserLogginStatusMonitor _logginMonitor;
        readonly PolicyMgr _policyMgr;
        readonly string _pipename;

        public OfficeSessionController(OfficeController officeController)
        {
            _officeController = officeController;

            // The pipe name is made before the policy manager and the app are created, because
            // both take it.
            _pipename = GeneratePipeName();
            _policyMgr = new PolicyMgr(_pipename);
            _policyMgr.OnPolicyEvent += OnPolicyEvent;

            // A failure to start the app is logged but not thrown, so the controller is still
            // built and login monitoring still starts.
            try
            {
                _officeController.CreateBlurApp(OfficeSessionController.PolicyMgrProgId, "latest-installed", "", _pipename, null, CreateAppArgs.OfficeAppCreationFlags.Default);
            }
            catch(Exception e)
            {
                Logger.LogException(e);
            }

            _logginMonitor = new UserLogginStatusMonitor(this);
        }

        void OnUserLogin(bool login)
        {
            Logger.WriteLine(ILoggingLevel.Verbose, "Recieved user login event: " + login);
            _policyMgr.SessionEvent(login);
        }

        public void Dispose()
        {
            _officeController.DestroyOfficeApp(_pipename);

            if(_logginMonitor != null)
            {
                _logginMonitor.Dispose();
            }
        }

        /// <summary>
        /// When both flags are set, running apps are stopped before the check on running apps.
        /// </summary>
        void OnPolicyEvent(Object sender, PolicyEventArgs policy)
        {
            Logger.WriteLine(ILoggingLevel.Normal, "Recieved PolicyEvent event: StopRuning=" + policy.StopRunningApps + ", CheckRunning=" + policy.CheckRunningApps);

            if (policy.StopRunningApps)
            {
                _officeController.StopAppPortalApps();
            }
            if (policy.CheckRunningApps)
            {
                _officeController.VerifyRunningApps();
            }

        }

        /// <summary>
        /// Adds a new GUID in "B" format, 32 hex digits with hyphens inside braces, so each
        /// controller gets a distinct pipe name.
        /// </summary>
        string GeneratePipeName()
        {
            return "osc_" + Guid.NewGuid().ToString("B");
        }
    }
}
