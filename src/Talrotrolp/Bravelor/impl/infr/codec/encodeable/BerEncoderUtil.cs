namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;
    using Talrotrolp.Bravelor.impl.infr.codec.ber;
    using Talrotrolp.Bravelor.impl.infr.io;

    /// <summary>
    /// Entry point of the BER encoder: writes a whole message as one universal SEQUENCE element.
    /// </summary>
    public sealed class BerEncoderUtil
    {
        /// <summary>
        /// Returns 0 on success, or -1 when an attribute of the message fails to encode.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, Encodeable obj)
        {
            int tagNumber = BerUniversalTagNumberSelector.select(obj, null);
            if (obj is EncodeableSequence)
            {
                return BerEncoderUtil_Imp.encode(bbos, (EncodeableSequence)obj, BerConstants.UNIVERSAL, tagNumber, BerConstants.DEFAULT);
            }
            if (obj is EncodeableChoice)
            {
                return BerEncoderUtil_Imp.encode(bbos, (EncodeableChoice)obj, BerConstants.UNIVERSAL, tagNumber, BerConstants.DEFAULT);
            }
            throw new ArgumentException("Unsupported Encodeable: " + obj.GetType());
        }
    }
}
