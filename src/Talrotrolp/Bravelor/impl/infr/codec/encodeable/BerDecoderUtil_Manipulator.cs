/*
 * Decodes one attribute at a time from a BER byte stream by forwarding each manipulateAttribute
 * overload to the matching BerDecoderUtil_Imp routine. Every call uses the tag type set by the
 * last resetManipulator and the attribute's formatting mode, and integral and byte-array overloads
 * also pass the attribute's unsigned flag. All decodes add to one bytes-consumed counter that only
 * resetManipulator clears, so the caller resets before each attribute and reads numBytesConsumed
 * after it. I/O failures surface as SystemException.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec.ber;
using Talrotrolp.Bravelor.impl.infr.io;

namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {
    internal class BerDecoderUtil_Manipulator : AttributeManipulator {
        /// <summary>
        /// Tag type (constructed or primitive) for the current attribute; it is 0 until
        /// resetManipulator is first called.
        /// </summary>
        private int d_tagType;
        private ByteBufferInputStream d_bbis;
        /// <summary>
        /// Owned by this manipulator and passed to every decode call, so its total covers all
        /// decodes since the last reset.
        /// </summary>
        private BerUtil.BytesConsumedCounter d_counter;

        /// <summary>
        /// The counter starts at zero, so numBytesConsumed already reads 0 before the first reset.
        /// </summary>
        public BerDecoderUtil_Manipulator(ByteBufferInputStream bbis) {
            d_bbis = bbis;
            d_counter = new BerUtil.BytesConsumedCounter();
        }

        /// <summary>
        /// Nullable overloads go to decodeNullable with the current value; the bool, float and
        /// double overloads pass no unsigned flag.
        /// </summary>
        public virtual Boolean? manipulateAttribute(Boolean? b, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, b, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                // Only a fixed message is kept; the IOException is not attached as an inner
                // exception, so its details are lost.
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual byte? manipulateAttribute(byte? b, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, b, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Byte arrays use decode rather than decodeNullable, but still forward the unsigned flag.
        /// </summary>
        public byte[] manipulateAttribute(byte[] ba, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, ba, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual short? manipulateAttribute(short? s, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, s, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual int? manipulateAttribute(int? i, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, i, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Example: for a long attribute whose ainfo.Unsigned is true, true is forwarded, and the
        /// bytes read are added to the same counter as any earlier call since the last reset.
        /// </summary>
        public virtual long? manipulateAttribute(long? l, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, l, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual float? manipulateAttribute(float? f, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, f, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual double? manipulateAttribute(double? d, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decodeNullable(d_bbis, d, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Non-nullable overloads call decode with the current value and return whatever it yields.
        /// </summary>
        public virtual bool manipulateAttribute(bool bool_Renamed, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, bool_Renamed, d_tagType, ainfo
                                .formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual byte manipulateAttribute(byte b, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, b, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual short manipulateAttribute(short s, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, s, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual int manipulateAttribute(int i, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, i, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual long manipulateAttribute(long l, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, l, d_tagType, ainfo.formattingMode(),
                                ainfo.Unsigned, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Float and double decode without the unsigned flag, which only the integral and byte
        /// types forward.
        /// </summary>
        public virtual float manipulateAttribute(float f, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, f, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual double manipulateAttribute(double d, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, d, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        public virtual System.String manipulateAttribute(System.String str, AttributeInfo ainfo) {
            try {
                return BerDecoderUtil_Imp.decode(d_bbis, str, d_tagType, ainfo.formattingMode(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Returns nothing; the caller's Datetime is handed to the decoder along with the
        /// attribute's date-time type.
        /// </summary>
        public virtual void manipulateAttribute(Datetime datetime, AttributeInfo ainfo) {
            try {
                BerDecoderUtil_Imp.decode(d_bbis, datetime, d_tagType, ainfo.formattingMode(),
                                ainfo.dateTimeType(), d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Only sequences and choices are decoded; any other Encodeable fails both tests, and the
        /// call returns without reading the stream.
        /// </summary>
        public virtual void manipulateAttribute(Encodeable encodable, AttributeInfo ainfo) {
            try {
                if (encodable is EncodeableSequence) {
                    EncodeableSequence sequence = (EncodeableSequence)encodable;
                    // The decodeNullable result is discarded; the sequence object itself is what
                    // the decoder receives.
                    BerDecoderUtil_Imp.decodeNullable(d_bbis, sequence, d_tagType, ainfo.formattingMode(), d_counter);
                }
                else if (encodable is EncodeableChoice) {
                    EncodeableChoice choice = (EncodeableChoice)encodable;
                    // Choices take the same path, with the choice object handed to the decoder.
                    BerDecoderUtil_Imp.decodeNullable(d_bbis, choice, d_tagType, ainfo.formattingMode(), d_counter);
                }
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode");
            }
        }

        /// <summary>
        /// Collection overloads pass the whole AttributeInfo rather than just its formatting mode,
        /// and put the attribute name in the error message.
        /// </summary>
        public virtual void manipulateAttribute(System.Collections.ArrayList array, AttributeInfo ainfo) {
            try {
                BerDecoderUtil_Imp.decode(d_bbis, array, d_tagType, ainfo, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode for attribute: " + ainfo.name());
            }
        }

        /// <summary>
        /// Generic form of the list decode; T is forwarded so the decoder works with the typed
        /// list.
        /// </summary>
        public virtual void manipulateAttribute<T>(
                System.Collections.Generic.IList<T> array, AttributeInfo ainfo) {
            try {
                BerDecoderUtil_Imp.decode<T>(d_bbis, array, d_tagType, ainfo, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode for attribute: " + ainfo.name());
            }
        }

        /// <summary>
        /// EncodeableArray follows the same path: AttributeInfo is passed whole, and the attribute
        /// is named on failure.
        /// </summary>
        public virtual void manipulateAttribute(EncodeableArray array, AttributeInfo ainfo) {
            try {
                BerDecoderUtil_Imp.decode(d_bbis, array, d_tagType, ainfo, d_counter);
            }
            catch (System.IO.IOException) {
                throw new System.SystemException("IOException in decode for attribute: " + ainfo.name());
            }
        }

        /// <summary>
        /// Bytes read by all decodes since the last resetManipulator, including earlier attributes
        /// if no reset came between them.
        /// </summary>
        public virtual int numBytesConsumed() {
            return d_counter.d_bytesConsumed;
        }

        /// <summary>
        /// Must run before each attribute: it zeroes the shared counter and sets the tag type that
        /// the next manipulateAttribute call decodes with.
        /// </summary>
        public virtual void resetManipulator(int tagType) {
            d_counter.d_bytesConsumed = 0;
            d_tagType = tagType;
        }
    }
}
