namespace PrideMex.Hosting.Office
{
    using System.IO;
    using Talrotro;

    using Talrotro.Messaging;
    using PrideMex.Util;

    using Talrotro.Util;

    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    /// <summary>
    /// This is the request message a outgoing Office Host receives up on requesting images
    /// </summary>
    internal class OfficeHostRequestWrapper : IRequest
    {
        #region Constants

        // ReSharper disable InconsistentNaming
        /// <summary>
        /// The name of the schema which this wrapper relates to.
        /// </summary>
        private const string SchemaName = "OfficeHost.xsd";

        /// <summary>
        /// The name of the record within the schema which this wrapper represents
        /// </summary>
        private const string RecordName = "Message";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeHostRequestWrapper"/> class.
        /// </summary>
        public OfficeHostRequestWrapper()
        {
            // Message is created here and never set to null, so Serialize can encode it and
            // Deserialize can decode into it without a null check.
            this.Message = new TopLevelMessage();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the message.
        /// </summary>
        public TopLevelMessage Message { get; private set; }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Gets or sets the correlation id for the request
        /// </summary>
        public int CorrelationId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether request has been cancelled.
        /// </summary>
        /// <value>
        /// <c>true</c> if the request has been cancelled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCancelled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a one way request
        /// </summary>
        public bool IsOneWay { get; set; }

        /// <summary>
        /// Deserializes the message.
        /// </summary>
        /// <param name="inStream">The input stream.</param>
        public void Deserialize(InMsgStream inStream)
        {
            // Both names are read only to move past them in the stream. They are not compared with
            // SchemaName or RecordName, so a payload for a different record is still decoded into
            // Message.
            string schemaName = inStream.ReadUtf8StringWithLen();
            string recordName = inStream.ReadUtf8StringWithLen();

            // The layout mirrors Serialize: two length-prefixed UTF-8 strings, an Int32 byte
            // count, then that many BER-encoded bytes.
            int byteArrayLength = inStream.ReadInt32();
            // A zero or negative count skips decoding. Message then keeps the instance from the
            // constructor or from an earlier decode.
            if (byteArrayLength > 0)
            {
                byte[] byteArray = new byte[byteArrayLength];
                inStream.ReadByteArray(byteArray, 0, byteArrayLength);
                CodecUtil.BerDecode(this.Message, byteArray);
            }
        }

        /// <summary>
        /// Serializes the specified outStream.
        /// </summary>
        /// <param name="outStream">The out stream.</param>
        public void Serialize(OutMsgStream outStream)
        {            
            // Serialize must write schema name, record name, length and bytes in this order,
            // because Deserialize reads them in the same order.
            outStream.WriteUtf8StringWithLen(OfficeHostRequestWrapper.SchemaName);
            outStream.WriteUtf8StringWithLen(OfficeHostRequestWrapper.RecordName);

            using (MemoryStream tempStream = new MemoryStream())
            {          
                CodecUtil.BerEncode(tempStream, this.Message);

                // ToArray copies the whole stream whatever the position, so this seek does not
                // change what is written.
                tempStream.Seek(0, SeekOrigin.Begin);
                var tempStreamBuffer = tempStream.ToArray();

                // The length goes first so the reader can size its buffer. For example, a 40-byte
                // encoding ends the frame with the Int32 value 40 followed by those 40 bytes.
                outStream.WriteInt32(tempStreamBuffer.Length);
                outStream.WriteByteArray(tempStreamBuffer, 0, tempStreamBuffer.Length);
            }
        }

        /// <summary>
        /// Dumps this instance.
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public string dump()
        {
            return string.Format("Request [id:{0}]{1}", this.CorrelationId, this.IsOneWay ? "[OneWay]" : string.Empty);
        }

        #endregion
    }
}
