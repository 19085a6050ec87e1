using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting.Remoting
{
    internal static class RemotingServer
    {
        public static void Initialize(IApplicationRepository repository)
        {
            try
            {
                _repository = repository;
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                AppDomain.CurrentDomain.TypeResolve += OnTypeResolve;

                RegisterChannel();
                RegisterLegacyChannel();
                RemotingConfiguration.RegisterWellKnownServiceType(
                    typeof (ServiceProvider),
                    "RemoteServices.rem",
                    WellKnownObjectMode.Singleton);
                _repository.MetadataRefreshed += MetadataCache.OnMetadataRefreshed;
                using (var h = new EventWaitHandle(false, EventResetMode.ManualReset, "blpsmarthost-remoting-started"))
                {
                    h.Set();
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
        // This is a hack to work around a .NET Framework deficiency. When a MarshalByRefObject
        // is deserialized, it needs to assign an ObjRef on the client side. This causes a
        // lock to be taken out, which violates CAS policy for an AppDomain with partial trust
        // (this is true of all AD's with an explicit policy), because the way the process works,
        // the trust is taken from the *client* AppDomain and assigned to the one in the host.
        // So we need to use a Context so that the demand is taken from the *target* AppDomain.
        private static readonly ExecutionContext _context = ExecutionContext.Capture();

        // This needs to be set to a non-zero value because if two processes have the same port
        // name, then requests will be routed randomly between the two servers, even if the
        // client's process also has the same name
        private static int GetSessionId()
        {
            try
            {
                return Process.GetCurrentProcess().SessionId;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return 0;
        }

        private static void RegisterChannel()
        {
            var props = new ListDictionary();
            var portName = string.Format("PrideMex.{0}", GetSessionId());
            props["name"] = portName;
            props["portName"] = portName;
            props["exclusiveAddressUse"] = false;
            props["priority"] = "0";
            props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            ChannelServices.RegisterChannel(new IpcChannel(props, null, null), false);
        }
        private static void RegisterLegacyChannel()
        {
            try
            {
                var props = new ListDictionary();
                props["name"] = "PrideMex";
                props["portName"] = "PrideMex";
                props["exclusiveAddressUse"] = false;
                props["priority"] = "1";
                props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                ChannelServices.RegisterChannel(new IpcChannel(props, null, null), false);
            }
            catch (Exception ex)
            {
                var info = new ListDictionary();
                info["Message"] = "Failed to register IPC Channel";
                info["PortName"] = "PrideMex";
                info["Exception"] = ex.ToString();

                Logger.WriteLine(LoggingLevel.Warning, info);
            }
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (!args.Name.StartsWith(RemoteServicesAssembly, StringComparison.OrdinalIgnoreCase))
            {
                // We don't down-level, nor do we resolve anything else
                return null;
            }
            var result = (Assembly)null;
            ContextCallback fn = (object ignored) => { result = LoadFromArgs(args); };
            ExecutionContext.Run(_context.CreateCopy(), fn, null);
            return result;
        }
        private static Assembly OnTypeResolve(object sender, ResolveEventArgs args)
        {
            return Assembly.GetExecutingAssembly();
        }
        private static Assembly LoadFromArgs(ResolveEventArgs args)
        {
            try
            {
                var name = new AssemblyName(args.Name);
                var time = WinTrvTime.Now;
                var descrip = _repository.GetMatchingAppDescription(name.Name, name.Version);
                if (descrip == null)
                {
                    return null;
                }
                if (descrip.IsDevApp)
                {
                    return Assembly.LoadFile(Path.Combine(descrip.LocalDirectory, name.Name + ".dll"));
                }
                var resolver = AssemblyResolver.Create(_repository, descrip, BackgroundInvoker.Direct);
                _repository.SetLastAccessDate(descrip.ApplicationId, descrip.VersionId, time);
                return resolver.Resolve(args);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                return null;
            }
        }
        private class ServiceProvider : MarshalByRefObject, IServiceProvider
        {
            #region IServiceProvider Members

            public object GetService(Type serviceType)
            {
                if (!serviceType.Assembly.FullName.StartsWith(RemoteServicesAssembly, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                return Activator.CreateInstance(serviceType);
            }

            #endregion
        }
        // The plug-ins the server resolves, and the only ones whose types it creates.
        private const string RemoteServicesAssembly = "PrideMex.RemoteServices";
        private static IApplicationRepository _repository;
    }
}
