namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;
    using Talrotrolp.Bravelor.impl.infr.codec.ber;
    using Talrotrolp.Bravelor.impl.infr.io;

    /// <summary>
    /// Entry point of the BER decoder: fills a message from the element BerEncoderUtil wrote.
    /// Malformed or short input throws IOException or SystemException.
    /// </summary>
    public sealed class BerDecoderUtil
    {
        public static void decode(ByteBufferInputStream bbis, Encodeable obj)
        {
            BerUtil.BytesConsumedCounter counter = new BerUtil.BytesConsumedCounter();
            int tagType = BerUtil.peekTagType(bbis);
            BerUtil.getIdentifierOctets(bbis, counter);
            if (obj is EncodeableSequence)
            {
                BerDecoderUtil_Imp.decode(bbis, (EncodeableSequence)obj, tagType, BerConstants.DEFAULT, counter);
            }
            else if (obj is EncodeableChoice)
            {
                BerDecoderUtil_Imp.decode(bbis, (EncodeableChoice)obj, tagType, BerConstants.DEFAULT, counter);
            }
            else
            {
                throw new ArgumentException("Unsupported Encodeable: " + obj.GetType());
            }
        }
    }
}
