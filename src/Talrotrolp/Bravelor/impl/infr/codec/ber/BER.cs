using System;
using System.IO;
using System.Diagnostics;      // Trace
using System.Text;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.io;
using Talrotrolp.Bravelor.impl.infr.util;

namespace Talrotrolp.Bravelor.impl.infr.codec.ber {
    /// <summary>
    /// This class is used to represent different constants used in decoding , encoding
    /// </summary>
    /// <exclude/>
    public class BerConstants {
        ////////////////////////////////////////////////////////////////////////
        // Tag class field settings.
        ////////////////////////////////////////////////////////////////////////
        public const int UNIVERSAL        = 0x00;
        public const int APPLICATION      = 0x40;
        public const int CONTEXT_SPECIFIC = 0x80;
        public const int PRIVATE          = 0xc0;

        ////////////////////////////////////////////////////////////////////////
        // Tag type field settings.
        ////////////////////////////////////////////////////////////////////////
        public const int PRIMITIVE        = 0x00;
        public const int CONSTRUCTED      = 0x20;
        public const int CONSTRUCTED_ENCODING = CONSTRUCTED;

        // End-of-content octet that closes an indefinite length.
        public const int EOC              = 0x00;

        // the desired output encode format representation for byte-arrays
        // and strings, may or may not match the input parsed format.
        public const int DEFAULT           = 0;
        public const int DEC               = 1;
        public const int HEX               = 2;
        public const int BASE64            = 3;
        public const int TEXT              = 4;
        public const int LIST              = 5;

        public const int TYPE_MASK         = 7;

        ////////////////////////////////////////////////////////////////////////
        // Targeted encoding switches
        // (these sets are different per target encoding format)
        //
        ////////////////////////////////////////////////////////////////////////
        // common to all at some granularity

        // Note the difference between this and the Simple content flag
        public const int IS_UNTAGGED                =  0x010000; // 2^16 // missing
        public const int IS_ATTRIBUTE               =  0x020000; // 2^17 // missing
        public const int IS_SIMPLE_CONTENT          =  0x040000; // 2^18 // value
        public const int IS_NILLABLE                =  0x080000; // 2^19 // xsi
        
        public const int FLAGS_MASK                 =  0x0f0000;

    }
    
    /// <summary>
    /// Maps an attribute's data type, and for some types its formatting mode, to a universal BER
    /// tag number.
    /// </summary>
    internal class BerUniversalTagNumberSelector {
        private const int BOOL              = 0x1; // Universal primitive tag number 1.
        private const int INT               = 0x2; // Universal primitive tag number 2.
        private const int OCTET_STRING      = 0x4; // Universal primitive tag number 4.
        private const int REAL              = 0x9; // Universal primitive tag number 9.
        private const int ENUMERATION       = 0xa; // Universal primitive tag number 10.
        private const int UTF8_STRING       = 0xc; // Universal primitive tag number 12.
        private const int SEQUENCE          = 0x10; // Universal constructed tag number 16.
        private const int VISIBLE_STRING    = 0x1a; // Universal primitive tag number 26.

        // Basic overload to select universal tag index based on data type.
        public static int select(bool b, AttributeInfo ainfo)
        {
            return BOOL;
        }

        public static int select(byte b, AttributeInfo ainfo)
        {
            return INT ;
        }

        /// <summary>
        /// DEFAULT, BASE64, HEX and TEXT all map to OCTET_STRING. Any other mode, including DEC and
        /// LIST, maps to UTF8_STRING. Only the low three format bits are switched on here, as for
        /// strings.
        /// </summary>
        public static int select(byte[] ba, AttributeInfo ainfo)
        {
            // if 'ainfo is hex or base64 force byteArray to the OctetString type
            switch ( ainfo.formattingMode() & BerConstants.TYPE_MASK ) {
                case BerConstants.DEFAULT:
                case BerConstants.BASE64:
                case BerConstants.HEX:
                case BerConstants.TEXT:
                    return OCTET_STRING;
                default:
                    return UTF8_STRING;
            }
        }

