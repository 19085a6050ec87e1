/*
 * Carries six scalar fields (three strings, a launch time, a flag and a double) and moves them
 * through the codec in the fixed order given by ATTRIBUTE_INFO_ARRAY. The visitor receives the
 * current values. The manipulator receives each value, and its result is stored back into the
 * field, since strings and value types cannot be changed through the call. The single-id methods
 * pick one field through the same id switch; LookupAttributeInfo answers null for unknown ids,
 * while the Access and Manipulate methods throw. init sets empty strings, zero numbers and false,
 * and both the constructor and reset use it.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    public class ReportHitAndSetLastAccessDateRequest :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	/// <summary>
	/// Counts the table entries and fields; it must stay equal to ATTRIBUTE_INFO_ARRAY.Length,
	/// which is 6.
	/// </summary>
	public const int NUM_ATTRIBUTES = 6;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;

	public const string CLASS_NAME = "ReportHitAndSetLastAccessDateRequest";

	/// <summary>
	/// Index and id constants share the values 0 to 5, so id 3 selects index 3, launchMethod. The
	/// order of this table fixes the order in which the bulk methods visit and manipulate the
	/// fields.
	/// </summary>
	public static readonly AttributeInfo[]
    ATTRIBUTE_INFO_ARRAY =
        {
            // progId
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1,4,"progId" , false),

            // version
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2,4,"version" , false),

            // launchTime
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3,0,"launchTime" , true),

            // launchMethod
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4,4,"launchMethod" , false),

            // isDevApp
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5,0,"isDevApp" , false),

            // now
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE6,0,"now" , false)
        };

        public const int ATTRIBUTE_ID_ATTRIBUTE1 =
            0;

        public const int ATTRIBUTE_ID_ATTRIBUTE2 =
            1;

        public const int ATTRIBUTE_ID_ATTRIBUTE3 =
            2;

        public const int ATTRIBUTE_ID_ATTRIBUTE4 =
            3;

        public const int ATTRIBUTE_ID_ATTRIBUTE5 =
            4;

        public const int ATTRIBUTE_ID_ATTRIBUTE6 =
            5;

        private string d_progId;

        private string d_version;

        /// <summary>
        /// Stored as int although the public property is uint; the casts in launchTime convert
        /// between the two.
        /// </summary>
        private int d_launchTime;

        private string d_launchMethod;

        private bool d_isDevApp;

        private double d_now;

        /// <summary>
        /// Because init runs here, a freshly built request holds empty strings, zero and false
        /// rather than nulls.
        /// </summary>
        public ReportHitAndSetLastAccessDateRequest()
        {
            init();
        }

	/// <summary>
	/// Returns a fresh default request; none of the six current values is carried over, unlike
	/// TokenValueAndType.Clone.
	/// </summary>
	public object Clone() {
		return new ReportHitAndSetLastAccessDateRequest();
	}

        public void reset()
        {

            init();
        }

	/// <summary>
	/// Unknown ids, whether negative or above 5, return null here.
	/// </summary>
	public AttributeInfo LookupAttributeInfo(int id) {
		switch (id) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
			case ATTRIBUTE_ID_ATTRIBUTE2:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
			case ATTRIBUTE_ID_ATTRIBUTE3:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
			case ATTRIBUTE_ID_ATTRIBUTE4:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
			case ATTRIBUTE_ID_ATTRIBUTE5:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
			case ATTRIBUTE_ID_ATTRIBUTE6:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
		}
		return null;
	}

/// <summary>
/// Visits in table order, progId first and now last. The launch time reaches the visitor as the
/// stored int, not as the uint the property shows.
/// </summary>
public int AccessAttributes(AttributeVisitor visitor){
visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
visitor.visitAttribute(d_launchTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
visitor.visitAttribute(d_launchMethod, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
visitor.visitAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
visitor.visitAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
return 0;
}

/// <summary>
/// Uses the same per-field routing as ManipulateAttribute but only reads; for id 2 the visitor gets
/// the int launch time.
/// </summary>
public int AccessAttribute(AttributeVisitor visitor, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE3:
		visitor.visitAttribute(d_launchTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE4:
		visitor.visitAttribute(d_launchMethod, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE5:
		visitor.visitAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE6:
		visitor.visitAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}

/// <summary>
/// Each result overwrites its field, so a manipulator that returns its input leaves the field
/// unchanged. The sequence matches AccessAttributes.
/// </summary>
public int ManipulateAttributes(AttributeManipulator manip)
{

	d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	d_launchTime = manip.manipulateAttribute(d_launchTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
	d_launchMethod = manip.manipulateAttribute(d_launchMethod, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
	d_isDevApp = manip.manipulateAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
	d_now = manip.manipulateAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
return 0;
}

/// <summary>
/// Writes only the field chosen by id, and the other five keep their values. An id outside 0 to 5
/// throws before any field changes.
/// </summary>
public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
{
	switch(attributeId) {
	    case ATTRIBUTE_ID_ATTRIBUTE1:
		d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE2:
		d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE3:
		d_launchTime = manip.manipulateAttribute(d_launchTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE4:
		d_launchMethod = manip.manipulateAttribute(d_launchMethod, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE5:
		d_isDevApp = manip.manipulateAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
		break;
	    case ATTRIBUTE_ID_ATTRIBUTE6:
		d_now = manip.manipulateAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
		break;
	    default:
		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

	return 0;
}


            // progId
        public string progId
        {
            get { return d_progId; }
            set { d_progId = value; }
	}


            // version
        public string version
        {
            get { return d_version; }
            set { d_version = value; }
	}


            // launchTime
        public uint launchTime
        {
            // In an unchecked context, setting 3000000000 stores -1294967296 and the getter turns
            // that back into 3000000000, so every uint value survives the round trip.
            get { return (uint)d_launchTime; }
            set { d_launchTime = (int)value; }
	}


            // launchMethod
        public string launchMethod
        {
            get { return d_launchMethod; }
            set { d_launchMethod = value; }
	}


            // isDevApp
        public bool isDevApp
        {
            get { return d_isDevApp; }
            set { d_isDevApp = value; }
	}


            // now
        public double now
        {
            get { return d_now; }
            set { d_now = value; }
	}



        /// <summary>
        /// String fields are compared only when they are non-null on this instance. launchTime,
        /// isDevApp and now are always compared, with now compared by exact double equality.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is ReportHitAndSetLastAccessDateRequest)
            {
                ReportHitAndSetLastAccessDateRequest rhs =
                    (ReportHitAndSetLastAccessDateRequest)(o);

                if (null != d_progId)
                {
                    if (!d_progId.Equals(rhs.d_progId))
                    {
                        return false;
                    }
                }

                if (null != d_version)
                {
                    if (!d_version.Equals(rhs.d_version))
                    {
                        return false;
                    }
                }

                // Compares the stored ints, so two equal uint launch times always match.
                if (d_launchTime != rhs.d_launchTime)
                {
                    return false;
                }

                if (null != d_launchMethod)
                {
                    if (!d_launchMethod.Equals(rhs.d_launchMethod))
                    {
                        return false;
                    }
                }

                if (d_isDevApp != rhs.d_isDevApp)
                {
                    return false;
                }

                if (d_now != rhs.d_now)
                {
                    return false;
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
        /// Strings start as "" rather than null, so Equals compares them from the start and
        /// visitors never receive null after a reset.
        /// </summary>
        private void init()
        {

            d_progId = "";
            d_version = "";
            d_launchTime = 0;

            d_launchMethod = "";
            d_isDevApp = false;
            d_now = 0;
        }

    }
}
