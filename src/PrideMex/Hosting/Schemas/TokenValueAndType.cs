/*
 * Holds a token value and a token type as a pair of strings, and exposes them to the codec through
 * the same attribute-table pattern as the request types. The visitor sees tokenValue and then
 * tokenType, and the string each manipulator call returns replaces the field.
 * GetApplicationVersionsParams holds two of these objects and hands them whole to its own visitor
 * or manipulator, so changes made here show through that container. Unlike the other types, Clone
 * copies both values and GetHashCode is derived from them.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    // TokenValueAndType
    public class TokenValueAndType :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	public const int NUM_ATTRIBUTES = 2;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

	public const string CLASS_NAME = "TokenValueAndType";

	/// <summary>
	/// Ids and indexes coincide, 0 for tokenValue and 1 for tokenType, and the switches below
	/// depend on this.
	/// </summary>
	public static readonly AttributeInfo[]
    ATTRIBUTE_INFO_ARRAY =
        {
            // tokenValue
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1,4,"tokenValue" , false),

            // tokenType
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2,4,"tokenType" , false)
        };

        public const int ATTRIBUTE_ID_ATTRIBUTE1 =
            0;

        public const int ATTRIBUTE_ID_ATTRIBUTE2 =
            1;

        private string d_tokenValue;

        private string d_tokenType;

        /// <summary>
        /// init leaves both strings empty, so a new pair hashes to the same value as any other new
        /// pair.
        /// </summary>
        public TokenValueAndType()
        {
            init();
        }

	/// <summary>
	/// Returns a new instance carrying the current tokenValue and tokenType.
	/// </summary>
	public object Clone() {
		// Strings are immutable, so sharing the references gives a copy that setters on either
		// side cannot affect.
		TokenValueAndType copy = new TokenValueAndType();
		copy.d_tokenValue = d_tokenValue;
		copy.d_tokenType = d_tokenType;
		return copy;
	}

        public void reset()
        {

            init();
        }

	/// <summary>
	/// An unknown id returns null instead of throwing.
	/// </summary>
	public AttributeInfo LookupAttributeInfo(int id) {
		switch (id) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
			case ATTRIBUTE_ID_ATTRIBUTE2:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
		}
		return null;
	}

public int AccessAttributes(AttributeVisitor visitor){
visitor.visitAttribute(d_tokenValue, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
visitor.visitAttribute(d_tokenType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

public int AccessAttribute(AttributeVisitor visitor, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		visitor.visitAttribute(d_tokenValue, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		visitor.visitAttribute(d_tokenType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}

/// <summary>
/// Each returned string overwrites its field, tokenValue before tokenType.
/// </summary>
public int ManipulateAttributes(AttributeManipulator manip)
{

	d_tokenValue = manip.manipulateAttribute(d_tokenValue, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_tokenType = manip.manipulateAttribute(d_tokenType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

/// <summary>
/// Replaces only one field. Any id other than 0 or 1 throws ArgumentException, and both fields stay
/// as they were.
/// </summary>
public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		d_tokenValue = manip.manipulateAttribute(d_tokenValue, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		d_tokenType = manip.manipulateAttribute(d_tokenType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}


            // tokenValue
        public string tokenValue
        {
            get { return d_tokenValue; }
            set { d_tokenValue = value; }
	}


            // tokenType
        public string tokenType
        {
            get { return d_tokenType; }
            set { d_tokenType = value; }
	}



        /// <summary>
        /// Both strings are compared by value when they are non-null on this instance. Two pairs
        /// with tokenValue "a" and tokenType "b" are therefore equal even if they were built
        /// separately.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is TokenValueAndType)
            {
                TokenValueAndType rhs =
                    (TokenValueAndType)(o);

                if (null != d_tokenValue)
                {
                    if (!d_tokenValue.Equals(rhs.d_tokenValue))
                    {
                        return false;
                    }
                }

                if (null != d_tokenType)
                {
                    if (!d_tokenType.Equals(rhs.d_tokenType))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Hashes the field values, so instances with equal non-null fields hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int h1 = (null == d_tokenValue) ? 0 : d_tokenValue.GetHashCode();
            int h2 = (null == d_tokenType) ? 0 : d_tokenType.GetHashCode();
            // Combines the two hashes with the multiplier 31: when h1 is 2 and h2 is 5 the result
            // is 2 * 31 + 5 = 67, and large products wrap in the default unchecked context.
            return h1 * 31 + h2;
        }

        private void init()
        {

            // Empty strings rather than null let Equals and GetHashCode treat a fresh pair like
            // any other value.
            d_tokenValue = "";
            d_tokenType = "";
        }

    }
}