        public static int select(short s, AttributeInfo ainfo)
        {
            return INT;
        }

        public static int select(int i, AttributeInfo ainfo)
        {
            if (ainfo.EnumerationType) {
                return ENUMERATION;
            }
            return INT;
        }

        public static int select(long l, AttributeInfo ainfo)
        {
            return INT;
        }

        public static int select(float f, AttributeInfo ainfo)
        {
            return REAL;
        }

        public static int select(double d, AttributeInfo ainfo)
        {
            return REAL;
        }

        public static int select(string s, AttributeInfo ainfo)
        {
            // Only the low three format bits are compared. Flag bits in FLAGS_MASK are ignored.
            int mode = ainfo.formattingMode() & BerConstants.TYPE_MASK;
            if (mode == BerConstants.BASE64 || mode == BerConstants.HEX) {
                return OCTET_STRING;
            }
            else {
                System.Diagnostics.Trace.Assert(mode == BerConstants.DEFAULT ||
                                                mode == BerConstants.TEXT);
                return UTF8_STRING;
            }
        }

        public static int select(Encodeable encodableObject, AttributeInfo ainfo)
        {
            // Lists and sequences may NOT have 'primitive' tags.

            return SEQUENCE;
        }

        public static int select(Datetime dateTime, AttributeInfo ainfo)
        {
		    // 'Datetime' attributes have specific tag identifier.
            return VISIBLE_STRING;
        }        
    }


    internal class BerUtil {
        public const int INDEFINITE_LENGTH = -1; // See notes about long form and indefinite length octets. */
        public const int UNIVERSAL_TAGCLASS = BerConstants.UNIVERSAL;
        private const int MAX_TAG_NUMBER_IN_ONE_OCTET = 30; // 0x1e
        private const int NUM_VALUE_BITS_IN_TAG_OCTET = 7;
        private const int MULTI_OCTET_TAG_NUMBER_LEADING_BITS = 31;  

        /// <summary>
        /// Number of 7-bit groups needed for an int tag number plus one, for example 32 / 7 + 1 = 5
        /// octets.
        /// </summary>
        private static readonly int MAX_TAG_NUMBER_OCTETS
                                            = Limits.INTEGER_NUM_BITS
                                              / NUM_VALUE_BITS_IN_TAG_OCTET
                                              + 1;

        private const int SEVEN_BITS_MASK   = 0x7f;
        private const int BYTE_MSB_MASK     = 0x80;

        private static byte LONG_FORM_LENGTH_FLAG_MASK = BYTE_MSB_MASK;
        private const byte LONG_FORM_LENGTH_VALUE_MASK = SEVEN_BITS_MASK;

        private static byte INDEFINITE_LENGTH_OCTET = BYTE_MSB_MASK;

        #region Peek Methods

        public static int peekTagClass(ByteBufferInputStream bbis) {
            return bbis.peekByte() & TAG_CLASS_MASK;
        }

        public static int peekTagType(ByteBufferInputStream bbis) {
            return bbis.peekByte() & TAG_TYPE_MASK;
        }
        
        /// <summary>
        /// Reads the tag number and then rewinds, so the stream position is unchanged afterwards.
        /// The mark limit covers all available bytes, so the reset stays valid however many octets
        /// are read.
        /// </summary>
        public static int peekTagNumber(ByteBufferInputStream bbis) {
            int bytesAvailable = bbis.available();
            bbis.mark(bytesAvailable); // Mark current position.

            BytesConsumedCounter counter =
                                 new BytesConsumedCounter();
            
            int tagNumber = getIdentifierOctets(bbis, counter);
            bbis.reset(); // Restore original position.

            return tagNumber;
        }
        #endregion

        #region Identifier and Length Octets
        // Constants to use with Identifier Octets as described in ISO 8825:
        //    78543210
        // 1stByte xxxyyyyy
        //                 &              x is tag class.
        //            &                   y is tag type.
        //          &&&&&                 y is tag number.
        //              &                 y begins binary representation
        //                                  of multi-octet (long-form) tag id.
        //            &&&&&&&             y is part of a multi-octet tag id; bit 7
        //                                  is MSB of tag identifier and extension.
        // nthByte 1ooooooo
        //          &&&&&&&              o continues multi-octet tag number.
        //                               n is last octet of multi-octet tag id.

