/*
 * Writes the named attributes of an encodeable object as BER into a shared output stream, with one
 * visitAttribute overload per value type. The tag class is fixed when the visitor is built, while
 * each call takes the tag number (ainfo.id()) and the formatting mode from the attribute info
 * passed with it. Each overload then hands off to BerEncoderUtil_Imp. Nullable value types,
 * strings, sequences, choices and Datetime go through encodeNullable, plain value types and byte
 * arrays through encode, and lists and EncodeableArray through encode with the whole attribute
 * info. Each overload returns the delegate's result and rethrows any IOException as a
 * SystemException that wraps it.
 */
using System;
using System.Collections;
using System.IO;



namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {



/// <summary>
/// Unlike the universal visitor, the tag class here comes from the caller and the tag number from
/// the attribute's id, not from a selector.
/// </summary>
internal sealed class BerEncoderUtil_Visitor :
    AttributeVisitor
{
    Talrotrolp.Bravelor.impl.infr.io.ByteBufferOutputStream  d_bbos;
    /// <summary>
    /// The same tag class is applied to every attribute this instance encodes, whatever its value
    /// type.
    /// </summary>
    int                                                     d_tagClass;

    public BerEncoderUtil_Visitor(
                              Talrotrolp.Bravelor.impl.infr.io.ByteBufferOutputStream bbos,
                              int                                                    tagClass)
    {
        d_bbos      = bbos;
        d_tagClass  = tagClass;
    }

    /// <summary>
    /// Whether a null value writes anything, and what count it returns, is decided by
    /// encodeNullable, not here. The bool overloads carry no unsigned flag.
    /// </summary>
    public int visitAttribute(Nullable<bool> theBool, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theBool,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// The integer-like nullable overloads pass ainfo.Unsigned read on each call, so one visitor
    /// can encode signed and unsigned attributes side by side.
    /// </summary>
    public int visitAttribute(Nullable<byte> theByte, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theByte,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(Nullable<short> theShort, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theShort,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(Nullable<int> theInt, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theInt,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(Nullable<long> theLong, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theLong,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// The nullable float and double overloads pass ainfo.Unsigned, while the plain float and
    /// double overloads below do not.
    /// </summary>
    public int visitAttribute(Nullable<float> theFloat, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theFloat,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(Nullable<double> theDouble, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     theDouble,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// The plain value-type overloads always have a value, so they call encode directly instead of
    /// encodeNullable.
    /// </summary>
    public int visitAttribute(bool theBool, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         theBool,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// A byte array goes through encode, not encodeNullable, so a null array is left to that
    /// overload to handle.
    /// </summary>
    public int visitAttribute(byte[] ba, AttributeInfo ainfo)      { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         ba,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(byte     b, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         b,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode(),
                                         ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(short    s, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         s,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode(),
                                         ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(int      i, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         i,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode(),
                                         ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(long     l, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         l,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode(),
                                         ainfo.Unsigned);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(float    f, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         f,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    public int visitAttribute(double   d, AttributeInfo ainfo)             { 
        try {
            return BerEncoderUtil_Imp.encode(
                                         d_bbos,
                                         d,
                                         d_tagClass,
                                         ainfo.id(),
                                         ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// Strings are reference values, so they go through encodeNullable, which decides what a null
    /// string produces.
    /// </summary>
    public int visitAttribute(string  str, AttributeInfo ainfo)     { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(
                                               d_bbos,
                                               str,
                                               d_tagClass,
                                               ainfo.id(),
                                               ainfo.formattingMode());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// A null encodeable returns 0 and writes nothing here, unlike the universal visitor, which
    /// throws on null. Sequences and choices go through encodeNullable with the id and formatting
    /// mode. Arrays go through encode with the whole ainfo.
    /// </summary>
    public int visitAttribute(Encodeable encodeable, AttributeInfo ainfo) {
        if (encodeable == null) return 0;

        try {
            if (encodeable is EncodeableSequence) {
                return BerEncoderUtil_Imp.encodeNullable(
                                                   d_bbos,
                                                   (EncodeableSequence)encodeable,
                                                   d_tagClass,
                                                   ainfo.id(),
                                                   ainfo.formattingMode());
            }
            else if (encodeable is EncodeableChoice) {
                return BerEncoderUtil_Imp.encodeNullable(
                                                   d_bbos,
                                                   (EncodeableChoice)encodeable,
                                                   d_tagClass,
                                                   ainfo.id(),
                                                   ainfo.formattingMode());
            }
            // This is a plain if, not an else-if, but it behaves the same, because both branches
            // above return.
            if (encodeable is EncodeableArray) {
                EncodeableArray ea = (EncodeableArray) encodeable;
                return BerEncoderUtil_Imp.encode(d_bbos, ea, d_tagClass, ainfo);
            }
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
        // Reached only for an Encodeable that is not a sequence, choice or array. It sits outside
        // the try, so this ArgumentException is not wrapped and names the attribute.
        throw new ArgumentException("Invalid object: " + ainfo.name());
    }

    /// <summary>
    /// Lists pass the whole AttributeInfo rather than only the id and formatting mode, leaving the
    /// handling of each element to BerEncoderUtil_Imp.
    /// </summary>
    public int visitAttribute(System.Collections.ArrayList arrayList, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encode(d_bbos,
                                             arrayList,
                                             d_tagClass,
                                             ainfo);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }

    /// <summary>
    /// The type argument is passed explicitly, so the generic list overload of encode is called
    /// with the same element type the caller used.
    /// </summary>
    public int visitAttribute<T>(System.Collections.Generic.IList<T> arrayList, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encode<T>(d_bbos,
                                             arrayList,
                                             d_tagClass,
                                             ainfo);
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }


    /// <summary>
    /// The date-time type is read from ainfo on each call, unlike the universal visitor, which
    /// copies it once at construction. A null Datetime is left to encodeNullable.
    /// </summary>
    public int visitAttribute(Datetime dateTime, AttributeInfo ainfo) { 
        try {
            return BerEncoderUtil_Imp.encodeNullable(d_bbos,
                                                     dateTime,
                                                     d_tagClass,
                                                     ainfo.id(),
                                                     ainfo.formattingMode(),
                                                     ainfo.dateTimeType());
        }
        catch (IOException e) {
            throw new SystemException("IOException in encode", e);
        }
    }
}

}
