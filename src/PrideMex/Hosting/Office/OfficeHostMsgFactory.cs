using System;
using Talrotro.Messaging;
using Talrotro.Util;

namespace PrideMex.Hosting.Office
{
    /// <summary>
    /// Reads the messages of OfficeHost.xsd, which go one way in both directions between the
    /// add-in, the host and the applications' router pipes.
    /// </summary>
    internal sealed class OfficeHostMsgFactory : IServiceMsgFactory
    {
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
        {
            var request = new OfficeHostRequestWrapper { CorrelationId = correlationId, IsOneWay = isOneWay };
            request.Deserialize(inMsgStream);
            return request;
        }

        public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream)
        {
            throw new NotSupportedException("OfficeHost.xsd has no responses");
        }
    }
}
