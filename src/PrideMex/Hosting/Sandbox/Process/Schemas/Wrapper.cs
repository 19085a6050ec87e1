using Talrotro.Messaging;
using Talrotro.Util;
using PrideMex.Hosting.Schemas.Wrapper;

namespace PrideMex.Hosting.Sandbox.Process.Schemas.Wrapper
{
    /// <summary>
    /// The frames of the sandbox process protocol between the host and a target process: the
    /// host's requests of its IApplicationHost calls, and the target's AppClosed and GetPipeHandle.
    /// </summary>
    internal sealed class SBProcessRequestWrapper : RequestWrapper<Request>
    {
        public const string SchemaName = "SandboxProcess.xsd";

        public SBProcessRequestWrapper()
            : base(SchemaName, "request")
        {
        }
    }

    internal sealed class SBProcessResponseWrapper : ResponseWrapper<Response>
    {
        public SBProcessResponseWrapper()
            : base(SBProcessRequestWrapper.SchemaName, "response")
        {
        }
    }

    internal sealed class SBProcessMsgFactory : IServiceMsgFactory
    {
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
        {
            var request = new SBProcessRequestWrapper { CorrelationId = correlationId, IsOneWay = isOneWay };
            request.Deserialize(inMsgStream);
            return request;
        }

        public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream)
        {
            var response = new SBProcessResponseWrapper { CorrelationId = correlationId };
            response.Deserialize(inMsgStream);
            return response;
        }
    }
}
