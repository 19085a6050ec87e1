/*
 * Carries a status report as ten attributes for the attribute-visitor codec: five leading strings,
 * four integers, and a trailing string error message. ATTRIBUTE_INFO_ARRAY holds one descriptor
 * per field, in declaration order. The lookup, access and manipulate methods map an attribute id
 * to the array slot of the same number and hand that field, with its descriptor, to a visitor or
 * manipulator. Manipulation writes each returned value back into its field, which is how new
 * values reach the message. The constructor and reset share init, and Equals compares the fields
 * in declaration order.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class NotifyLegacyCustomStudyLaunchStatusRequest
        : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// These strings start empty through init, but callers and manipulators may still store
        /// null in them.
        /// </summary>
        private string d_progId;
        private string d_publicBlob;
        private string d_privateBlob;
        private string d_installedVersionNumber;
        private string d_lang;
        /// <summary>
        /// These four fields are plain ints and are zero after init. isSharedDomain is an int
        /// rather than a bool, so the setter accepts any value, not only 0 or 1.
        /// </summary>
        private int d_luw;
        private int d_isSharedDomain;
        private int d_chartAcid;
        private int d_errorCode;
        private string d_errorMessage;

        /// <summary>
        /// Entries sit at the index given by ATTRIBUTE_INDEX_ATTRIBUTE1 to
        /// ATTRIBUTE_INDEX_ATTRIBUTE10, in field order. errorMessage is last, at index 9 after the
        /// four ints. Inserting a field means shifting the later index constants and updating every
        /// switch.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        {
            new AttributeInfo (  0, 4, "progId", false ),
            new AttributeInfo (  1, 4, "publicBlob", false ),
            new AttributeInfo (  2, 4, "privateBlob", false ),
            new AttributeInfo (  3, 4, "installedVersionNumber", false ),
            new AttributeInfo (  4, 4, "lang", false ),
            new AttributeInfo (  5, 1, "luw", false ),
            new AttributeInfo (  6, 1, "isSharedDomain", false ),
            new AttributeInfo (  7, 1, "chartAcid", false ),
            new AttributeInfo (  8, 1, "errorCode", false ),
            new AttributeInfo (  9, 4, "errorMessage", false ),
        };

        /// <summary>
        /// This equals the ten descriptor entries and the ten ids that each switch handles.
        /// </summary>
        public const int NUM_ATTRIBUTES = 10;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE10 = 9;

        /// <summary>
        /// Attribute ids equal their indexes here, 0 through 9, which lets each switch case pick
        /// the array slot with the same number.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_ID_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_ID_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_ID_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_ID_ATTRIBUTE10 = 9;

        public const string CLASS_NAME = "NotifyLegacyCustomStudyLaunchStatusRequest";

        public NotifyLegacyCustomStudyLaunchStatusRequest()
        {
            init();
        }

        #region ICloneable Members
        public object Clone ()
        {
            return new NotifyLegacyCustomStudyLaunchStatusRequest ();
        }
        #endregion

        #region Encodeable Members
        /// <summary>
        /// After reset, every field holds the same value as in a newly constructed message.
        /// </summary>
        public void reset ()
        {
            init ();
        }

        public AttributeInfo LookupAttributeInfo (int id)
        {
            // Ids 0 to 9 map straight to the slot of the same number. An id of 10, or any negative
            // id, falls out of the switch and returns null.
            switch (id)
            {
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
                case ATTRIBUTE_ID_ATTRIBUTE7:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7];
                case ATTRIBUTE_ID_ATTRIBUTE8:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8];
                case ATTRIBUTE_ID_ATTRIBUTE9:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9];
                case ATTRIBUTE_ID_ATTRIBUTE10:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10];
            }
            return null;
        }

        public int AccessAttributes (AttributeVisitor visitor)
        {
            // All ten fields are visited in declaration order, the five leading strings first and
            // errorMessage last, matching the array.
            visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(d_lang, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            visitor.visitAttribute(d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            visitor.visitAttribute(d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            visitor.visitAttribute(d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            visitor.visitAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            return 0;
        }

        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            // Dispatches one field by id. An unknown id throws ArgumentException before the
            // visitor is called.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    visitor.visitAttribute(d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    visitor.visitAttribute(d_lang, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    visitor.visitAttribute(d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE7:
                    visitor.visitAttribute(d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE8:
                    visitor.visitAttribute(d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE9:
                    visitor.visitAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE10:
                    visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes (AttributeManipulator manip)
        {
            // Each of the ten fields is replaced by the manipulator's result, in the same order as
            // AccessAttributes.
            d_progId = manip.manipulateAttribute (d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_publicBlob = manip.manipulateAttribute (d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_privateBlob = manip.manipulateAttribute (d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_installedVersionNumber = manip.manipulateAttribute (d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            d_lang = manip.manipulateAttribute (d_lang, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            d_luw = manip.manipulateAttribute (d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            d_isSharedDomain = manip.manipulateAttribute (d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            d_chartAcid = manip.manipulateAttribute (d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            d_errorCode = manip.manipulateAttribute (d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            d_errorMessage = manip.manipulateAttribute (d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            return 0;
        }

        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            // Only the field named by attributeId is updated; the other nine keep their values.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_publicBlob = manip.manipulateAttribute(d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    d_privateBlob = manip.manipulateAttribute(d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    d_installedVersionNumber = manip.manipulateAttribute(d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    d_lang = manip.manipulateAttribute(d_lang, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    d_luw = manip.manipulateAttribute(d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE7:
                    d_isSharedDomain = manip.manipulateAttribute(d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE8:
                    d_chartAcid = manip.manipulateAttribute(d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE9:
                    d_errorCode = manip.manipulateAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE10:
                    d_errorMessage = manip.manipulateAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// These properties store and return values as given, with no null or range checks.
        /// </summary>
        public string progId
        {
            get
            {
                return d_progId;
            }
            set
            {
                d_progId = value;
            }
        }

        public string publicBlob
        {
            get
            {
                return d_publicBlob;
            }
            set
            {
                d_publicBlob = value;
            }
        }

        public string privateBlob
        {
            get
            {
                return d_privateBlob;
            }
            set
            {
                d_privateBlob = value;
            }
        }

        public string installedVersionNumber
        {
            get
            {
                return d_installedVersionNumber;
            }
            set
            {
                d_installedVersionNumber = value;
            }
        }

        public string lang
        {
            get
            {
                return d_lang;
            }
            set
            {
                d_lang = value;
            }
        }

        public int luw
        {
            get
            {
                return d_luw;
            }
            set
            {
                d_luw = value;
            }
        }

        public int isSharedDomain
        {
            get
            {
                return d_isSharedDomain;
            }
            set
            {
                d_isSharedDomain = value;
            }
        }

        public int chartAcid
        {
            get
            {
                return d_chartAcid;
            }
            set
            {
                d_chartAcid = value;
            }
        }

        public int errorCode
        {
            get
            {
                return d_errorCode;
            }
            set
            {
                d_errorCode = value;
            }
        }

        public string errorMessage
        {
            get
            {
                return d_errorMessage;
            }
            set
            {
                d_errorMessage = value;
            }
        }

        #endregion

        #region Object Overrides

        public override bool Equals (Object o)
        {
            // A null argument, or any non-matching type, falls through to false.
            if (o is NotifyLegacyCustomStudyLaunchStatusRequest)
            {
                NotifyLegacyCustomStudyLaunchStatusRequest rhs = (NotifyLegacyCustomStudyLaunchStatusRequest)o;
                // Each string check runs only when this side's field is non-null, so a null here
                // skips that field and the other fields decide the result. When both sides hold
                // init's empty strings, the strings compare equal.
                if (d_progId != null && !d_progId.Equals(rhs.d_progId))
                {
                    return false;
                }
                if (d_publicBlob != null && !d_publicBlob.Equals(rhs.d_publicBlob))
                {
                    return false;
                }
                if (d_privateBlob != null && !d_privateBlob.Equals(rhs.d_privateBlob))
                {
                    return false;
                }
                if (d_installedVersionNumber != null && !d_installedVersionNumber.Equals(rhs.d_installedVersionNumber))
                {
                    return false;
                }
                if (d_lang != null && !d_lang.Equals(rhs.d_lang))
                {
                    return false;
                }
                // The four integers are compared exactly. For example, errorCode 0 against 5 makes
                // two messages unequal even when every string matches.
                if (d_luw != rhs.d_luw)
                {                    
                    return false;
                }
                if (d_isSharedDomain != rhs.d_isSharedDomain)
                {                    
                    return false;
                }
                if (d_chartAcid != rhs.d_chartAcid)
                {                    
                    return false;
                }
                if (d_errorCode != rhs.d_errorCode)
                {                    
                    return false;
                }
                // errorMessage is checked last, after all four integers, with the same non-null
                // condition as the leading strings.
                if (d_errorMessage != null && !d_errorMessage.Equals(rhs.d_errorMessage))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode ()
        {
            return base.GetHashCode ();
        }

        #endregion

        private void init ()
        {
            // Empty strings here mean a fresh message never passes a null string to the visitor
            // unless something sets one.
            d_progId = "";
            d_publicBlob = "";
            d_privateBlob = "";
            d_installedVersionNumber = "";
            d_lang = "";
            // All integer fields restart at zero, so a reset message and a newly built one compare
            // Equal.
            d_luw = 0;
            d_isSharedDomain = 0;
            d_chartAcid = 0;
            d_errorCode = 0;
            d_errorMessage = "";
        }
    }
}
