/*
 * Forwards calls to a helper service object by late binding, so the service's type need not be
 * known at compile time. A caller stores the object through WintrvHelperSvc. Each method then
 * looks up a public instance method of the same name on that object and invokes it by reflection.
 * If no object is set, or the call throws, the error is traced and the method returns 0, false or
 * null, or simply returns.
 */
namespace PrideMex.Hosting
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using PrideMex.Hosting.Service.WintrvService.Msg;

    public static class WintrvHelperSvcWrapper
    {
        /// <summary>
        /// The field is volatile, so a service set on one thread is seen by calls on others.
        /// Methods read it again after their null check, so a null stored in between ends in the
        /// caught-exception path.
        /// </summary>
        private static volatile object _service;

        public static object WintrvHelperSvc
        {
            get => _service;
            set => _service = value;
        }

        public static uint GetHttpProxyPort()
        {
            try
            {
                // The unboxing cast needs the service to return a boxed uint. Any other type
                // throws InvalidCastException, which is caught below and gives 0.
                return (_service == null) ? 0 :
                    (uint)_service.GetType().InvokeMember("GetHttpProxyPort", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetHttpProxyPort]", ex.ToString());
            }

            return 0;
        }

        public static uint GetHFNProxyPort()
        {
            if (_service == null)
            {
                return 0;
            }

            try
            {
                return (uint)_service.GetType().InvokeMember("GetHFNProxyPort", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetHFNProxyPort]", ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Arguments are passed by position, so the target needs a public method with this
        /// parameter order and compatible types. Otherwise InvokeMember throws and the call is only
        /// traced.
        /// </summary>
        public static void NotifyCreateOutOfPanelCompletion(string data, double userTime, int uiThreadId, int hwndSplash, int errorCode, string errorMessage)
        {
            if (_service == null)
            {
                return;
            }

            try
            {
                _service.GetType().InvokeMember("NotifyCreateOutOfPanelCompletion", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { data, userTime, uiThreadId, hwndSplash, errorCode, errorMessage });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.NotifyCreateOutOfPanelCompletion]", ex.ToString());
            }
        }
        
        public static void NotifyLegacyCustomStudyLaunchStatus(string progId, string publicBlob, string privateBlob, string installedVersionNumber, string lang, int luw, int isSharedDomain, int chartAcid, int errorCode, string errorMessage)
        {
            if (_service == null)
            {
                return;
            }

            try
            {
                _service.GetType().InvokeMember(
                    "NotifyLegacyCustomStudyLaunchStatus",
                    BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service,
                    new object[]
                    {progId, publicBlob, privateBlob, installedVersionNumber, lang, luw, isSharedDomain, chartAcid, errorCode, errorMessage});
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.NotifyLegacyCustomStudyLaunchStatus]", ex.ToString());
            }
        }

        public static void GetImageById(uint imageId, uint correlationId)
        {
            if (_service == null)
            {
                return;
            }

            try
            {
                // Whatever the service method returns is discarded.
                _service.GetType().InvokeMember("GetImageById", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { imageId, correlationId });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetImageById]", ex.ToString());
            }
        }

        public static void GetImageByIdBulk(uint[] imageIds, uint[] correlationIds)
        {
            if (_service == null)
            {
                return;
            }

            try
            {
                // Both arrays are passed as two separate arguments; they are not spread into the
                // argument list.
                _service.GetType().InvokeMember("GetImageByIdBulk", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { imageIds, correlationIds });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetImageByIdBulk]", ex.ToString());
            }
        }

        public static void DisplayMsg(string msg)
        {
            if (_service == null)
            {
                return;
            }

            try
            {
                _service.GetType().InvokeMember("DisplayMsg", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { msg });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.DisplayMsg]", ex.ToString());
            }
        }

        public static bool GetProxyInfo(out uint httpProxyPort, out uint hfnProxyPort, out uint secureProxyPort, out uint webSocketPort)
        {
            // The outputs are zeroed first because C# requires them to be assigned on every path.
            // A missing service or a failed lookup therefore leaves all four at 0.
            httpProxyPort = hfnProxyPort = secureProxyPort = webSocketPort = 0;

            if (_service == null)
            {
                return false;
            }

            try
            {
                // A typed delegate is bound instead of calling InvokeMember, so the out parameters
                // are written straight into this method's outputs. If GetMethod finds nothing, or
                // the signature differs, CreateDelegate throws and the catch returns false.
                GetProxyInfoDelegate dlg = (GetProxyInfoDelegate)Delegate.CreateDelegate(typeof(GetProxyInfoDelegate), _service, _service.GetType().GetMethod("GetProxyInfo", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance));
                return dlg(out httpProxyPort, out hfnProxyPort, out secureProxyPort, out webSocketPort);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetProxyInfo]", ex.ToString());
            }

            return false;
        }

        public static EnvironmentInfo GetEnvironmentInfo()
        {
            if (_service == null)
            {
                return null;
            }

            try
            {
                // The cast returns a null result unchanged. Any other type throws
                // InvalidCastException, which is caught below and yields null.
                return (EnvironmentInfo)_service.GetType().InvokeMember("GetEnvironmentInfo", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, _service, new object[] { });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[WintrvHelperSvcWrapper.GetEnvironmentInfo]", ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Must match the service's GetProxyInfo signature exactly, with four out uints and a bool
        /// result, for CreateDelegate to bind.
        /// </summary>
        private delegate bool GetProxyInfoDelegate(out uint httpProxyPort, out uint hfnProxyPort, out uint secureProxyPort, out uint webSocketPort);
    }
}
