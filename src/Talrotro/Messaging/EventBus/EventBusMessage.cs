/*
 * Wraps the JSON-encoded Msg.Request and Msg.Response types in the request and response interfaces
 * the service endpoint expects. It also supplies the factory the endpoint uses to rebuild them
 * from incoming streams. A request is written as three Int32 values (correlation id, cancelled
 * flag, one-way flag) followed by the length-prefixed UTF-8 JSON of its Msg; a response writes
 * only the correlation id before its JSON.
 */
using Talrotro.Util;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// EventBus message between Client, Broker and Server
    /// </summary>
    internal class EventBusRequest : IRequest, IMsg
    {
        public EventBusRequest() {
            Msg = new Msg.Request();
        }
        public EventBusRequest(Msg.Request msg) {
            Msg = msg;
        }

        public Msg.Request Msg { get; private set; }

        #region IRequest implementation

        public int CorrelationId { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsOneWay { get; set; }

        public void Serialize(OutMsgStream outStream) {
            outStream.WriteInt32(CorrelationId);
            outStream.WriteInt32(IsCancelled ? 1: 0);
            outStream.WriteInt32(IsOneWay ? 1: 0);

            string jsonText = Msg.ToJson();
            outStream.WriteUtf8StringWithLen(jsonText);
        }

        public void Deserialize(InMsgStream inStream) {
            CorrelationId = inStream.ReadInt32();
            // Any positive value counts as true; Serialize writes 1 or 0.
            IsCancelled = (inStream.ReadInt32() > 0);
            IsOneWay = (inStream.ReadInt32() > 0);

            string jsonText = inStream.ReadUtf8StringWithLen();
            // FromJson fills the Msg object created by the constructor rather than replacing it.
            Msg.FromJson(jsonText);
        }

        /// <summary>
        /// Returns only the JSON body, without the correlation id or flags.
        /// </summary>
        public string dump() {
            return Msg.ToJson();
        }

        #endregion

    }

    internal class EventBusResponse : IResponse, IMsg
    {
        public EventBusResponse() {
            Msg = new Msg.Response();
        }
        public EventBusResponse(Msg.Response msg) {
            Msg = msg;
        }

        public Msg.Response Msg { get; private set; }

        #region IResponse implementation

        public int CorrelationId { get; set; }

        public void Serialize(OutMsgStream outStream) {
            outStream.WriteInt32(CorrelationId);

            string jsonText = Msg.ToJson();
            outStream.WriteUtf8StringWithLen(jsonText);
        }

        public void Deserialize(InMsgStream inStream) {
            CorrelationId = inStream.ReadInt32();

            string jsonText = inStream.ReadUtf8StringWithLen();
            Msg.FromJson(jsonText);
        }

        public string dump() {
            return Msg.ToJson();
        }

        #endregion
    }

    internal class EventBusServiceMsgFactory : IServiceMsgFactory
    {
        /// <summary>
        /// Deserialize reassigns the preset CorrelationId and IsOneWay from what it reads off the
        /// stream.
        /// </summary>
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream) {
            EventBusRequest req = new EventBusRequest() {
                CorrelationId = correlationId,
                IsOneWay = isOneWay
            };
            req.Deserialize(inMsgStream);
            return req;
        }

        public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream) {
            EventBusResponse resp = new EventBusResponse() {
                CorrelationId = correlationId
            };
            resp.Deserialize(inMsgStream);
            return resp;
        }
    }

}
