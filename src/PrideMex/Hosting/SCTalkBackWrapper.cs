/*
 * Gives the hosted application a single object for reporting startup state back to its caller,
 * whichever way that caller reached it. The constructor resolves a talkback target and message-out
 * service in one of three ways: it uses an ISCTalkback passed in directly, queries a COM service
 * provider, or creates and connects its own ScAppService. Every report method calls the target by
 * name through reflection, does nothing when there is no target, and logs and swallows exceptions.
 * Dispose releases the ScAppService only when this wrapper created it.
 */
using System;
using System.Runtime.InteropServices;
using PrideMex.Util;
using PrideMex.Hosting.Interfaces;
using PrideMex.Hosting.Service.Messaging;

namespace PrideMex.Hosting {
    /// <summary>
    /// When hosting is launching on behalf of the Panel, all calls will come through the Panel,
    /// and the talkback will be passed in
    /// (see PanelApplicationContext ... SCLaunchApp(IProcessSCMessage processSCMessage,
    /// ISCTalkback svcProviderIn, string cookie)
    /// </summary>
    public sealed class SCTalkBackWrapper : IDisposable{
        /// <summary>
        /// Stays null for an out-of-panel launch with no service provider, and every report call
        /// then does nothing.
        /// </summary>
        private readonly object _target;

        /// <summary>
        /// Non-null only when the constructor created it; it is the only resource Dispose releases.
        /// </summary>
        private ScAppService _scAppService;
        public object SCTalkback {
            get { return _target; }
        }

        public object SCMessageOut {get; private set;}

        public object SvcProviderIn { get; private set; }

        internal EmbeddingHostAccess EmbeddingHostAccess {
            get { return _scAppService == null ? null : _scAppService.EmbeddingHostAccess; }
        }

        /// <summary>
        /// Called by Panel. No marshaling needed.
        /// </summary>
        public SCTalkBackWrapper(object svcProviderIn, IProcessSCMessage processSCMessage, string cookie)
            : this(svcProviderIn, processSCMessage, cookie, false) { }

        public SCTalkBackWrapper(object svcProviderIn, IProcessSCMessage processSCMessage, string cookie, bool isOutOfPanel) {
            if(svcProviderIn == null) {
                // With no provider given in panel mode, the wrapper creates and connects its own
                // service under the name cookie + ":AppService". It then looks up both services
                // from it.
                if (!isOutOfPanel) {
                    _scAppService = new ScAppService();
                    SvcProviderIn = _scAppService;
                    _scAppService.ProcessSCMessageIn = processSCMessage;
                    _scAppService.Connect(cookie + ":AppService");
                    SCMessageOut = _scAppService.GetService("IProcessSCMessage");
                    _target = _scAppService.GetService("ISCTalkback");
                }
            }
            else {
                if(svcProviderIn is ISCTalkback) {
                    _target = svcProviderIn; // Called by Panel
                    SvcProviderIn = svcProviderIn;
                }
                else {
                    // Goes round through the IUnknown pointer to get the object's managed wrapper.
                    // The Release call balances the reference count added by GetIUnknownForObject.
                    IntPtr p = Marshal.GetIUnknownForObject(svcProviderIn);
                    if(p != IntPtr.Zero) {
                        SvcProviderIn = Marshal.GetObjectForIUnknown(p);
                        Marshal.Release(p);
                        ServiceProviderWrapper spw = new ServiceProviderWrapper(SvcProviderIn);
                        SCMessageOut = spw.GetService("IProcessSCMessage");
                        _target = spw.GetService("ISCTalkback");
                    }
                }
            }
        }

        /// <summary>
        /// Takes effect only if the service provider implements ISCTalkBackEx. Any failure is
        /// logged and not rethrown.
        /// </summary>
        public void SetStatusDescription(string description) {
            try {
                ISCTalkBackEx talkbackEx = SvcProviderIn as ISCTalkBackEx;
                if (talkbackEx != null) {
                    talkbackEx.SetErrorDescription(description);
                }
            }
            catch(Exception ex) {
                Logger.LogException(ex);
            }
        }

        public void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version, string description) {
            // The description is set before the startup info is reported.
            SetStatusDescription(description);
            SCAppStartupInfo(appStatus, propertyPageStatus, height, width, version);
        }

        public void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version) {
            try {
                if (_target == null) {
                    return;
                }
                // Calls by name on the target's runtime type, so the argument count and types must
                // match the target's method. A mismatch is caught and logged like any other
                // failure.
                _target.GetType().InvokeMember("SCAppStartupInfo", 
                    System.Reflection.BindingFlags.Public| 
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    _target,
                    new object[] {
                        appStatus,
                        propertyPageStatus,
                        height,
                        width,
                        version});
            }
            catch(Exception ex) {
                Logger.LogException(ex);
            }
            finally {
            }
        }

        /// <summary>
        /// Same report, with two additional window handles passed through to the target.
        /// </summary>
        public void SCAppStartupInfo(uint appStatus, uint propertyPageStatus, uint height, uint width, string version,
            int hwndChildReparent, int hwndParentReparent) {
            try {
                if (_target == null) {
                    return;
                }
                _target.GetType().InvokeMember("SCAppStartupInfo", 
                    System.Reflection.BindingFlags.Public| 
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    _target,
                    new object[] {
                        appStatus,
                        propertyPageStatus,
                        height,
                        width,
                        version,
                        hwndChildReparent,
                        hwndParentReparent});
            }
            catch(Exception ex) {
                Logger.LogException(ex);
            }
            finally {
            }
        }

        public void SCWindowlessAppStartupInfo(uint appStatus, string version) {
            try {
                if (_target == null) {
                    return;
                }
                _target.GetType().InvokeMember("SCWindowlessAppStartupInfo", 
                    System.Reflection.BindingFlags.Public| 
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    _target,
                    new object[] {
                        appStatus,
                        version});
            }
            catch(Exception ex) {
                Logger.LogException(ex);
            }
            finally {
            }
        }

        public void SCWindowlessAppExceptionMessage(string exceptionMessage) {
            try {
                if (_target == null) {
                    return;
                }
                _target.GetType().InvokeMember("SCWindowlessAppExceptionMessage", 
                    System.Reflection.BindingFlags.Public| 
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    _target,
                    new object[] {
                        exceptionMessage});
            }
            catch(Exception ex) {
                Logger.LogException(ex);
            }
            finally {
            }
        }

        /// <summary>
        /// Nulls the field after disposing, so a second Dispose does nothing.
        /// </summary>
        public void Dispose() {
            if (_scAppService != null) {
                _scAppService.Dispose();
                _scAppService = null;
            }
        }
    }
}