        private const int TAG_CLASS_MASK   = 0xc0; // 11000000.
        private const int TAG_TYPE_MASK    = 0x20; // 00100000.
        private const int TAG_NUMBER_MASK  = 0x1f; // 00011111.

        // Constants to use with Length Octets as described in ISO 8825:
        // 1stByte 0xxxxxxx              x is length in short-form.
        //                 &             1 indicates long-form.
        // 1stByte 1xxxxxxx              x is number of octets for length.
        // nthByte yyyyyyyy              y is continued length in long-form.
        // 1stByte 10000000              Indefinite length.

        private const int MAX_INTEGER_NUM_BYTES = 9;
        
        /// <summary>
        /// Decodes the tag number and discards the class and type bits. Each octet read is added to
        /// the counter.
        /// </summary>
        public static int getIdentifierOctets(ByteBufferInputStream bbis,
                                              BytesConsumedCounter counter) {
            int octet = bbis.readByte();  // Get octet.
            ++counter.d_bytesConsumed;

            // Check for long-form of identifier octets, not for low tag number.
            if ((octet & TAG_NUMBER_MASK) != TAG_NUMBER_MASK) {
                return (octet &(TAG_NUMBER_MASK));
            }

            int number = 0;

            // Determine the maximum number of identifier octets being used in
            // long-form representation, then count ACTUAL iterations up to that
            // number, beacuse some octets may not be present in encoded value.

            for (int i = 0; i < MAX_TAG_NUMBER_OCTETS; ++i) {
                octet = bbis.readByte();  // Get octet.
                ++counter.d_bytesConsumed;

                // Big-endian base 128. For example, 0x81 0x00 decodes to 128.
                number <<= NUM_VALUE_BITS_IN_TAG_OCTET;
                number |= octet & SEVEN_BITS_MASK;   // 01111111.

                /// Check for end of multi-octet tag identifier.
                if ((octet & BYTE_MSB_MASK) == 0) { // 10000000
                    return number;
                }
            }

            // More than MAX_TAG_NUMBER_OCTETS continuation octets is treated as malformed.
            throw new IOException("Invalid tag id.");
        }

        /// <summary>
        /// Returns the content length, or INDEFINITE_LENGTH (-1) for the 0x80 octet.
        /// </summary>
        public static Int64 getLength(ByteBufferInputStream bbis,
                                      BytesConsumedCounter counter) {
            Byte octet = bbis.readByte();
            ++counter.d_bytesConsumed;

            // Checked before the long-form test, because 0x80 also has the long-form bit set.
            if (octet == INDEFINITE_LENGTH_OCTET) {
                return INDEFINITE_LENGTH;
            }

            int byteCopy = (int)octet;
            Int64 length = byteCopy;

            // Check for long-form, short-form has indicator bit set to zero.
            if ((length & LONG_FORM_LENGTH_FLAG_MASK) == 0) {
                return (length);
            }

            // Below equivalent to: test last 7 bits of octet are/are not zero.
            length &= LONG_FORM_LENGTH_VALUE_MASK;
            // At most four length octets are accepted, for example 0x82 0x01 0x00 means length
            // 256.
            if (length > sizeof(int)) {
                throw new IOException("Bad length.");
            }

            Int64 result = 0;
            // Determine the expected number of content octets.
            for (int i = 0; i < length; ++i) {
                // Unsigned first.
                byteCopy = bbis.readByte();
                result <<= 8;
                result |= (byte)byteCopy;
            }

            counter.d_bytesConsumed += (int)length;
            return result;
        }

