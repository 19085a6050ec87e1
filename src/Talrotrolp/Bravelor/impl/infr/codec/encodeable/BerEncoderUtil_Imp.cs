/*
 * Writes values into a ByteBufferOutputStream as BER. Scalars, strings, dates and byte lists
 * become primitive elements; sequences, choices and other lists become constructed elements with
 * indefinite length, closed by end-of-content octets. Bit 0x80000 of formattingMode asks for a
 * constructed wrapper around a value. The encodeNullable overloads use that wrapper to carry a
 * missing value as an empty container, and call the matching encode overload with tag number 0 and
 * the same mode; the bool, integer and floating-point overloads then see the bit again and add
 * their own inner wrapper. Sequences, choices and element lists hand their contents to visitor
 * classes that write into the same stream. Methods return 0 on success and -1 when a null list or
 * a failing visitor stops them; null byte arrays, null list elements and unknown date types raise
 * IOException.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using Talrotrolp.Bravelor.impl.infr.codec.ber;
    using Talrotrolp.Bravelor.impl.infr.io;
    using Talrotrolp.Bravelor.impl.infr.util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Has no fields; every member is static and writes only to the bbos passed in. Calls can
    /// therefore nest on one stream, as long as each container is closed in the order it was
    /// opened.
    /// </summary>
    internal sealed class BerEncoderUtil_Imp
    {
        /// <summary>
        /// With bit 0x80000 set, a null is written as an empty constructed element: the identifier
        /// with the constructed flag 0x20, indefinite length, then at once end-of-content. Without
        /// the bit nothing is written, so the element is simply absent. Returns 0 either way.
        /// </summary>
        public static int encodeNull(ByteBufferOutputStream bbos, int tagClass, int tagNumber, int formattingMode)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putEndOfContentOctets(bbos);
            }
            return 0;
        }

        /// <summary>
        /// Trace with the bit set, theBool = true and tag 5: an outer constructed tag 5 with
        /// indefinite length, then encode(true, tag 0), which sees the same bit and writes its own
        /// constructed tag 0 around a primitive tag 0 boolean. Then come two end-of-content
        /// markers, inner first and then outer. A null writes only the empty outer wrapper; without
        /// the bit a null writes nothing and returns 0.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, bool? theBool, int tagClass, int tagNumber, int formattingMode)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (theBool.HasValue)
                {
                    // Tag 0 because the outer wrapper already carries the caller's tag number; the
                    // tag class stays the caller's.
                    num = encode(bbos, theBool.Value, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (theBool.HasValue)
            {
                // Unwrapped mode: the value carries the caller's tag directly.
                num = encode(bbos, theBool.Value, tagClass, tagNumber, formattingMode);
            }
            return num;
        }

        /// <summary>
        /// Same shape as the bool overload; isUnsigned is passed on so encode can pick the signed
        /// or unsigned putValue overload.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, byte? b, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (b.HasValue)
                {
                    num = encode(bbos, b.Value, tagClass, 0, formattingMode, isUnsigned);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (b.HasValue)
            {
                num = encode(bbos, b.Value, tagClass, tagNumber, formattingMode, isUnsigned);
            }
            return num;
        }

        public static int encodeNullable(ByteBufferOutputStream bbos, short? i, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (i.HasValue)
                {
                    num = encode(bbos, i.Value, tagClass, 0, formattingMode, isUnsigned);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (i.HasValue)
            {
                num = encode(bbos, i.Value, tagClass, tagNumber, formattingMode, isUnsigned);
            }
            return num;
        }

        public static int encodeNullable(ByteBufferOutputStream bbos, int? i, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (i.HasValue)
                {
                    num = encode(bbos, i.Value, tagClass, 0, formattingMode, isUnsigned);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (i.HasValue)
            {
                num = encode(bbos, i.Value, tagClass, tagNumber, formattingMode, isUnsigned);
            }
            return num;
        }

        public static int encodeNullable(ByteBufferOutputStream bbos, long? l, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (l.HasValue)
                {
                    num = encode(bbos, l.Value, tagClass, 0, formattingMode, isUnsigned);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (l.HasValue)
            {
                num = encode(bbos, l.Value, tagClass, tagNumber, formattingMode, isUnsigned);
            }
            return num;
        }

        public static int encodeNullable(ByteBufferOutputStream bbos, float? f, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (f.HasValue)
                {
                    num = encode(bbos, f.Value, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (f.HasValue)
            {
                num = encode(bbos, f.Value, tagClass, tagNumber, formattingMode);
            }
            return num;
        }

        public static int encodeNullable(ByteBufferOutputStream bbos, double? d, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (d.HasValue)
                {
                    num = encode(bbos, d.Value, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (d.HasValue)
            {
                num = encode(bbos, d.Value, tagClass, tagNumber, formattingMode);
            }
            return num;
        }

        /// <summary>
        /// encode(string) does not check the 0x80000 bit. Wrapped mode therefore gives the
        /// tag-numbered constructed wrapper around a single primitive tag 0 string, with only one
        /// end-of-content.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, string s, int tagClass, int tagNumber, int formattingMode)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (s != null)
                {
                    num = encode(bbos, s, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (s != null)
            {
                num = encode(bbos, s, tagClass, tagNumber, formattingMode);
            }
            return num;
        }

        /// <summary>
        /// The sequence is itself constructed with tag 0, so wrapped mode nests two
        /// indefinite-length containers. A -1 from the sequence is returned as is, and this method
        /// still writes the outer end-of-content after it.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, EncodeableSequence seq, int tagClass, int tagNumber, int formattingMode)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (seq != null)
                {
                    num = encode(bbos, seq, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (seq != null)
            {
                num = encode(bbos, seq, tagClass, tagNumber, formattingMode);
            }
            return num;
        }

        /// <summary>
        /// As with sequences, a -1 from the inner choice encode is returned, and the outer
        /// end-of-content is still written.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, EncodeableChoice choice, int tagClass, int tagNumber, int formattingMode)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (choice != null)
                {
                    num = encode(bbos, choice, tagClass, 0, formattingMode);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (choice != null)
            {
                num = encode(bbos, choice, tagClass, tagNumber, formattingMode);
            }
            return (num);
        }

        /// <summary>
        /// dateTimeType is passed on to encode, which throws IOException for any value other than
        /// the three DateTimeType instances, after identifiers are already written.
        /// </summary>
        public static int encodeNullable(ByteBufferOutputStream bbos, Datetime dateTime, int tagClass, int tagNumber, int formattingMode, DateTimeType dateTimeType)
        {
            int num = 0;
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                if (dateTime != null)
                {
                    num = encode(bbos, dateTime, tagClass, 0, formattingMode, dateTimeType);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else if (dateTime != null)
            {
                num = encode(bbos, dateTime, tagClass, tagNumber, formattingMode, dateTimeType);
            }
            return num;
        }

        /// <summary>
        /// With bit 0x80000 set, the primitive boolean is enclosed in a constructed element with
        /// the same tag class and number; otherwise only the primitive is written. Always returns
        /// 0.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, bool b, int tagClass, int tagNumber, int formattingMode)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                // Form 0 makes the inner element primitive, unlike the 0x20 constructed form used
                // for the wrapper.
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, b);
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, b);
            }
            return (0);
        }

        /// <summary>
        /// isUnsigned chooses the putValue overload. Unsigned passes the byte as is; signed
        /// reinterprets it, so 200 is passed as (sbyte)-56. Values 0 to 127 are the same either
        /// way.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, byte b, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, b);
                }
                else
                {
                    BerUtil.putValue(bbos, (sbyte)(b));
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, b);
                }
                else
                {
                    BerUtil.putValue(bbos, (sbyte)(b));
                }
            }
            return (0);
        }

        /// <summary>
        /// Writes one primitive with definite length and the bytes unchanged: {1,2,3} gives the
        /// identifier, length 3, then 01 02 03. The 0x80000 wrapper is never added here. A null
        /// array throws IOException before anything is written.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, byte[] byteArray, int tagClass, int tagNumber, int formattingMode)
        {
            if (byteArray == null)
            {
                throw new IOException("Error encoding: Null byte array");
            }
            BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
            BerUtil.putLength(bbos, byteArray.Length);
            bbos.writeBytes(byteArray);
            return (0);
        }

        /// <summary>
        /// Unsigned mode casts to ushort, so -1 is passed as 65535 and -32768 as 32768; otherwise
        /// the signed value is kept.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, short s, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (ushort)s);
                }
                else
                {
                    BerUtil.putValue(bbos, s);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (ushort)s);
                }
                else
                {
                    BerUtil.putValue(bbos, s);
                }
            }
            return (0);
        }

        /// <summary>
        /// Same scheme for int: with isUnsigned, -1 is passed as uint 4294967295.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, int i, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (uint)i);
                }
                else
                {
                    BerUtil.putValue(bbos, i);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (uint)i);
                }
                else
                {
                    BerUtil.putValue(bbos, i);
                }
            }
            return (0);
        }

        /// <summary>
        /// With isUnsigned, the (ulong) cast wraps negatives, e.g. -1 becomes 18446744073709551615.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, long l, int tagClass, int tagNumber, int formattingMode, bool isUnsigned)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (ulong)l);
                }
                else
                {
                    BerUtil.putValue(bbos, l);
                }
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                if (isUnsigned)
                {
                    BerUtil.putValue(bbos, (ulong)l);
                }
                else
                {
                    BerUtil.putValue(bbos, l);
                }
            }
            return (0);
        }

        /// <summary>
        /// Floats and doubles have no signed or unsigned choice; the wrapper rule is the same as
        /// for bool.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, float f, int tagClass, int tagNumber, int formattingMode)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, f);
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, f);
            }
            return (0);
        }

        public static int encode(ByteBufferOutputStream bbos, double d, int tagClass, int tagNumber, int formattingMode)
        {
            if ((formattingMode & 0x80000) != 0)
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
                BerUtil.putIndefiniteLengthOctet(bbos);
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, d);
                BerUtil.putEndOfContentOctets(bbos);
            }
            else
            {
                BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
                BerUtil.putValue(bbos, d);
            }
            return (0);
        }

        /// <summary>
        /// Always a bare primitive element. The wrapper added by encodeNullable(string) is the only
        /// one a string can get.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, string s, int tagClass, int tagNumber, int formattingMode)
        {
            BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
            BerUtil.putValue(bbos, s);
            return (0);
        }

        /// <summary>
        /// The tag number comes from ainfo.id(), not from a parameter. A null list returns -1 and
        /// writes nothing.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, ArrayList array, int tagClass, AttributeInfo ainfo)
        {
            int tagNumber = ainfo.id();
            if (array == null)
            {
                return -1;
            }
            // Only the first element is tested. When it is a byte and the formatting mode is
            // exactly 0, 2, 3 or 4, the whole list becomes one primitive byte string, and each
            // later element must be a byte or sbyte or the unboxing cast in encodeByteArray throws
            // InvalidCastException. An empty list or any other mode falls through to the
            // constructed form.
            if ((array.Count > 0) && array[0] is byte)
            {
                switch (ainfo.formattingMode())
                {
                    case 0:
                    case 4:
                    case 2:
                    case 3:
                        return encodeByteArray(bbos, array, tagClass, tagNumber, ainfo.formattingMode());
                }
            }
            // Constructed form: each element goes through the universal visitor built on the same
            // bbos and ainfo, between this indefinite-length header and the end-of-content below.
            BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
            BerUtil.putIndefiniteLengthOctet(bbos);
            BerEncoderUtil_UniversalVisitor visitor = new BerEncoderUtil_UniversalVisitor(bbos, ainfo);
            int count = array.Count;
            for (int i = 0; i < count; i++)
            {
                object obj = array[i];
                // A null element throws after the header and any earlier elements are already in
                // bbos, leaving an unterminated container there.
                if (obj == null)
                {
                    throw new IOException("Null element in array");
                }
                visitor.visit(obj);
            }
            BerUtil.putEndOfContentOctets(bbos);
            return (0);
        }

        /// <summary>
        /// Generic twin of the ArrayList overload, with the same null, first-element and mode
        /// rules.
        /// </summary>
        public static int encode<T>(ByteBufferOutputStream bbos, IList<T> array, int tagClass, AttributeInfo ainfo)
        {
            int tagNumber = ainfo.id();
            if (array == null)
            {
                return -1;
            }
            if ((array.Count > 0) && array[0] is byte)
            {
                switch (ainfo.formattingMode())
                {
                    case 0:
                    case 4:
                    case 2:
                    case 3:
                        // The check on the first element does not guarantee T is byte. If T is not
                        // byte, the as-cast gives null and the elements are unboxed one by one.
                        return encodeByteArray(bbos, array as IList<byte> ?? array.Select(e => (byte)(object)e).ToList(), tagClass, tagNumber, ainfo.formattingMode());
                }
            }
            BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
            BerUtil.putIndefiniteLengthOctet(bbos);
            BerEncoderUtil_UniversalVisitor visitor = new BerEncoderUtil_UniversalVisitor(bbos, ainfo);
            int count = array.Count;
            for (int i = 0; i < count; i++)
            {
                object obj = array[i];
                if (obj == null)
                {
                    throw new IOException("Null element in array");
                }
                visitor.visit(obj);
            }
            BerUtil.putEndOfContentOctets(bbos);
            return (0);
        }

        /// <summary>
        /// Null returns -1 with nothing written. Otherwise getArrayList() is read for the shortcut
        /// test, and the elements are walked by accessArrayElements with the universal visitor.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, EncodeableArray array, int tagClass, AttributeInfo ainfo)
        {
            int tagNumber = ainfo.id();
            if (array == null)
            {
                return (-(1));
            }
            ArrayList list = array.getArrayList();
            // Here the shortcut tests the first element for sbyte rather than byte and does not
            // look at the formatting mode. Any list starting with an sbyte is therefore written as
            // a primitive byte string.
            if ((list.Count > 0) && list[0] is sbyte)
            {
                return encodeByteArray(bbos, list, tagClass, tagNumber, ainfo.formattingMode());
            }
            BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
            BerUtil.putIndefiniteLengthOctet(bbos);
            BerEncoderUtil_UniversalVisitor visitor = new BerEncoderUtil_UniversalVisitor(bbos, ainfo);
            array.accessArrayElements(visitor);
            BerUtil.putEndOfContentOctets(bbos);
            return (0);
        }

        /// <summary>
        /// Writes a constructed, indefinite-length element and lets the sequence pass each
        /// attribute to a BerEncoderUtil_Visitor that writes into the same bbos.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, EncodeableSequence sequence, int tagClass, int tagNumber, int formattingMode)
        {
            BerEncoderUtil_Visitor visitor = new BerEncoderUtil_Visitor(bbos, 128);
            BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
            BerUtil.putIndefiniteLengthOctet(bbos);
            int status = sequence.AccessAttributes(visitor);
            // A non-zero status from AccessAttributes returns -1 before the end-of-content octets,
            // leaving the container open in bbos.
            if (status != 0)
            {
                return (-(1));
            }
            BerUtil.putEndOfContentOctets(bbos);
            return (0);
        }

        /// <summary>
        /// Writes the outer constructed element and, unless bit 0x10000 of formattingMode is set, a
        /// second constructed layer with tag class 0x80 and tag number 0 around the selected
        /// alternative. End-of-content octets are written innermost first, so the layers close in
        /// reverse of the order they were opened.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, EncodeableChoice choice, int tagClass, int tagNumber, int formattingMode)
        {
            BerUtil.putIdentifierOctets(bbos, tagClass, 0x20, tagNumber);
            BerUtil.putIndefiniteLengthOctet(bbos);
            bool isSelectionUnwrapped = (formattingMode & 0x10000) != 0;
            if (!isSelectionUnwrapped)
            {
                BerUtil.putIdentifierOctets(bbos, 0x80, 0x20, 0);
                BerUtil.putIndefiniteLengthOctet(bbos);
            }
            // A choice whose selectionId is INVALID_SELECTIONID (-1) has no alternative, so only
            // the empty layer or layers are written.
            if (choice.selectionId() != EncodeableChoice_Fields.INVALID_SELECTIONID)
            {
                BerEncoderUtil_Visitor visitor = new BerEncoderUtil_Visitor(bbos, 0x80);
                int status = choice.accessSelection(visitor);
                // On failure -1 is returned before any end-of-content, leaving one or two
                // containers open in bbos.
                if (status != 0)
                {
                    return (-(1));
                }
            }
            if (!isSelectionUnwrapped)
            {
                BerUtil.putEndOfContentOctets(bbos);
            }
            BerUtil.putEndOfContentOctets(bbos);
            return (0);
        }

        /// <summary>
        /// The identifier is written first, so an unrecognised dateTimeType throws IOException with
        /// the identifier already in bbos. The type is matched by reference against the three
        /// static DateTimeType instances, and a null type also takes the throw path. The chosen
        /// text goes out as a primitive string value.
        /// </summary>
        public static int encode(ByteBufferOutputStream bbos, Datetime datetime, int tagClass, int tagNumber, int formattingMode, DateTimeType dateTimeType)
        {
            BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);

            string dateString;
            if (dateTimeType == DateTimeType.DATE_TIME)
            {
                dateString = DatetimeIso8601Util.generateDatetimeTz(datetime);
            }
            else if (dateTimeType == DateTimeType.DATE)
            {
                dateString = DatetimeIso8601Util.generateDateTz(datetime);
            }
            else if (dateTimeType == DateTimeType.TIME)
            {
                dateString = DatetimeIso8601Util.generateTimeTz(datetime);
            }
            else
            {
                throw new IOException("Unsupported datetime type");
            }
            BerUtil.putValue(bbos, dateString);
            return 0;
        }

        /// <summary>
        /// Length is the element count, one octet per element. sbyte elements are reinterpreted bit
        /// for bit, so -1 is written as 255 and -128 as 128; byte elements go out unchanged, and
        /// any other type fails the unboxing cast with InvalidCastException.
        /// </summary>
        private static int encodeByteArray(ByteBufferOutputStream bbos, ArrayList byteArray, int tagClass, int tagNumber, int formattingMode)
        {
            BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
            BerUtil.putLength(bbos, byteArray.Count);
            for (int i = 0; i < byteArray.Count; i++)
            {
                bbos.writeByte(byteArray[i] is sbyte ? unchecked((byte)(sbyte)byteArray[i]) : (byte)byteArray[i]);
            }
            return (0);
        }

        /// <summary>
        /// Same layout for a typed byte list; no conversion is needed.
        /// </summary>
        private static int encodeByteArray(ByteBufferOutputStream bbos, IList<byte> byteArray, int tagClass, int tagNumber, int formattingMode)
        {
            BerUtil.putIdentifierOctets(bbos, tagClass, 0, tagNumber);
            BerUtil.putLength(bbos, byteArray.Count);
            for (int i = 0; i < byteArray.Count; i++)
            {
                bbos.writeByte(byteArray[i]);
            }
            return (0);
        }
    }
}
