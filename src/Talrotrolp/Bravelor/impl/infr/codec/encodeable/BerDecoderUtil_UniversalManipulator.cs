/*
 * Decodes a single universal-class BER element into a value whose kind is chosen by the runtime
 * type of a sample object. manipulate peeks the tag class and tag type and reads the identifier
 * octets. It then checks the tag number against what BerUniversalTagNumberSelector picks for the
 * sample and the stored AttributeInfo, and hands the stream to the matching BerDecoderUtil_Imp
 * routine. Settings from AttributeInfo are read once, in the constructor. The bytes-consumed
 * counter is never reset, so bytesConsumed totals every manipulate call on this instance.
 */
using System;
using System.Text;
using Talrotrolp.Bravelor.impl.infr.codec.ber;
using Talrotrolp.Bravelor.impl.infr.io;

namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {
    internal class BerDecoderUtil_UniversalManipulator : ObjectAttributeManipulator {
        private ByteBufferInputStream d_bbis;
        private int d_formattingMode;
        private bool d_isUnsigned;
        /// <summary>
        /// When set, Datetime, sequence and choice samples are copied first, so decoding targets
        /// the copy rather than the object the caller passed.
        /// </summary>
        private bool d_isCreateNewEncodeable;
        private DateTimeType d_datetimeType;
        private BerUtil.BytesConsumedCounter d_counter;
        /// <summary>
        /// Kept whole because the tag-number selector needs it on every call, while the other
        /// fields cache single values from it.
        /// </summary>
        private AttributeInfo d_ainfo;

        public BerDecoderUtil_UniversalManipulator(ByteBufferInputStream bbis, bool isCloneEncodeables,
                                AttributeInfo ainfo) {
            d_bbis = bbis;
            d_formattingMode = ainfo.formattingMode();
            d_isUnsigned = ainfo.Unsigned;
            d_isCreateNewEncodeable = isCloneEncodeables;
            d_datetimeType = ainfo.dateTimeType();
            d_counter = new BerUtil.BytesConsumedCounter();
            d_ainfo = ainfo;

        }

        /// <summary>
        /// A null sample is rejected before any byte is read. The type tests below work on the
        /// boxed value, so a boxed int matches only the int branch, not the long branch.
        /// </summary>
        public virtual object manipulate(object obj) {
            if (obj == null) {
                throw new System.ArgumentException("Null universal element");
            }

            try {
                // Any tag class other than universal is refused; the catch block below turns this
                // IOException into a SystemException.
                if (BerUtil.peekTagClass(d_bbis) != BerUtil.UNIVERSAL_TAGCLASS) {
                    throw new System.IO.IOException("Unexpected tagClass in stream");
                }
                int tagType = BerUtil.peekTagType(d_bbis);
                // Reads the identifier octets with the counter passed in; the returned tag number
                // must match the selector's choice for the sample.
                int tagNumber = BerUtil.getIdentifierOctets(d_bbis, d_counter);
                if (obj is bool) {
                    bool b = (bool)obj;

                    // Example: if the sample is a bool and the stream's tag number differs from
                    // the one the selector gives for bool, nothing more is decoded and an
                    // IOException is raised.
                    if (BerUniversalTagNumberSelector.select(b, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    // Primitive results come back boxed through the object return type.
                    return BerDecoderUtil_Imp.decode(d_bbis, b, tagType, d_formattingMode, d_counter);
                }
                else if (obj is byte) {
                    byte b = (byte)obj;

                    if (BerUniversalTagNumberSelector.select(b, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    // Integral and byte-array decodes also receive the unsigned flag cached from
                    // AttributeInfo.
                    return BerDecoderUtil_Imp.decode(d_bbis, b, tagType, d_formattingMode, d_isUnsigned, d_counter);
                }
                else if (obj is byte[]) {
                    byte[] ba = (byte[])obj;

                    if (BerUniversalTagNumberSelector.select(ba, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, ba, tagType, d_formattingMode, d_isUnsigned, d_counter);
                }
                else if (obj is short) {
                    short i = (short)obj;

                    if (BerUniversalTagNumberSelector.select(i, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, i, tagType, d_formattingMode, d_isUnsigned, d_counter);
                }
                else if (obj is int) {
                    int i = (int)obj;

                    if (BerUniversalTagNumberSelector.select(i, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, i, tagType, d_formattingMode, d_isUnsigned, d_counter);
                }
                else if (obj is long) {
                    long l = (long)obj;

                    if (BerUniversalTagNumberSelector.select(l, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, l, tagType, d_formattingMode, d_isUnsigned, d_counter);
                }
                else if (obj is float) {
                    float f = (float)obj;

                    if (BerUniversalTagNumberSelector.select(f, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, f, tagType, d_formattingMode, d_counter);
                }
                else if (obj is double) {
                    double d = (double)obj;

                    if (BerUniversalTagNumberSelector.select(d, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, d, tagType, d_formattingMode, d_counter);
                }
                else if (obj is System.String) {
                    string str1 = (string)obj;

                    if (BerUniversalTagNumberSelector.select(str1, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    return BerDecoderUtil_Imp.decode(d_bbis, str1, tagType, d_formattingMode, d_counter);
                }
                else if (obj is Datetime) {
                    Datetime dt = (Datetime)obj;

                    // The copy is made before the tag check, so a mismatch simply discards it.
                    if (d_isCreateNewEncodeable) {
                        dt = (Datetime)dt.Clone();
                    }
                    if (BerUniversalTagNumberSelector.select(dt, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    BerDecoderUtil_Imp.decode(d_bbis, dt, tagType, d_formattingMode, d_datetimeType,
                                    d_counter);
                    // The decoder's result is not used; dt itself, whether copy or original, is
                    // returned.
                    return dt;
                }
                else if (obj is EncodeableSequence) {
                    EncodeableSequence encodeable = (EncodeableSequence)obj;

                    if (d_isCreateNewEncodeable) {
                        // Copying goes through createNewEncodeable, whose failure arrives as an
                        // IOException and therefore leaves as a SystemException.
                        encodeable = (EncodeableSequence)createNewEncodeable(encodeable);
                    }
                    if (BerUniversalTagNumberSelector.select(encodeable, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    BerDecoderUtil_Imp.decode(d_bbis, encodeable, tagType, d_formattingMode, d_counter);
                    return encodeable;
                }
                else if (obj is EncodeableChoice) {
                    EncodeableChoice encodeable = (EncodeableChoice)obj;

                    if (d_isCreateNewEncodeable) {
                        encodeable = (EncodeableChoice)createNewEncodeable(encodeable);
                    }
                    if (BerUniversalTagNumberSelector.select(encodeable, d_ainfo) != tagNumber) {
                        throw new System.IO.IOException("Unexpected tagNumber in stream");
                    }
                    BerDecoderUtil_Imp.decode(d_bbis, encodeable, tagType, d_formattingMode, d_counter);
                    return encodeable;
                }
                else {
                    // Other types raise ArgumentException, which the IOException handler does not
                    // catch.
                    throw new System.ArgumentException("Unsupported object type for manipulate"
                                    + obj.GetType().ToString());
                }
            }
            catch (System.IO.IOException e) {
                // Unlike the attribute manipulator, this handler keeps the original IOException as
                // the inner exception.
                throw new System.SystemException("IOException in decode", e);
            }
        }

        /// <summary>
        /// Total over every manipulate call on this instance, since nothing clears the counter.
        /// </summary>
        public virtual int bytesConsumed() {
            return d_counter.d_bytesConsumed;
        }

        /// <summary>
        /// Tries Clone first. If that throws anything, it falls back to the type's parameterless
        /// constructor through Activator.CreateInstance, which yields a new instance rather than a
        /// copy.
        /// </summary>
        private static object createNewEncodeable(Encodeable obj) {
            try {
                return obj.Clone();
            }
            catch (System.Exception) {
                try {
                    return System.Activator.CreateInstance(obj.GetType());
                }
                catch (System.UnauthorizedAccessException e) {
                    StringBuilder str = new StringBuilder("Default construct failed for ");
                    str.Append(obj.GetType().FullName);
                    str.Append(" ");
                    str.Append(e.Message);
                    throw new System.IO.IOException(str.ToString());
                }
                catch (System.Exception e) {
                    StringBuilder str = new StringBuilder("Default construct failed for ");
                    str.Append(obj.GetType().FullName);
                    str.Append(" ");
                    str.Append(e.Message);
                    throw new System.IO.IOException(str.ToString());
                }
            }
        }
    }
}