        public static bool getEndOfContentOctets(ByteBufferInputStream bbis,
                                                 BytesConsumedCounter counter) {
            // Counts both end-of-content octets before reading them, so the counter advances by 2
            // even when the read fails and false is returned.
            counter.d_bytesConsumed += 2;

            try {
                return (bbis.readByte() == BerConstants.EOC && bbis.readByte() == BerConstants.EOC);
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        #endregion

        #region Get Value

        /// <summary>
        /// Expects a length octet of exactly 1, followed by one content octet. Any nonzero content
        /// octet decodes as true.
        /// </summary>
        public static bool getBooleanValue(ByteBufferInputStream bbis,
                                           BytesConsumedCounter counter) {
            if (bbis.readByte() != 1) {
                throw new System.IO.IOException("Bad length for boolean.");
            }

            counter.d_bytesConsumed += 2;
            return (bbis.readByte() != 0); // Return first octet of contents.
        }

        public static byte getByteValue(ByteBufferInputStream bbis,
                                        BytesConsumedCounter counter,
                                        bool isUnsigned) {
            if (isUnsigned) {
                // An unsigned byte may carry a leading zero octet, so two content octets are
                // allowed. For example, 200 is encoded as 00 C8.
                return (byte)getIntegralValueGivenLength(bbis, sizeof(byte)+1, counter);
            }

            if (bbis.readByte() != 1) {
                throw new System.IO.IOException("Bad length for byte.");
            }

            counter.d_bytesConsumed += 2;
            return bbis.readByte();
        }

        public static Int16 getShortValue(ByteBufferInputStream bbis,
                                          BytesConsumedCounter counter,
                                          bool isUnsigned) {
            if (isUnsigned) {
                // Unsigned values allow a doubled length. The result is truncated to the target
                // type by the cast.
                return (Int16)getIntegralValueGivenLength(bbis, sizeof(Int16)*2, counter);
            }
            return (Int16)getIntegralValueGivenLength(bbis, sizeof(Int16), counter);
        }

        public static Int32 getIntegerValue(ByteBufferInputStream bbis,
				                   BytesConsumedCounter counter,
                                   bool isUnsigned)
        {
            if (isUnsigned) {
                return (Int32)getIntegralValueGivenLength(bbis, sizeof(Int32)*2, counter);
            }
            return (Int32)getIntegralValueGivenLength(bbis, sizeof(Int32), counter);
        }

        public static Int64 getLongValue(ByteBufferInputStream bbis,
                                         BytesConsumedCounter counter,
                                         bool isUnsigned) {
            if (isUnsigned) {
                // Allows one extra octet for the leading zero that values above Int64.MaxValue
                // carry, matching putValue(UInt64).
                return getIntegralValueGivenLength(bbis, sizeof(Int64)+1, counter);
            }
            return getIntegralValueGivenLength(bbis, sizeof(Int64), counter);
        }

        public static float getFloatValue(ByteBufferInputStream bbis,
                                          BytesConsumedCounter counter) {
            return (float)BerUtilImpl.getDoubleValue(bbis, counter);
        }

        public static Double getDoubleValue(ByteBufferInputStream bbis,
                                            BytesConsumedCounter counter) {
            return BerUtilImpl.getDoubleValue(bbis, counter);
        }

        public static string getStringValue(ByteBufferInputStream bbis,
                                            BytesConsumedCounter counter) {
            Int64 length = getLength(bbis, counter);
            // Rejects lengths beyond the available bytes. This also rejects the indefinite length,
            // which decodes as -1.
            if (length < 0 || length > bbis.available()) {
                throw new System.IO.IOException("Bad length for string.");
            }
            int blobLen = (int)length;

            if (blobLen == 0) {
                return new StringBuilder().ToString();
            }

            counter.d_bytesConsumed += blobLen;

            byte[] src = new byte[blobLen];
            bbis.read(src);
            return Encoding.UTF8.GetString(src, 0, src.Length);
        }
        /// <summary>
        /// Reads a length octet and then that many content octets. A length larger than typeLength
        /// throws before any content is read.
        /// </summary>
        private static long getIntegralValueGivenLength(ByteBufferInputStream bbis,
                                                        int typeLength,
                                                        BytesConsumedCounter counter)
        {
            int length = bbis.readByte();
            if (length > typeLength) {
                throw new System.IO.IOException("Bad length for integral type: "
                + Convert.ToString(length) + ".");
            }
            // The added 1 counts the length octet itself.
            counter.d_bytesConsumed += length + 1;
            return BerUtilImpl.getIntegerGivenLength(bbis, length);
        }
        #endregion        

        #region Put Methods
        
        /// <summary>
        /// Returns -1 without writing for a negative tag number, and 0 once the identifier octets
        /// are written.
        /// </summary>
        public static int putIdentifierOctets(ByteBufferOutputStream bbos,
                                              int tagClass,
                                              int tagType,
                                              int tagNumber) {
            // Return error before writing to buffer if supplied tag number is
            // negative. Unable to guard against an unknown user or application
            // supplied 'tagClass' or 'tagType'.
            if (tagNumber < 0) {
                return -1;
            }


            // Determine how many octets (if any more than one) and which 
            // bit shift value for the MSB of the tag number.

            // Encode most common case first - no multi-octet tag identifiers.
            if (tagNumber <= MAX_TAG_NUMBER_IN_ONE_OCTET) {
                byte bb = (byte)(tagClass | tagType | tagNumber);
                bbos.writeByte(bb);
                return 0;
            }

            // Create and add leading octet for long-form tag indentifier case.
            byte pb = (byte)(tagClass | tagType
                                      | MULTI_OCTET_TAG_NUMBER_LEADING_BITS);
            bbos.writeByte(pb);

            // Determine how many octets in long-form of tag identifier.
            int octetsNeeded = 0;
            int bitmask = SEVEN_BITS_MASK; // 7 bits available in each octet.
            // Finds the highest nonzero 7-bit group. For example, tag 200 needs 2 octets: 0x81
            // followed by 0x48.
            for (int totalTagNumBits = 0, octetIndex=0;
                 Limits.INTEGER_NUM_BITS > totalTagNumBits;
                 totalTagNumBits += NUM_VALUE_BITS_IN_TAG_OCTET, ++octetIndex)
            {
                if ((tagNumber & bitmask) != 0) {
                    octetsNeeded = octetIndex+1;
                }
                bitmask <<= NUM_VALUE_BITS_IN_TAG_OCTET;
            }

            Trace.Assert(octetsNeeded <= MAX_TAG_NUMBER_OCTETS);

            int tagNumMsbShift = NUM_VALUE_BITS_IN_TAG_OCTET
                                 * (octetsNeeded-1);

            int tagNumMask = (SEVEN_BITS_MASK << tagNumMsbShift);

            // Every octet but the last carries the continuation bit. The final octet is written
            // separately with that bit clear.
            for (int i = 0; i < octetsNeeded-1; ++i) {
                byte pn = (byte)(((tagNumber & tagNumMask) >> tagNumMsbShift)
                                        | BYTE_MSB_MASK); // 10000000
                bbos.writeByte(pn);

                tagNumMsbShift -= NUM_VALUE_BITS_IN_TAG_OCTET;
                tagNumMask = SEVEN_BITS_MASK << tagNumMsbShift;
            }

            // Add least significant octet of tag number.
            tagNumber &= SEVEN_BITS_MASK; // Clear all but last 7 bits.
            bbos.writeByte(tagNumber);
            return 0;
        }

        /// <summary>
        /// Returns -1 without writing for a negative length. Lengths 0..127 use a single short-form
        /// octet.
        /// </summary>
        public static int putLength(ByteBufferOutputStream bbos,
                                    int length) {
            if (length < 0) {
                return -1;
            }

            // Use short-form Length octet for length <= 127 (7 bits == 0x7f).
            if (length <= SEVEN_BITS_MASK) {
                bbos.writeByte((byte)length);
                return 0;
            }

            // Either int's are 4 bytes.
            int octetsNeeded = 4;
            uint bitmask = 0xff000000;

            // Determine how much reversal is needed for byte-ordering.
            while ((length & bitmask) == 0)
            {
                --octetsNeeded;
                bitmask >>= 8;
            }

            // Create and add Length octet of long-form length (= 10000NNN).
            byte pb = (byte)(octetsNeeded | LONG_FORM_LENGTH_FLAG_MASK);
            bbos.writeByte(pb);

            BerUtilImpl.putIntegerGivenLength(bbos, length, octetsNeeded);
            return 0;
        }

        public static void putIndefiniteLengthOctet(
                                ByteBufferOutputStream bbos)
        {
            bbos.writeByte(INDEFINITE_LENGTH_OCTET);
        }

        public static void putEndOfContentOctets(
                                ByteBufferOutputStream bbos)
        {
            bbos.writeByte(BerConstants.EOC);
            bbos.writeByte(BerConstants.EOC);
        }

        #region Put Value

        public static void putValue(ByteBufferOutputStream bbos, bool b)
        {
            bbos.writeByte(1);
            bbos.writeByte(((b == false) ? 0 : 1));
        }

        /// <summary>
        /// Values 0..127 fit in a single content octet. Larger values are passed to the general
        /// integer encoder so that they are not read back as negative.
        /// </summary>
        public static void putValue(ByteBufferOutputStream bbos, byte b)
        {
            if (b > SEVEN_BITS_MASK)
            {
                BerUtilImpl.putIntegerValue(bbos, b);
                return;
            }
            
            bbos.writeByte(1);
            bbos.writeByte(b);
        }

        public static void putValue(ByteBufferOutputStream bbos, sbyte b)
        {
            bbos.writeByte(1);
            bbos.writeByte((byte)b);
        }

        public static void putValue(ByteBufferOutputStream bbos, Int16 s)
        {
            BerUtilImpl.putIntegerValue(bbos, s);
        }

        public static void putValue(ByteBufferOutputStream bbos, UInt16 s)
        {
            BerUtilImpl.putIntegerValue(bbos, s);
        }

        public static void putValue(ByteBufferOutputStream bbos, Int32 i)
        {
            BerUtilImpl.putIntegerValue(bbos, i);
        }

        public static void putValue(ByteBufferOutputStream bbos, UInt32 i)
        {
            BerUtilImpl.putIntegerValue(bbos, i);
        }

        public static void putValue(ByteBufferOutputStream bbos, Int64 l)
        {
            BerUtilImpl.putIntegerValue(bbos, l);
        }

        public static void putValue(ByteBufferOutputStream bbos, UInt64 l)
        {
            // Only values above Int64.MaxValue need the 9-octet form, with a zero octet in front.
            // Smaller values encode the same way as Int64.
            if (l > Int64.MaxValue) {
                byte length = sizeof(Int64)+1;
                bbos.writeByte(length);                         // LEN

                // Since the supplied value is unsigned, it may need an MSB
                // whose value is all zeroes to prevent the 2s-complement
                // representation from being negative.

                bbos.writeByte(0);
                BerUtilImpl.putIntegerGivenLength(bbos, (Int64) l, sizeof(Int64));
                return;
            }
            BerUtilImpl.putIntegerValue(bbos, (Int64) l);
        }

        public static void putValue(ByteBufferOutputStream bbos, float f)
        {
            BerUtilImpl.putDoubleValue(bbos, f);
        }

        public static void putValue(ByteBufferOutputStream bbos, double d)
        {
            BerUtilImpl.putDoubleValue(bbos, d);
        }

        /// <summary>
        /// The length is the UTF-8 byte count, not the character count. A multi-byte character adds
        /// more than 1 to it.
        /// </summary>
        public static void putValue(ByteBufferOutputStream bbos, string str)
        {
            byte[] temp = Encoding.UTF8.GetBytes(str);

            int blobLen = temp.Length;
            putLength(bbos, blobLen);
            bbos.writeBytes(temp);
        }

        #endregion // Put Value

        #endregion // Put methods

        /// <summary>
        /// Running total of octets read, shared across nested decode calls so callers can tell
        /// where the current element ends.
        /// </summary>
        public class BytesConsumedCounter {
            public int d_bytesConsumed;

        }

    }
}
