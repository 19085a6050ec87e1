/*
 * Looks up services on an arbitrary wrapped object by calling its public instance
 * GetService(string) method through reflection, so the object needs no shared interface. A null
 * wrapped object, or any failure of the call, yields null; failures are written to trace and
 * standard error.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    public class ServiceProviderWrapper : MarshalByRefObjectNoLifetime
    {
        private readonly object _svcProvider;

        /// <summary>
        /// Gets the service provider object.
        /// </summary>
        /// <value>The service provider.</value>
        public object ServiceProvider
        {
            get { return _svcProvider; }
        }

        public ServiceProviderWrapper(object svcProvider)
        {
            _svcProvider = svcProvider;
        }

        public object GetService(string name)
        {
            if (_svcProvider == null)
                return null;

            object rc = null;
            try
            {
                // The name is bound at run time, so an object without a matching public GetService
                // throws here, and the catch turns that into null.
                rc = _svcProvider.GetType().InvokeMember(
                    "GetService",
                    BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance,
                    null,
                    _svcProvider,
                    new object[] { name });
            }
            catch(Exception ex)
            {
                Trace.WriteLine("[ServiceProviderWrapper.GetService]", ex.ToString());
                Console.Error.WriteLine("[ServiceProviderWrapper.GetService] -- {0}", ex);
            }

            return rc;
        }

    }
}
