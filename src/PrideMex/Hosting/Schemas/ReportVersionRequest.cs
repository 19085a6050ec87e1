/*
 * Carries a component name and a version string and exposes them to the codec through a two-entry
 * attribute table. AccessAttributes hands both values to a visitor, ComponentName first.
 * ManipulateAttributes passes each value to a manipulator and stores the returned string back,
 * because strings cannot be edited in place. The single-id variants route by the same ids, 0 and
 * 1, and throw ArgumentException for any other id, while LookupAttributeInfo returns null instead.
 * Both fields start as empty strings through init, which the constructor and reset share.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    public class ReportVersionRequest :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	public const int NUM_ATTRIBUTES = 2;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

	public const string CLASS_NAME = "ReportVersionRequest";

	/// <summary>
	/// Index 0 and id 0 both name ComponentName, and index 1 and id 1 both name Version; the
	/// switches below rely on this pairing.
	/// </summary>
	public static readonly AttributeInfo[]
    ATTRIBUTE_INFO_ARRAY =
        {
            // ComponentName
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1,4,"ComponentName" , false),

            // Version
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2,4,"Version" , false)
        };

        public const int ATTRIBUTE_ID_ATTRIBUTE1 =
            0;

        public const int ATTRIBUTE_ID_ATTRIBUTE2 =
            1;

        private string d_ComponentName;

        private string d_Version;

        public ReportVersionRequest()
        {
            init();
        }

	/// <summary>
	/// Returns a new request with empty strings; ComponentName and Version are not copied.
	/// </summary>
	public object Clone() {
		return new ReportVersionRequest();
	}

        public void reset()
        {

            init();
        }

	/// <summary>
	/// An id of 2 or more, or a negative id, yields null.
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
visitor.visitAttribute(d_ComponentName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
visitor.visitAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

public int AccessAttribute(AttributeVisitor visitor, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		visitor.visitAttribute(d_ComponentName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		visitor.visitAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}

public int ManipulateAttributes(AttributeManipulator manip)
{

	// The assignments follow table order, the same order AccessAttributes uses.
	d_ComponentName = manip.manipulateAttribute(d_ComponentName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_Version = manip.manipulateAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
return 0;
}

/// <summary>
/// Replaces only the chosen field; an unknown id throws before either field is touched.
/// </summary>
public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		d_ComponentName = manip.manipulateAttribute(d_ComponentName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		d_Version = manip.manipulateAttribute(d_Version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}


            // ComponentName
        public string ComponentName
        {
            get { return d_ComponentName; }
            set { d_ComponentName = value; }
	}


            // Version
        public string Version
        {
            get { return d_Version; }
            set { d_Version = value; }
	}



        /// <summary>
        /// Each string is compared by value with string.Equals when it is non-null on this
        /// instance, so "1.0" equals a separately built "1.0".
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is ReportVersionRequest)
            {
                ReportVersionRequest rhs =
                    (ReportVersionRequest)(o);

                if (null != d_ComponentName)
                {
                    if (!d_ComponentName.Equals(rhs.d_ComponentName))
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
        /// Empty strings rather than null keep Equals comparing both fields and give visitors a
        /// value after reset.
        /// </summary>
        private void init()
        {

            d_ComponentName = "";
            d_Version = "";
        }

    }
}
