/*
 * Turns incoming stream data into request and response wrappers for the ApplicationRepository
 * schema, and writes them back out. The factory sets the correlation id, plus the one-way flag for
 * requests, and then calls the wrapper's Deserialize to fill its schema object. Both wrappers use
 * the same frame: two length-prefixed UTF-8 strings, an Int32 byte count, then that many
 * BER-encoded bytes. Serialize writes this frame and Deserialize reads it.
 */
using System;
using Talrotro;
using System.IO;
using Talrotro.Messaging;
using Talrotro.Util;

namespace PrideMex.Hosting.Service.Messaging
{
    // ReSharper disable once UnusedType.Global - used reflectively by EndPointManager
    internal class AppRepServiceMsgFactory : IServiceMsgFactory
    {
        #region Implementation of IServiceMsgFactory

        /// <summary>
        /// Sets the correlation id and one-way flag before Deserialize fills Request from the
        /// stream. Nothing here catches errors, so a stream or decode error reaches the caller.
        /// </summary>
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
        {
            var request = new AppRepRequestWrapper { CorrelationId = correlationId, IsOneWay = isOneWay };
            request.Deserialize(inMsgStream);
            return request;
        }

        /// <summary>
        /// Follows the same pattern as CreateRequest, but responses carry no one-way flag.
        /// </summary>
        public IResponse CreateResponse(Int32 correlationId, InMsgStream inMsgStream)
        {
            var response = new AppRepResponseWrapper {CorrelationId = correlationId};
            response.Deserialize(inMsgStream);
            return response;
        }

        #endregion
    }

    // ReSharper disable once ClassNeverInstantiated.Local - instances are created by AppRepServiceMsgFactory
    internal class AppRepRequestWrapper : IRequest
    {
        #region FENTATRA-control-code only

        /// <summary>
        /// Serialize writes these as the first two length-prefixed strings of every request.
        /// Deserialize skips them without comparing their values.
        /// </summary>
        private const String SchemaName = "ApplicationRepository.xsd";
        private const String RecordName = "request";

        #endregion

        public AppRepRequestWrapper()
        {
            // Request is created here so it is never null, even when Deserialize sees a zero or
            // negative length and decodes nothing.
            Request = new Schemas.Request();
        }

        public Schemas.Request Request { get; private set; }

        #region Implementation of IRequest

        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        public Int32 CorrelationId { get; set; }

        public Boolean IsCancelled { get; set; }
        
        public Boolean IsOneWay { get; set; }

        #endregion

        #region Implementation of IMsg

        /// <summary>
        /// Reads the frame that Serialize writes. A byte count of zero or less skips decoding,
        /// which leaves Request as the empty object made by the constructor.
        /// </summary>
        public void Deserialize(InMsgStream inStream)
        {
            // read past "SchemaName" & "RecordName"
            inStream.ReadUtf8StringWithLen();
            inStream.ReadUtf8StringWithLen();

            // got to where the data begins
            var dataLen = inStream.ReadInt32();
            if (dataLen > 0)
            {
                var data = ReadData(inStream, dataLen);
                CodecUtil.BerDecode(Request, data);
            }
        }

        /// <summary>
        /// Reads exactly dataLen bytes through one reused buffer of at most 64 KiB. For dataLen
        /// 150000 the buffer is 65536 bytes and the loop reads 65536, 65536, then 18928 bytes. For
        /// dataLen 100 the buffer is 100 bytes and one read is enough.
        /// </summary>
        private static Byte[] ReadData(InMsgStream inStream, Int32 dataLen)
        {
            const Int32 chunkSize = 64 * 1024;
            using (var ms = new MemoryStream())
            {
                var chunk = new Byte[Math.Min(dataLen, chunkSize)];
                var remaining = dataLen;
                while (remaining > 0)
                {
                    var count = Math.Min(remaining, chunk.Length);
                    inStream.ReadByteArray(chunk, 0, count);
                    ms.Write(chunk, 0, count);
                    remaining -= count;
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Encodes Request into memory first because the byte count has to be written before the
        /// bytes themselves.
        /// </summary>
        public void Serialize(OutMsgStream outStream)
        {
            outStream.WriteUtf8StringWithLen(SchemaName);
            outStream.WriteUtf8StringWithLen(RecordName);
            using (var ms = new MemoryStream())
            {
                CodecUtil.BerEncode(ms, Request);
                ms.Seek(0, SeekOrigin.Begin);
                var data = ms.ToArray();
                outStream.WriteInt32(data.Length);
                outStream.WriteByteArray(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Gives a short trace label, for example Request [id:7][OneWay] for a one-way request with
        /// id 7.
        /// </summary>
        public String dump()
        {
            // ReSharper disable once UseStringInterpolation
            return String.Format("Request [id:{0}]{1}", CorrelationId, IsOneWay ? "[OneWay]" : "");
        }

        #endregion
    }
    
    // ReSharper disable once ClassNeverInstantiated.Local - instances are created by AppRepServiceMsgFactory
    internal class AppRepResponseWrapper : IResponse
    {
        #region FENTATRA-control-code only

        /// <summary>
        /// These mirror the request constants, and the reading side skips them in the same way.
        /// </summary>
        private const String SchemaName = "ApplicationRepository.xsd";
        private const String RecordName = "response";

        #endregion

        public AppRepResponseWrapper()
        {
            Response = new Schemas.Response();
        }

        public Schemas.Response Response { get; private set; }

        #region Implementation of IResponse

        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        public Int32 CorrelationId { get; set; }

        #endregion

        #region Implementation of IMsg

        /// <summary>
        /// Uses the same framing and the same empty-payload behaviour as the request wrapper, but
        /// decodes into Response.
        /// </summary>
        public void Deserialize(InMsgStream inStream)
        {
            // read past "SchemaName" & "RecordName"
            inStream.ReadUtf8StringWithLen();
            inStream.ReadUtf8StringWithLen();

            // got to where the data begins
            var dataLen = inStream.ReadInt32();
            if (dataLen > 0)
            {
                var data = ReadData(inStream, dataLen);
                CodecUtil.BerDecode(Response, data);
            }
        }

        private static Byte[] ReadData(InMsgStream inStream, Int32 dataLen)
        {
            const Int32 chunkSize = 64 * 1024;
            using (var ms = new MemoryStream())
            {
                var chunk = new Byte[Math.Min(dataLen, chunkSize)];
                var remaining = dataLen;
                while (remaining > 0)
                {
                    var count = Math.Min(remaining, chunk.Length);
                    inStream.ReadByteArray(chunk, 0, count);
                    ms.Write(chunk, 0, count);
                    remaining -= count;
                }
                return ms.ToArray();
            }
        }

        public void Serialize(OutMsgStream outStream)
        {
            outStream.WriteUtf8StringWithLen(SchemaName);
            outStream.WriteUtf8StringWithLen(RecordName);
            using (var ms = new MemoryStream())
            {
                CodecUtil.BerEncode(ms, Response);
                ms.Seek(0, SeekOrigin.Begin);
                var data = ms.ToArray();
                outStream.WriteInt32(data.Length);
                outStream.WriteByteArray(data, 0, data.Length);
            }
        }

        public String dump()
        {
            return String.Format("Response [id:{0}]", CorrelationId);
        }

        #endregion
    }
}
