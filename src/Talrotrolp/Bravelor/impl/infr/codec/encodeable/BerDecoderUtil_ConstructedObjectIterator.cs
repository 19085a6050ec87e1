/*
 * Drives the decoding of one constructed BER element whose contents the caller decodes piece by
 * piece: begin reads the length, shouldContinue is polled with the running byte count of the
 * contents, and end settles the total. Calls must come in that order, and end adds the content
 * count to the parent's counter.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec.ber;
using Talrotrolp.Bravelor.impl.infr.io;

namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {
    class BerDecoderUtil_ConstructedObjectIterator {
        private long d_objectLength;
        private ByteBufferInputStream d_bbis;
        private BerUtil.BytesConsumedCounter d_parentBytesConsumed;

        public BerDecoderUtil_ConstructedObjectIterator(ByteBufferInputStream bbis,
                BerUtil.BytesConsumedCounter parentBytesConsumed) {
            d_objectLength = 0;
            d_bbis = bbis;
            d_parentBytesConsumed = parentBytesConsumed;
 
        }

        /// <summary>
        /// Returns -1 without reading anything when the tag type is not constructed; otherwise the
        /// length is read, which may be the indefinite-length marker.
        /// </summary>
        public virtual int begin(int tagType) {
            if (tagType != BerConstants.CONSTRUCTED_ENCODING)
                return -1;
            d_objectLength = BerUtil.getLength(d_bbis, d_parentBytesConsumed);
            return 0;
        }

        public virtual bool shouldContinue(int numBytesConsumed) {
            if (d_objectLength != BerUtil.INDEFINITE_LENGTH)
                return (numBytesConsumed < d_objectLength);

            return (d_bbis.peekByte() != BerConstants.EOC);
        }

        /// <summary>
        /// For a definite length of 10, a count of 10 passes and a count of 12 throws, though by
        /// then the parent counter has already grown by 12.
        /// </summary>
        public virtual void end(int numBytesConsumed) {
            d_parentBytesConsumed.d_bytesConsumed += numBytesConsumed;
            if (d_objectLength == BerUtil.INDEFINITE_LENGTH)
                // Get the End-Of-Content block
                BerUtil.getEndOfContentOctets(d_bbis, d_parentBytesConsumed);
            else // Was object decoding incomplete?
                if (numBytesConsumed != d_objectLength)
                throw new System.IO.IOException("Constructed Object decode incomplete");
        }
    }
}
