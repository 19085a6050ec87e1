/*
 * Holds two TokenValueAndType values, Application and Version, and exposes them to the codec
 * through a fixed attribute table. ATTRIBUTE_INFO_ARRAY describes each field, and
 * LookupAttributeInfo maps an id to its entry. The Access methods hand the fields to a visitor and
 * the Manipulate methods hand them to a manipulator, both in table order. The manipulator receives
 * the objects themselves and its return value is not stored back. The constructor and reset both
 * go through init, which fills both fields.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    public class GetApplicationVersionsParams :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	public const int NUM_ATTRIBUTES = 2;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

	public const string CLASS_NAME = "GetApplicationVersionsParams";

	/// <summary>
	/// Entries sit at the positions named by the ATTRIBUTE_INDEX constants, and each entry carries
	/// the matching ATTRIBUTE_ID, so id 0 and index 0 both point at Application. Adding a field
	/// means extending this array, both constant sets and every switch below together.
	/// </summary>
	public static readonly AttributeInfo[]
    ATTRIBUTE_INFO_ARRAY =
        {
            // Application
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1,0,"Application" , false),

            // Version
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2,0,"Version" , false)
        };

        public const int ATTRIBUTE_ID_ATTRIBUTE1 =
            0;

        public const int ATTRIBUTE_ID_ATTRIBUTE2 =
            1;

        private TokenValueAndType d_Application;

	    private TokenValueAndType d_Version;

        public GetApplicationVersionsParams()
        {
            init();
        }

	/// <summary>
	/// Returns a new default instance holding a fresh empty Application and Version; current
	/// values are not copied.
	/// </summary>
	public object Clone() {
		return new GetApplicationVersionsParams();
	}

        public void reset()
        {

            init();
        }

	/// <summary>
	/// Returns null for an unknown id such as 2, instead of throwing like the Access and Manipulate
	/// methods.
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

/// <summary>
/// Visits Application and then Version in table order, and returns 0 in every case.
/// </summary>
public int AccessAttributes(AttributeVisitor visitor){
visitor.visitAttribute(d_Application, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
visitor.visitAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

public int AccessAttribute(AttributeVisitor visitor, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		visitor.visitAttribute(d_Application, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		visitor.visitAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}

/// <summary>
/// Passes the current objects without a null check, so after a setter has stored null the
/// manipulator receives null here. ManipulateAttribute creates an empty value first instead.
/// </summary>
public int ManipulateAttributes(AttributeManipulator manip)
{

	manip.manipulateAttribute(d_Application, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	manip.manipulateAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		// Creates a fresh empty value when a setter has cleared the field, so the manipulator
		// always gets an object to work on.
		if(d_Application == null) {
			d_Application = new TokenValueAndType();
		}
		manip.manipulateAttribute(d_Application, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		if(d_Version == null) {
			d_Version = new TokenValueAndType();
		}
		manip.manipulateAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}


            // Application
        public TokenValueAndType Application
        {
            get { return d_Application; }
            set { d_Application = value; }
	}


            // Version
        public TokenValueAndType Version
        {
            get { return d_Version; }
            set { d_Version = value; }
	}



        /// <summary>
        /// Compares each field only when it is non-null on this instance. Two fresh instances
        /// compare equal because both hold empty TokenValueAndType values.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is GetApplicationVersionsParams)
            {
                GetApplicationVersionsParams rhs =
                    (GetApplicationVersionsParams)(o);

                if (null != d_Application)
                {
                    if (!d_Application.Equals(rhs.d_Application))
                    {
                        return false;
                    }
                }

                if (null != d_Version)
                {
                    if (!d_Version.Equals(rhs.d_Version))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Application and Version always start populated, so AccessAttributes visits non-null
        /// values after a reset.
        /// </summary>
        private void init()
        {

            d_Application = new TokenValueAndType();
            d_Version = new TokenValueAndType();
        }

    }
}
