using System;
using System.Collections.Generic;

namespace PrideMex.Hosting.Blur
{
    /// <summary>
    /// The communication component of an application hosted in a window: the service provider
    /// handed to the application as its BlurCookie. Once the application is created, the launch
    /// arguments are available from it.
    /// </summary>
    internal sealed class BlurProxy : MarshalByRefObject, IAppCommunicationComponent, IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public IServiceProvider GetServiceProvider()
        {
            return this;
        }

        public Action GetInitAction(CreateAppArgs args)
        {
            return () =>
            {
                lock (_services)
                {
                    _services[typeof(CreateAppArgs)] = args;
                }
            };
        }

        public object GetService(Type serviceType)
        {
            lock (_services)
            {
                object service;
                return _services.TryGetValue(serviceType, out service) ? service : null;
            }
        }
    }
}
