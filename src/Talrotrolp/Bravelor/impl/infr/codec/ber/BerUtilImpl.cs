namespace Talrotrolp.Bravelor.impl.infr.codec.ber
{
	using System;
	using Talrotrolp.Bravelor.impl.infr.io;
	using Talrotrolp.Bravelor.impl.infr.util;
	
	using Trace = System.Diagnostics.Trace;

	/// <summary>
	/// Converts doubles and integers to and from a BER real and integer encoding. Every value is
	/// written as a length octet followed by that many content octets.
	/// </summary>
	internal class BerUtilImpl
	{
		// the masks and shifts
		private const  System.Int64 DOUBLE_EXPONENT_MASK = 0x7FF0000000000000L;
		private const  System.Int64 DOUBLE_MANTISSA_MASK = 0x000FFFFFFFFFFFFFL;
		private static readonly System.Int64 DOUBLE_SIGN_MASK = 1L << (Limits.LONG_NUM_BITS - 1);
		private const  System.Int64 DOUBLE_MANTISSA_IMPLICIT_ONE_MASK = 0x0010000000000000L;
		
		private const  System.Int32 DOUBLE_EXPONENT_SHIFT = 52;
		private const  System.Int32 DOUBLE_NUM_EXPONENT_BITS = 11;
		private const  System.Int32 DOUBLE_NUM_MANTISSA_BITS = 52;
		private const  System.Int32 DOUBLE_BIAS = 1023;

		// special exponents
		private const  System.Int32 DOUBLE_INFINITY_EXPONENT_ID = 0x7FF; // binary: 111 1111 1111

		// special IDs
		private const System.Byte POSITIVE_INFINITY_ID = 0x40; // binary: 0100 0000
		private const System.Byte NEGATIVE_INFINITY_ID = 0x41; // binary: 0100 0001
		private const System.Byte NAN_ID               = 0x42; // binary: 0100 0010

		// mantissa is all zeros in infinity encodings
		private const System.Int32 INFINITY_MANTISSA_ID = 0;

		// constants for encoding BER binary numbers
		private static System.Byte BINARY_POSITIVE_NUMBER_ID = 0x80;
		private static System.Byte BINARY_NEGATIVE_NUMBER_ID = 0xc0;
		private static System.Byte REAL_BINARY_ENCODING      = 0x80;

		private const System.Byte REAL_SIGN_MASK = 0x40; // binary: 0100 0000
		private const System.Byte REAL_BASE_MASK = 0x30; // binary: 0011 0000
		private const System.Byte REAL_BASE_SHIFT = 4;

		private const System.Byte BER_RESERVED_BASE = 0x3; // binary: 11

		private const System.Byte REAL_SCALE_FACTOR_MASK = 0xC; // binary: 0000 1100
		private const System.Byte REAL_SCALE_FACTOR_SHIFT = 2;

		private const System.Byte REAL_EXPONENT_LENGTH_MASK = 0x3; // binary: 00000011
		private const System.Byte REAL_MULTIPLE_EXPONENT_OCTETS = 0x4;

		private const System.Int32 MAX_INTEGER_NUM_BYTES = 9;
		

		

		// useful methods
		

		public static System.Int64 getIntegerGivenLength(ByteBufferInputStream bbis, int length)
		{
			// sign-extend from the first byte
			System.Int64 result = (bbis.peekByte() & 0x80) != 0 ? -1 : 0;
			// Each byte is shifted in below the sign fill. With length 2 and bytes 0xFF 0x38 the
			// result is -200. A length of zero returns the sign fill of the next byte without
			// consuming it.
			for (int n = 0; n < length; n++)
			{
				System.Int16 b = bbis.readByte();
				result <<= 8;
				// readByte returns a byte, so b always lies in 0..255 and is added as a clean octet.
				result |= (UInt16) b;
			}
			return result;
		}
		
		//-----------------------
		// DOUBLE
		//-----------------------
		
		// double
		public static double getDoubleValue(ByteBufferInputStream bbis, BerUtil.BytesConsumedCounter counter)
		{
			// The first octet is the content length. Zero means the value 0.0 with no further
			// bytes, which is how putDoubleValue writes zero.
			int kLength = (bbis.readByte());
			counter.d_bytesConsumed++;

			if (0 == kLength)
			{
				return 0;
			}
			
			int ieform = bbis.readByte();
			counter.d_bytesConsumed++;
			// The special values are a one-octet content with identifiers 0x40, 0x41 and 0x42.
			// They are checked before the binary bit because none of them has bit 0x80 set.
			if (POSITIVE_INFINITY_ID == ieform)
			{
				return double.PositiveInfinity;
			}
			if (NEGATIVE_INFINITY_ID == ieform)
			{
				return double.NegativeInfinity;
			}
			if (NAN_ID == ieform)
			{
				return double.NaN;
			}
			
			if (0 == (ieform & REAL_BINARY_ENCODING))
			{
				throw new System.IO.IOException("Decimal encoding not supported for doubles.");
			}
			
			// Bit 0x40 of the format octet holds the sign of the mantissa. The mantissa octets
			// themselves are read as an unsigned magnitude.
			int sign = (0 == (ieform & REAL_SIGN_MASK) ? 0 : 1);
			
			int b = (ieform & REAL_BASE_MASK) >> REAL_BASE_SHIFT;
			if (BER_RESERVED_BASE == b)
			{
				throw new System.IO.IOException("BER reserved base for real number.");
			}
			b *= 8;
			
			int factor = (ieform & REAL_SCALE_FACTOR_MASK) >> REAL_SCALE_FACTOR_SHIFT;
			
			// get the exponent length
			int exponentLength = (ieform & REAL_EXPONENT_LENGTH_MASK) + 1;
			
			//  if the exponent length is 4, that value is followd by an octet
			// containing the exponent length
			if (REAL_MULTIPLE_EXPONENT_OCTETS == exponentLength)
			{
				// The exponent octet count is capped at 8 so that it fits the 64-bit exponent.
				exponentLength = bbis.readByte();
				counter.d_bytesConsumed++;
				if (exponentLength > 8)
				{
					throw new System.IO.IOException("Exponent too long.");
				}
			}
			
			System.Int64 exponent = getIntegerGivenLength(bbis, exponentLength);
			counter.d_bytesConsumed += exponentLength;
			
			if (0 != b)
			{
				// A base of 8 or 16 scales the exponent to powers of two: times 3 for octal and
				// times 4 for hexadecimal.
				exponent *= (8 == b) ? 3 : 4;
			}
			
			exponent += factor;
			
			// The mantissa takes the octets left after the format octet and the exponent octets.
			// The extra length octet read for long exponents is taken off as well.
			int mantissaLength = kLength - exponentLength - 1
				- (REAL_MULTIPLE_EXPONENT_OCTETS == (ieform & REAL_EXPONENT_LENGTH_MASK) + 1 ? 1 : 0);
			
			System.Int64 mantissa = getIntegerGivenLength(bbis, mantissaLength);
			if (mantissaLength < 8)
			{
				// the mantissa is unsigned, so any sign fill above its octets is cleared
				mantissa &= ~(-1L << (8 * mantissaLength));
			}
			counter.d_bytesConsumed += mantissaLength;
			
			int highestOne = highestOneBit(mantissa);
			if (-1 == highestOne)
			{
				throw new System.IO.IOException("Bad mantissa.");
			}
			
			// This moves the leading one to bit 52 of the double. For example, mantissa 1 has its
			// top bit at index 63, so highestOne becomes 51 and the shift is 52.
			highestOne -= DOUBLE_NUM_EXPONENT_BITS + 1;
			
			exponent += DOUBLE_BIAS + DOUBLE_NUM_MANTISSA_BITS - highestOne - 1;
			
			if (exponent > 0)
			{
				// A normal result drops the leading one, because the IEEE format stores it
				// implicitly.
				mantissa <<= highestOne + 1;
				mantissa &= ~DOUBLE_MANTISSA_IMPLICIT_ONE_MASK;
			}
			else
			{
				// A non-positive biased exponent gives a subnormal. The mantissa is shifted right
				// by the shortfall and the exponent field is 0.
				mantissa <<= (int)exponent + highestOne;
				exponent = 0;
			}
			
			// put it together
			return assembleDouble(exponent, mantissa, sign);
		}
		

		// a method to put an int
		public static void putIntegerValue(ByteBufferOutputStream bbos, long l)
		{
			byte numBytes = numBytesToStream(l);

			// numBytesToStream always returns a value from 1 to 8, so this check holds for every
			// long.
			System.Diagnostics.Trace.Assert(numBytes > 0 && numBytes <= 8);
			bbos.writeByte(numBytes);
			putIntegerGivenLength(bbos, l, numBytes);
		}

		// a method to put a double
		public static void putDoubleValue(ByteBufferOutputStream bbos, double doubleVal)
		{
			// special case zeros - length, then kLength
			if (0 == doubleVal)
			{
				// Both +0.0 and -0.0 compare equal to 0, so each is written as a single zero
				// length octet and the sign of zero is not kept.
				bbos.writeByte(0);
				return;
			}
			
			// get the bit representation of the double
			long l = System.BitConverter.DoubleToInt64Bits(doubleVal);
			// compute the three component fields:

			// sign : value of the sign bit (0 or 1)
			int sign = ((l & DOUBLE_SIGN_MASK) != 0) ? 1 : 0;
			// exponent : value of the bit pattern interpreted as the biased
			//     exponent
			int exponent = (int)((l & DOUBLE_EXPONENT_MASK) >> DOUBLE_EXPONENT_SHIFT);
			// mantissa : the bits representing the mantissa.  For
			//     normalized values, the implicit one must be restored
			long mantissa = l & DOUBLE_MANTISSA_MASK;
			
			// infinity or NaN case: kLength one with identifier byte
			if (DOUBLE_INFINITY_EXPONENT_ID == exponent)
			{
				if (0 == mantissa)
				{
					// infinity
					byte infinityID = ((1 == sign) ? NEGATIVE_INFINITY_ID : POSITIVE_INFINITY_ID);
					bbos.writeByte(1);
					bbos.writeByte(infinityID);
					return;
				}
				
				// NaN
				byte nanID = NAN_ID;
				// Every NaN payload collapses to the single NaN identifier.
				bbos.writeByte(1);
				bbos.writeByte(nanID);
				return;
			}

			// determine whether this number is a denormalized value
			// (or zero)
			bool zeroOrDenormal = (0 == exponent);
			if (!zeroOrDenormal)
			{
				// normal numbers : add an implied 1 to the mantissa
				mantissa |= DOUBLE_MANTISSA_IMPLICIT_ONE_MASK;
			}

			// Get rid of trailing zeros in the mantissa, if any.
			int i = 0;
			// This loop terminates because the value is non-zero, so the mantissa has at least one
			// set bit. Example: 1.0 gives mantissa 1 and exponent 0, and 0.5 gives mantissa 1 and
			// exponent -1.
			while ((mantissa & 1) == 0)
			{
				mantissa >>= 1;
				i++;
			}
			// The exponent is adjusted by the bits still below the binary point after the trailing
			// zeros are removed.
			exponent -= DOUBLE_NUM_MANTISSA_BITS - i;
			if (zeroOrDenormal)
			{
				// denormals have an effective exponent of one
				exponent++;
			}
			
			// remove the bias
			exponent -= DOUBLE_BIAS;
			
			// The unbiased exponent of a finite double lies between -1074 and 1023, so it always
			// fits in one or two octets.
			byte numExponentBytes = numBytesToStream(exponent);
			byte numMantissaBytes = numBytesToStream(mantissa);
			
			// exponent octets, mantissa octets and the format octet
			byte kLength = (byte) (numExponentBytes + numMantissaBytes + 1);
			bbos.writeByte(kLength);
			
			// two BER identifying bits, then 6 real identifier bits
			byte exponentFormat = sign != 0 ? BINARY_NEGATIVE_NUMBER_ID : BINARY_POSITIVE_NUMBER_ID;
			
			// The low two bits of the format octet hold the exponent length minus one. Zero means
			// one octet.
			if (2 == numExponentBytes)
			{
				// two exponent octets
				exponentFormat |= 0x01;
			}
			
			bbos.writeByte(exponentFormat);
			
			putIntegerGivenLength(bbos, exponent, numExponentBytes);
			putIntegerGivenLength(bbos, mantissa, numMantissaBytes);
		}

		// a method to put an integer given the length
		public static void putIntegerGivenLength(ByteBufferOutputStream bbos, long l, int length)
		{
			for (int i = length - 1; i >= 0; --i)
			{
				// Writes big-endian and keeps only the low length octets of the value.
				bbos.writeByte((byte)(l >> (i * 8)));
			}
		}

		// a method returning the number of bytes required to hold a value
		public static byte numBytesToStream(long val)
		{
			byte numBytes = 8;
			// These are the top nine bits. An octet can be dropped while they are all equal, since
			// the next octet down still carries the sign. For example, 127 needs 1 octet, 128
			// needs 2, and -128 needs 1.
			const long mask = unchecked((long) 0xFF80000000000000L);
			
			if (0 == val)
			{
				// Zero still takes one octet, so a length of 0 never appears.
				numBytes = 1;
			}
			else if (val > 0)
			{
				long negIsolate = ~mask;
				while ((val & negIsolate) == val)
				{
					val <<= 8;
					--numBytes;
				}
			}
			else // val < 0
			{
				while ((val | mask) == val)
				{
					val <<= 8;
					--numBytes;
				}
			}
			
			return numBytes;
		}
		
		// a method to assemble a double given sub-fields
		private static double assembleDouble(long exponent, long mantissa, int sign)
		{
			long result = 0;
			
			// store the exponent
			result = exponent << DOUBLE_EXPONENT_SHIFT;
			
			// OR in the mantissa (but keep the first 12 bits)
			result |= mantissa & DOUBLE_MANTISSA_MASK;
			
			// determine the sign
			if (0 != sign)
			{
				result |= DOUBLE_SIGN_MASK;
			}
			
			return System.BitConverter.Int64BitsToDouble(result);
		}
		
		// find the highest order bit in the long passed
		private static int highestOneBit(long value_Renamed)
		{
			int i = 0;
			// The index counts from the sign bit down, so bit 63 gives 0 and bit 0 gives 63. A
			// value of zero returns -1.
			for (UInt64 b = (UInt64)DOUBLE_SIGN_MASK; b != 0; b >>= 1, i++)
			{
				if ((value_Renamed & (long)(b)) != 0)
				{
					return i;
				}
			}
				
			return - 1;
		}
	}
}
