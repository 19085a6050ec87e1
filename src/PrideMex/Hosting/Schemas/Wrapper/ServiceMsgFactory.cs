/*
 * Adds reply handling to the request-only factory. Replies use the same schema name as requests,
 * but their record name is always the fixed "response", whatever recordName was given.
 */
using Talrotro.Messaging;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas.Wrapper
{
    internal class ServiceMsgFactory<TRequest, TResponse>: RequestOnlyServiceMsgFactory<TRequest>
        where TRequest : Encodeable, new()
        where TResponse : Encodeable, new()
    {
        public ServiceMsgFactory(string schemaName, string recordName)
            : base(schemaName, recordName)
        {
        }

        public ResponseWrapper<TResponse> CreateResponseWrapper()
        {
            return new ResponseWrapper<TResponse>(SchemaName, "response");
        }

        /// <summary>
        /// Replaces the throwing base version, and a reply whose record name is not "response"
        /// throws during Deserialize.
        /// </summary>
        public override IResponse CreateResponse(int correlationId, Talrotro.Util.InMsgStream inMsgStream)
        {
            var wrapper = new ResponseWrapper<TResponse>(SchemaName, "response") { CorrelationId = correlationId};
            wrapper.Deserialize(inMsgStream);
            return wrapper;
        }

    }
}
