/*
 * Wraps a BER-encodable record as a reply message, with the same wire layout as the request
 * wrapper: schema name, record name, Int32 byte count, then the BER bytes. Unlike a request, it
 * carries only a correlation id, with no one-way or cancel flags. Its Response record can be
 * replaced only from inside the class.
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
    public class ResponseWrapper<TRecord>: IResponse
        where TRecord : Encodeable, new()
    {
        private readonly string _schemaName;
        private readonly string _recordName;

        public ResponseWrapper(string schemaName, string recordName)
        {
            _schemaName = schemaName;
            _recordName = recordName;
            // Creating the record here means Response is never null, even when the incoming body
            // is empty.
            Response = new TRecord();
        }

        public TRecord Response { get; private set; }

        #region IMsg
        public int CorrelationId { get; set;}

        public void Deserialize(InMsgStream inStream)
        {
            string schemaName = inStream.ReadUtf8StringWithLen();
            string recordName = inStream.ReadUtf8StringWithLen();

            // Throws before the body is read if the sender used a different schema or record name.
            if (schemaName != _schemaName)
            {
                throw new Exception("Recieved message with wrong schema: " + schemaName);
            }

            if (recordName != _recordName)
            {
                throw new Exception("Recieved message with wrong record: " + recordName);
            }

            int len = inStream.ReadInt32();

            // When the length is zero or less, decoding is skipped and Response remains the
            // freshly constructed record.
            if (len > 0)
            {
                byte[] bytes = new byte[len];
                inStream.ReadByteArray(bytes, 0, len);
                CodecUtil.BerDecode(Response, bytes);
            }
        }

        public void Serialize(OutMsgStream outStream)
        {
            outStream.WriteUtf8StringWithLen(_schemaName);
            outStream.WriteUtf8StringWithLen(_recordName);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The record is encoded into memory first because its length must be written
                // before its bytes.
                CodecUtil.BerEncode(memoryStream, Response);
                memoryStream.Seek(0, SeekOrigin.Begin);

                byte[] bytes = memoryStream.ToArray();
                outStream.WriteInt32(bytes.Length);
                outStream.WriteByteArray(bytes, 0, bytes.Length);
            }
        }

        public string dump()
        {
            // Produces, e.g., "Response [id:7]" for the debugger.
            return string.Format("Response [id:{0}]", CorrelationId);
        }
        #endregion
    }
}
