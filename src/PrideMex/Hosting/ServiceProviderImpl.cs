using System;
using System.Collections;
using PrideMex.Util;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace PrideMex.Hosting
{
    /// <summary>
    /// This class is responsible for creating and hosting the services that will be available
    /// to widgets inside of the host app domain.
    /// </summary>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public sealed class ServiceProviderImpl : MarshalByRefObjectNoLifetime, ISCServiceProvider, IDisposable
    {
        /// <summary>
        /// Key for the args collection.
        /// Used to get a GUID where the caller (the custodian) can find the object referenced
        /// by this MarshalByRefObject.
        /// </summary>
        [ComVisible(false)]
        public static string InitializationArgsKey
        {
            // Fixed key; it must match whatever reads the initialization args.
            get { return "{BD9194E4-A511-4184-909C-C67326D992A7}"; }
        }

        #region Public members

        #region ProcessScMessageIn

        /// <summary>
        /// Gets the process sc message in object.
        /// </summary>
        /// <value>The process sc message in.</value>
        /// <remarks>Note: this method is invoked "remoting style" - (via proxy) but AppDomain host challenges
        /// our careful management of the marshalByRefObjectNoLifetime Services .. we are passed back
        /// an ObjRef structure which can be marshalled into any AppDomain (presumably had we expected
        /// this we could have overridden InitializeLifetimeService to return a ILease with RenewOnCallTime == TimeSpan.Zero,
        /// but what can you do at this point?).
        /// </remarks>
        public ProcessSCMessageIn ProcessScMessage
        {
            get { return _processScMessage; }
        }

        #endregion
 
        #region ISCServiceProvider

        /// <summary>
        /// Returns the host service with the given name. Only the IProcessSCMessage
        /// service is provided.
        /// </summary>
        /// <param name="serviceName">Name of the host service requested.</param>
        /// <returns>
        /// The ProcessSCMessageIn object for IProcessSCMessage; otherwise null.
        /// </returns>
        /// <seealso cref="IProcessSCMessage"/>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetService(string serviceName)
        {
            // Same instance for every request; null for any other name.
            return (serviceName == "IProcessSCMessage")
                 ? _processScMessage
                 : null;
        }

        [SuppressMessage("Microsoft.Security", "CA2123"),
        SuppressMessage("Microsoft.Usage", "CA2236", Justification="The supplied twodimensional array is defined by SVM - and we should write it through to Smartclient.resx")]
        public static object[,] PreProcessMessages(object[,] additionalArgs)
        {
            // Null input is treated as zero rows, giving an empty result.
            if (additionalArgs == null)
                additionalArgs = new object[0, 2];

            int cnt = additionalArgs.GetLength(0);
            var args = new ArrayList(cnt);

            // Crack the message, build an SCMessage object if possible
            // keep track of it only if that succeeds
            for (int i = 0; i < cnt; i++)
            {
                try
                {
                    // Column 0 is the header and column 1 the payload; a row that fails the casts
                    // or parsing is logged and left out.
                    args.Add(new SCMessage((byte[])additionalArgs[i, 0], (byte[])additionalArgs[i, 1]));
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }

            // Output rows hold subject, headers and payload; with 3 input rows and 1 bad one the
            // result is 2 by 3.
            var list = new object[args.Count, 3];
            for (int i = 0; i < args.Count; i++)
            {
                var scMessage = (SCMessage)args[i];
                list[i, 0] = scMessage.Subject;
                list[i, 1] = scMessage.Headers;
                list[i, 2] = scMessage.Payload;
            }
            return list;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Calling this twice throws, because ProcessSCMessageIn rejects a second Dispose.
            _processScMessage.Dispose();
        }

        #endregion

        #endregion

        #region Private members

        readonly ProcessSCMessageIn _processScMessage = new ProcessSCMessageIn();

        #endregion
    }
}
