namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Talrotrolp.Bravelor.impl.infr.codec.ber;
    using Talrotrolp.Bravelor.impl.infr.io;
    using Talrotrolp.Bravelor.impl.infr.util;

    /// <summary>
    /// Static BER readers, the mirror of BerEncoderUtil_Imp. Each is called once the identifier
    /// octets of a value are read, with their tag type; it reads the length and contents and adds
    /// the octets it reads to the counter. A simple value that arrives constructed was wrapped by
    /// the encoder (formatting flag 0x80000); an empty wrapper is a null.
    /// </summary>
    internal sealed class BerDecoderUtil_Imp
    {
        private const int WRAPPED = 0x80000;
        private const int UNWRAPPED_SELECTION = 0x10000;

        #region Simple values

        public static bool? decodeNullable(ByteBufferInputStream bbis, bool? b, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, false, t, formattingMode, c));
        }

        public static byte? decodeNullable(ByteBufferInputStream bbis, byte? b, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, (byte)0, t, formattingMode, isUnsigned, c));
        }

        public static short? decodeNullable(ByteBufferInputStream bbis, short? s, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, (short)0, t, formattingMode, isUnsigned, c));
        }

        public static int? decodeNullable(ByteBufferInputStream bbis, int? i, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, 0, t, formattingMode, isUnsigned, c));
        }

        public static long? decodeNullable(ByteBufferInputStream bbis, long? l, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, 0L, t, formattingMode, isUnsigned, c));
        }

        public static float? decodeNullable(ByteBufferInputStream bbis, float? f, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, 0f, t, formattingMode, c));
        }

        public static double? decodeNullable(ByteBufferInputStream bbis, double? d, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            return unwrapNullable(bbis, tagType, counter, (t, c) => decode(bbis, 0d, t, formattingMode, c));
        }

        public static bool decode(ByteBufferInputStream bbis, bool b, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, b, (t, c) => decode(bbis, b, t, formattingMode, c));
            }
            return BerUtil.getBooleanValue(bbis, counter);
        }

        public static byte decode(ByteBufferInputStream bbis, byte b, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, b, (t, c) => decode(bbis, b, t, formattingMode, isUnsigned, c));
            }
            return BerUtil.getByteValue(bbis, counter, isUnsigned);
        }

        public static short decode(ByteBufferInputStream bbis, short s, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, s, (t, c) => decode(bbis, s, t, formattingMode, isUnsigned, c));
            }
            return BerUtil.getShortValue(bbis, counter, isUnsigned);
        }

        public static int decode(ByteBufferInputStream bbis, int i, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, i, (t, c) => decode(bbis, i, t, formattingMode, isUnsigned, c));
            }
            return BerUtil.getIntegerValue(bbis, counter, isUnsigned);
        }

        public static long decode(ByteBufferInputStream bbis, long l, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, l, (t, c) => decode(bbis, l, t, formattingMode, isUnsigned, c));
            }
            return BerUtil.getLongValue(bbis, counter, isUnsigned);
        }

        public static float decode(ByteBufferInputStream bbis, float f, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, f, (t, c) => decode(bbis, f, t, formattingMode, c));
            }
            return BerUtil.getFloatValue(bbis, counter);
        }

        public static double decode(ByteBufferInputStream bbis, double d, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, d, (t, c) => decode(bbis, d, t, formattingMode, c));
            }
            return BerUtil.getDoubleValue(bbis, counter);
        }

        /// <summary>
        /// A string field is written through the nullable path, so an empty wrapper gives null.
        /// </summary>
        public static string decode(ByteBufferInputStream bbis, string str, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                return unwrap(bbis, tagType, counter, null, (t, c) => decode(bbis, str, t, formattingMode, c));
            }
            return BerUtil.getStringValue(bbis, counter);
        }

        public static byte[] decode(ByteBufferInputStream bbis, byte[] ba, int tagType, int formattingMode, bool isUnsigned, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType == BerConstants.CONSTRUCTED_ENCODING)
            {
                throw new IOException("Constructed encoding for a byte array");
            }
            return readOctets(bbis, counter);
        }

        /// <summary>
        /// Fills datetime in place from the ISO 8601 text the encoder wrote.
        /// </summary>
        public static void decode(ByteBufferInputStream bbis, Datetime datetime, int tagType, int formattingMode, DateTimeType dateTimeType, BerUtil.BytesConsumedCounter counter)
        {
            string text = decode(bbis, (string)null, tagType, formattingMode, counter);
            if (text != null)
            {
                datetime.Value = DatetimeIso8601Util.parse(text, dateTimeType);
            }
        }

        #endregion

        #region Sequences and choices

        /// <summary>
        /// Reads the attributes present, each tagged with its attribute id, into sequence. Absent
        /// attributes keep their values.
        /// </summary>
        public static void decode(ByteBufferInputStream bbis, EncodeableSequence sequence, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            readConstructed(bbis, tagType, counter, (iter, inner) => {
                BerDecoderUtil_Manipulator manipulator = new BerDecoderUtil_Manipulator(bbis);
                while (iter.shouldContinue(inner.d_bytesConsumed))
                {
                    int attributeType = BerUtil.peekTagType(bbis);
                    int attributeId = BerUtil.getIdentifierOctets(bbis, inner);
                    if (sequence.LookupAttributeInfo(attributeId) == null)
                    {
                        throw new IOException("Unknown attribute id " + attributeId);
                    }
                    manipulator.resetManipulator(attributeType);
                    sequence.ManipulateAttribute(manipulator, attributeId);
                    inner.d_bytesConsumed += manipulator.numBytesConsumed();
                }
            });
        }

        /// <summary>
        /// The selection sits in a context-class constructed tag 0 unless the formatting mode has
        /// flag 0x10000. An empty choice leaves the selection as it is.
        /// </summary>
        public static void decode(ByteBufferInputStream bbis, EncodeableChoice choice, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if ((formattingMode & UNWRAPPED_SELECTION) != 0)
            {
                readConstructed(bbis, tagType, counter, (iter, inner) => decodeSelection(bbis, choice, iter, inner));
                return;
            }
            unwrap(bbis, tagType, counter, 0, (t, c) => {
                readConstructed(bbis, t, c, (iter, inner) => decodeSelection(bbis, choice, iter, inner));
                return 0;
            });
        }

        public static void decodeNullable(ByteBufferInputStream bbis, EncodeableSequence sequence, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if ((formattingMode & WRAPPED) == 0)
            {
                decode(bbis, sequence, tagType, formattingMode, counter);
                return;
            }
            unwrap(bbis, tagType, counter, 0, (t, c) => { decode(bbis, sequence, t, formattingMode, c); return 0; });
        }

        public static void decodeNullable(ByteBufferInputStream bbis, EncodeableChoice choice, int tagType, int formattingMode, BerUtil.BytesConsumedCounter counter)
        {
            if ((formattingMode & WRAPPED) == 0)
            {
                decode(bbis, choice, tagType, formattingMode, counter);
                return;
            }
            unwrap(bbis, tagType, counter, 0, (t, c) => { decode(bbis, choice, t, formattingMode, c); return 0; });
        }

        private static void decodeSelection(ByteBufferInputStream bbis, EncodeableChoice choice,
                                            BerDecoderUtil_ConstructedObjectIterator iter,
                                            BerUtil.BytesConsumedCounter counter)
        {
            if (!iter.shouldContinue(counter.d_bytesConsumed))
            {
                return;
            }
            int selectionType = BerUtil.peekTagType(bbis);
            int selectionId = BerUtil.getIdentifierOctets(bbis, counter);
            if (choice.makeSelection(selectionId) != 0)
            {
                throw new IOException("Unknown selection id " + selectionId);
            }
            BerDecoderUtil_Manipulator manipulator = new BerDecoderUtil_Manipulator(bbis);
            manipulator.resetManipulator(selectionType);
            choice.manipulateSelection(manipulator);
            counter.d_bytesConsumed += manipulator.numBytesConsumed();
        }

        #endregion

        #region Lists

        /// <summary>
        /// Appends the decoded elements to array. A primitive tag holds a list of bytes as one
        /// octet string.
        /// </summary>
        public static void decode(ByteBufferInputStream bbis, ArrayList array, int tagType, AttributeInfo ainfo, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType != BerConstants.CONSTRUCTED_ENCODING)
            {
                array.AddRange(readOctets(bbis, counter));
                return;
            }
            readElements(bbis, tagType, ainfo, counter, element => array.Add(element.manipulate(ainfo.elementPrototype())));
        }

        public static void decode<T>(ByteBufferInputStream bbis, IList<T> array, int tagType, AttributeInfo ainfo, BerUtil.BytesConsumedCounter counter)
        {
            if (tagType != BerConstants.CONSTRUCTED_ENCODING)
            {
                foreach (byte b in readOctets(bbis, counter))
                {
                    array.Add((T)(object)b);
                }
                return;
            }
            object prototype = ainfo.elementPrototype() ?? default(T);
            readElements(bbis, tagType, ainfo, counter, element => array.Add((T)element.manipulate(prototype)));
        }

        public static void decode(ByteBufferInputStream bbis, EncodeableArray array, int tagType, AttributeInfo ainfo, BerUtil.BytesConsumedCounter counter)
        {
            readElements(bbis, tagType, ainfo, counter, element => array.appendArrayElement(element));
        }

        /// <summary>
        /// Hands the decoder of universal elements to readElement once for each element of the
        /// list.
        /// </summary>
        private static void readElements(ByteBufferInputStream bbis, int tagType, AttributeInfo ainfo,
                                         BerUtil.BytesConsumedCounter counter,
                                         Action<BerDecoderUtil_UniversalManipulator> readElement)
        {
            BerDecoderUtil_UniversalManipulator elements = new BerDecoderUtil_UniversalManipulator(bbis, true, ainfo);
            BerDecoderUtil_ConstructedObjectIterator iter = new BerDecoderUtil_ConstructedObjectIterator(bbis, counter);
            if (iter.begin(tagType) != 0)
            {
                throw new IOException("Primitive encoding for a list");
            }
            while (iter.shouldContinue(elements.bytesConsumed()))
            {
                readElement(elements);
            }
            iter.end(elements.bytesConsumed());
        }

        #endregion

        #region Helpers

        private static byte[] readOctets(ByteBufferInputStream bbis, BerUtil.BytesConsumedCounter counter)
        {
            long length = BerUtil.getLength(bbis, counter);
            if (length < 0 || length > bbis.available())
            {
                throw new IOException("Bad length for octet string.");
            }
            byte[] octets = new byte[length];
            bbis.read(octets);
            counter.d_bytesConsumed += octets.Length;
            return octets;
        }

        /// <summary>
        /// Reads the length of a constructed value, lets readContents read what it holds, and
        /// checks that the contents end where the length says.
        /// </summary>
        private static void readConstructed(ByteBufferInputStream bbis, int tagType, BerUtil.BytesConsumedCounter counter,
                                            Action<BerDecoderUtil_ConstructedObjectIterator, BerUtil.BytesConsumedCounter> readContents)
        {
            BerDecoderUtil_ConstructedObjectIterator iter = new BerDecoderUtil_ConstructedObjectIterator(bbis, counter);
            if (iter.begin(tagType) != 0)
            {
                throw new IOException("Primitive encoding for a constructed value");
            }
            BerUtil.BytesConsumedCounter inner = new BerUtil.BytesConsumedCounter();
            readContents(iter, inner);
            iter.end(inner.d_bytesConsumed);
        }

        /// <summary>
        /// Reads the one value inside a wrapper with read, given its tag type. An empty wrapper
        /// gives ifEmpty.
        /// </summary>
        private static T unwrap<T>(ByteBufferInputStream bbis, int tagType, BerUtil.BytesConsumedCounter counter, T ifEmpty,
                                   Func<int, BerUtil.BytesConsumedCounter, T> read)
        {
            T value = ifEmpty;
            readConstructed(bbis, tagType, counter, (iter, inner) => {
                if (iter.shouldContinue(inner.d_bytesConsumed))
                {
                    int innerTagType = BerUtil.peekTagType(bbis);
                    BerUtil.getIdentifierOctets(bbis, inner);
                    value = read(innerTagType, inner);
                }
            });
            return value;
        }

        /// <summary>
        /// A primitive tag is the value itself; a constructed one is a wrapper that may be empty.
        /// </summary>
        private static T? unwrapNullable<T>(ByteBufferInputStream bbis, int tagType, BerUtil.BytesConsumedCounter counter,
                                            Func<int, BerUtil.BytesConsumedCounter, T> read) where T : struct
        {
            if (tagType != BerConstants.CONSTRUCTED_ENCODING)
            {
                return read(tagType, counter);
            }
            return unwrap<T?>(bbis, tagType, counter, null, (t, c) => read(t, c));
        }

        #endregion
    }
}
