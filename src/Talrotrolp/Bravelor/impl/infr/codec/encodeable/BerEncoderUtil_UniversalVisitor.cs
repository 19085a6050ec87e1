/*
 * Writes one value of a universal ASN.1 type as BER into a shared output stream, when the value's
 * runtime type is only known at the call. The constructor keeps the stream and reads the
 * formatting mode, the unsigned flag and the date-time type from the attribute info once, so every
 * later visit reuses them. visit checks the object's type in a fixed order and hands it to the
 * matching BerEncoderUtil_Imp.encode overload. It always passes the universal tag class, with a
 * tag number that BerUniversalTagNumberSelector picks from the value and the attribute info.
 */
using System;
using System.IO;


namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable {
internal sealed class BerEncoderUtil_UniversalVisitor :
    ObjectAttributeVisitor
{
    /// <summary>
    /// Every visit writes into this same stream, so the bytes from successive calls land in it in
    /// call order.
    /// </summary>
    Talrotrolp.Bravelor.impl.infr.io.ByteBufferOutputStream  d_bbos;
    int                                             d_formattingMode;
    bool                                            d_isUnsigned;
    DateTimeType                                    d_dateTimeType;
    AttributeInfo                                   d_ainfo;

    public BerEncoderUtil_UniversalVisitor(
                               Talrotrolp.Bravelor.impl.infr.io.ByteBufferOutputStream bbos,
                               AttributeInfo                                  ainfo)
    {
        d_bbos          = bbos;
        // These settings are copied out of ainfo at construction, so later changes to what ainfo
        // returns do not reach them. d_ainfo itself is still read by the tag selector on every
        // visit.
        d_formattingMode= ainfo.formattingMode();
        d_isUnsigned    = ainfo.Unsigned;
        d_dateTimeType  = ainfo.dateTimeType();
        d_ainfo         = ainfo;
    }

    /// <summary>
    /// Returns whatever the chosen encode overload returns. Null throws ArgumentException before
    /// anything is written. An object that matches none of the tested types writes nothing and
    /// returns 0 rather than failing.
    /// </summary>
    public int visit(object t) {
        if (t == null) {
            throw new ArgumentException("Null universal element");
        }
        int encodedBytes = 0;
        try {
            // Only the byte, short, int and long branches also pass the unsigned flag. Only the
            // Datetime branch passes the date-time type.
            if (t is bool) {
                bool b = (bool)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                b,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(b, d_ainfo),
                                d_formattingMode);
            }
            else if (t is short) {
                short s = (short)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                s,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(s, d_ainfo),
                                d_formattingMode,
                                d_isUnsigned);
            }
            else if (t is byte[]) {
                // A byte array takes its own overload as a single value; it is not routed through
                // the byte branch below.
                byte[] ba = (byte[])t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                ba,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(ba, d_ainfo),
                                d_formattingMode);
            }
            else if (t is byte) {
                byte b = (byte)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                b,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(b, d_ainfo),
                                d_formattingMode,
                                d_isUnsigned);
            }
            else if (t is int) {
                int i = (int)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                i,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(i, d_ainfo),
                                d_formattingMode,
                                d_isUnsigned);
            }
            else if (t is long) {
                long l = (long)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                l,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(l, d_ainfo),
                                d_formattingMode,
                                d_isUnsigned);
            }
            else if (t is float) {
                float f = (float)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                f,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(f, d_ainfo),
                                d_formattingMode);
            }
            else if (t is double) {
                double dbl = (double)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                dbl,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(dbl, d_ainfo),
                                d_formattingMode);
            }
            else if (t is string) {
                string str = (string)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                str,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(str, d_ainfo),
                                d_formattingMode);
            }
            else if (t is EncodeableSequence) {
                // The value is cast to Encodeable so that the selector's Encodeable overload picks
                // the tag number, the same way as for choices.
                EncodeableSequence es = (EncodeableSequence)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                es,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select((Encodeable)es, d_ainfo),
                                d_formattingMode);
            }
            else if (t is EncodeableChoice) {
                EncodeableChoice ec = (EncodeableChoice)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                ec,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select((Encodeable)ec, d_ainfo),
                                d_formattingMode);
            }
            else if (t is Datetime) {
                Datetime datetime = (Datetime)t;
                encodedBytes = BerEncoderUtil_Imp.encode(d_bbos,
                                datetime,
                                (int)BerTagClass.ber_universal_cl,
                                Talrotrolp.Bravelor.impl.infr.codec.ber.BerUniversalTagNumberSelector.select(datetime, d_ainfo),
                                d_formattingMode,
                                d_dateTimeType);
            }
        }
        catch (IOException e) {
            // Callers see a SystemException with the IOException as its inner exception. Other
            // exceptions, such as the ArgumentException above, pass through unchanged.
            throw new SystemException("IOException in encode", e);
        }
        return encodedBytes;
    }
}

}
