/*
 * Gets a named-pipe handle from another process by sending a GetPipeHandle request through the
 * service endpoint and wrapping the numeric reply as an IntPtr. Deriving from MarshalByRefObject
 * lets other application domains use it through a proxy.
 */
using System;
using Talrotro.Messaging;

namespace PrideMex.Hosting.Sandbox
{
    using static PrideMex.Hosting.Sandbox.Process.Schemas.Request;
    using PrideMex.Hosting.Sandbox.Process.Schemas.Wrapper;

    public class SandboxPipeProvider: MarshalByRefObject
    {
        private IServiceEndPoint _client;

        public SandboxPipeProvider(IServiceEndPoint client)
        {
            _client = client;
        }

        public IntPtr GetPipeHandle(string pipeName)
        {
            var requestWrapper = new SBProcessRequestWrapper();
            // Selects the GetPipeHandle choice of the request, then fills that choice with the
            // pipe name.
            requestWrapper.Request.makeSelection(SelectionId.GetPipeHandle);
            requestWrapper.Request.GetPipeHandle = pipeName;

            // The cast throws InvalidCastException if the endpoint answers with any other response
            // type.
            var response = (SBProcessResponseWrapper)_client.InvokeRequest(requestWrapper);
            return new IntPtr(response.Response.GetPipeHandle);
        }
    }
}
