/*
 * Wraps a BER-encodable record as a request message. On the wire it is written as the schema name
 * and record name, each as a length-prefixed UTF-8 string, followed by an Int32 byte count and the
 * BER bytes. Deserialize reads the same layout and rejects names that differ from those given at
 * construction.
 */
using System;
using Talrotro;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Talrotro.Messaging;
using Talrotro.Util;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas.Wrapper
{
    [DebuggerDisplay("{dump()}")]
    internal class RequestWrapper<TRecord>: IRequest
        where TRecord : Encodeable, new()
    {
        private readonly string _schemaName;
        private readonly string _recordName;
        public RequestWrapper(string schemaName, string recordName)
        {
            _schemaName = schemaName;
            _recordName = recordName;
            // The record is created up front, so a message with an empty body still leaves a
            // usable default Request.
            Request = new TRecord();
        }

        public TRecord Request { get; set; }

        #region IRequest
        public int CorrelationId { get; set; }

        public bool IsCancelled { get; set; }

        public bool IsOneWay { get; set; }
        #endregion

        #region IMsg
        public void Deserialize(InMsgStream inStream)
        {
            string schemaName = inStream.ReadUtf8StringWithLen();
            string recordName = inStream.ReadUtf8StringWithLen();

            // The names are checked before the body is read, so a mismatch throws with the stream
            // left just past the two names.
            if (schemaName != _schemaName)
            {
                throw new Exception("Recieved message with wrong schema: " + schemaName);
            }

            if (recordName != _recordName)
            {
                throw new Exception("Recieved message with wrong record: " + recordName);
            }

            int len = inStream.ReadInt32();

            // A zero or negative length skips decoding, and Request keeps whatever it already
            // held.
            if (len > 0)
            {
                byte[] bytes = new byte[len];
                inStream.ReadByteArray(bytes, 0, len);

                CodecUtil.BerDecode(Request, bytes);
            }
        }

        public void Serialize(OutMsgStream outStream)
        {
            outStream.WriteUtf8StringWithLen(_schemaName);
            outStream.WriteUtf8StringWithLen(_recordName);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                CodecUtil.BerEncode(memoryStream, Request);
                memoryStream.Seek(0, SeekOrigin.Begin);

                byte[] bytes = memoryStream.ToArray();
                // The count comes before the bytes so that Deserialize can size its buffer, e.g. a
                // 12-byte encoding is written as the Int32 12 followed by 12 bytes.
                outStream.WriteInt32(bytes.Length);
                outStream.WriteByteArray(bytes, 0, bytes.Length);
            }
        }

        public string dump()
        {
            // For example, correlation id 7 on a one-way call shows as "Request [id:7][OneWay]".
            return string.Format("Request [id:{0}]{1}", CorrelationId, IsOneWay ? "[OneWay]" : "");
        }
        #endregion
    }
}
