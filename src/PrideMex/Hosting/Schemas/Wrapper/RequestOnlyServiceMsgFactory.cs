/*
 * Builds request messages for a single schema and record name pair. Incoming bytes become
 * RequestWrapper instances that carry the caller's correlation id and one-way flag. Response
 * creation is refused here, and a derived factory has to override CreateResponse to support
 * replies.
 */
using System;
using Talrotro.Messaging;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas.Wrapper
{
    internal class RequestOnlyServiceMsgFactory<TRequest> : IServiceMsgFactory
        where TRequest : Encodeable, new()
    {
        public RequestOnlyServiceMsgFactory(string schemaName, string recordName)
        {
            SchemaName = schemaName;
            RecordName = recordName;
        }
        protected string SchemaName { get; private set; }
        protected string RecordName { get; private set;}

        public RequestWrapper<TRequest> CreateRequestWrapper()
        {
            return new RequestWrapper<TRequest>(SchemaName, RecordName);
        }

        public IRequest CreateRequest(int correlationId, bool isOneWay, Talrotro.Util.InMsgStream inMsgStream)
        {
            // The wrapper compares the schema and record names it reads against these values, so a
            // message for another record throws during Deserialize.
            var wrapper = new RequestWrapper<TRequest>(SchemaName, RecordName) {CorrelationId = correlationId, IsOneWay = isOneWay};
            wrapper.Deserialize(inMsgStream);
            return wrapper;
        }

        /// <summary>
        /// Request-only services have no reply record, so any attempt to build one fails with
        /// NotSupportedException.
        /// </summary>
        public virtual IResponse CreateResponse(int correlationId, Talrotro.Util.InMsgStream inMsgStream)
        {
            throw new NotSupportedException();
        }
    }
}
