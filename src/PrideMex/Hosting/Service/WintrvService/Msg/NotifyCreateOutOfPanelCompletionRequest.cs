/*
 * Carries a completion result as six attributes for the attribute-visitor codec: an error code, an
 * error message, a string payload, a double userTime and two further integers.
 * ATTRIBUTE_INFO_ARRAY lists the six descriptors in field order. The lookup, access and manipulate
 * methods translate an attribute id into an index into that array and pass the matching field
 * along with it. Manipulation assigns each manipulator result back into its field, which is how
 * new values arrive. init sets every number to zero and both strings to empty, and runs from both
 * the constructor and reset.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class NotifyCreateOutOfPanelCompletionRequest
        : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// init sets the numeric fields to 0 and the string fields to empty, so a new message has
        /// no null strings until a caller or manipulator stores one.
        /// </summary>
        private int d_errorCode;
        private string d_errorMessage;
        private string d_data;
        private double d_userTime;
        private int d_uiThreadId;
        private int d_hwndSplash;

        /// <summary>
        /// Entry order must follow the ATTRIBUTE_INDEX constants; for example, index 3 is userTime.
        /// Moving an entry means updating every place that indexes the array with these constants.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        {
            new AttributeInfo (  0, 1, "errorCode", false ),
            new AttributeInfo (  1, 4, "errorMessage", false ),
            new AttributeInfo (  2, 4, "data", false ),
            new AttributeInfo (  3, 0, "userTime", false ),
            new AttributeInfo (  4, 1, "uiThreadId", false ),
            new AttributeInfo (  5, 1, "hwndSplash", false ),
        };

        /// <summary>
        /// This equals the six entries of ATTRIBUTE_INFO_ARRAY and the six ids that each switch
        /// below handles.
        /// </summary>
        public const int NUM_ATTRIBUTES = 6;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;

        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;

        public const string CLASS_NAME = "NotifyCreateOutOfPanelCompletionRequest";

        public NotifyCreateOutOfPanelCompletionRequest()
        {
            init();
        }

        #region ICloneable Members
        public object Clone ()
        {
            return new NotifyCreateOutOfPanelCompletionRequest ();
        }
        #endregion

        #region Encodeable Members
        /// <summary>
        /// Because reset reuses init, a message after reset has the same field values as a newly
        /// constructed one.
        /// </summary>
        public void reset ()
        {
            init ();
        }

        public AttributeInfo LookupAttributeInfo (int id)
        {
            // Ids 0 through 5 map to the index with the same number. Any other id, such as 6 or
            // -1, skips every case and returns null.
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
            }
            return null;
        }

        public int AccessAttributes (AttributeVisitor visitor)
        {
            // Fields are visited in declaration order, errorCode first and hwndSplash last,
            // matching the descriptor array.
            visitor.visitAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            visitor.visitAttribute(d_hwndSplash, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            return 0;
        }

        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            // Visits a single field. An id outside 0 to 5 throws ArgumentException, and the
            // exception message includes that id.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    visitor.visitAttribute(d_hwndSplash, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes (AttributeManipulator manip)
        {
            // Each field is overwritten with the manipulator's result, so a manipulator that
            // returns its input unchanged leaves the message as it was.
            d_errorCode = manip.manipulateAttribute (d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_errorMessage = manip.manipulateAttribute (d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_data = manip.manipulateAttribute (d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_userTime = manip.manipulateAttribute (d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            d_uiThreadId = manip.manipulateAttribute (d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            d_hwndSplash = manip.manipulateAttribute (d_hwndSplash, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            return 0;
        }

        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_errorCode = manip.manipulateAttribute(d_errorCode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_errorMessage = manip.manipulateAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    d_data = manip.manipulateAttribute(d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    // userTime is the only double field, so this call goes to a
                    // manipulateAttribute that takes and returns a double.
                    d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    d_uiThreadId = manip.manipulateAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE6:
                    d_hwndSplash = manip.manipulateAttribute(d_hwndSplash, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }
        #endregion

        #region Public Properties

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

        /// <summary>
        /// The setters store values as given, with no range or null checks. A null errorMessage or
        /// data stays null until init runs again.
        /// </summary>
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

        public string data
        {
            get
            {
                return d_data;
            }
            set
            {
                d_data = value;
            }
        }

        public double userTime
        {
            get
            {
                return d_userTime;
            }
            set
            {
                d_userTime = value;
            }
        }

        public int uiThreadId
        {
            get
            {
                return d_uiThreadId;
            }
            set
            {
                d_uiThreadId = value;
            }
        }

        public int hwndSplash
        {
            get
            {
                return d_hwndSplash;
            }
            set
            {
                d_hwndSplash = value;
            }
        }

        #endregion

        #region Object Overrides

        public override bool Equals (Object o)
        {
            // A null argument, or any other type, fails the is test and returns false.
            if (o is NotifyCreateOutOfPanelCompletionRequest)
            {
                NotifyCreateOutOfPanelCompletionRequest rhs = (NotifyCreateOutOfPanelCompletionRequest)o;
                if (d_errorCode != rhs.d_errorCode)
                {                    
                    return false;
                }
                // This string comparison runs only when this side's field is non-null. When
                // d_errorMessage is null, the field is not compared, and the result then rests on
                // the other fields. The check on data below follows the same rule.
                if (d_errorMessage != null && !d_errorMessage.Equals(rhs.d_errorMessage))
                {
                    return false;
                }
                if (d_data != null && !d_data.Equals(rhs.d_data))
                {
                    return false;
                }
                // userTime is compared exactly, so 1.0 and 1.0000001 differ. A NaN userTime on
                // both sides also makes != true, so two such messages never compare Equal.
                if (d_userTime != rhs.d_userTime)
                {                    
                    return false;
                }
                if (d_uiThreadId != rhs.d_uiThreadId)
                {                    
                    return false;
                }
                if (d_hwndSplash != rhs.d_hwndSplash)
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
            // The strings start empty rather than null, so on a fresh message Equals always
            // compares them.
            d_errorCode = 0;
            d_errorMessage = "";
            d_data = "";
            d_userTime = 0;
            d_uiThreadId = 0;
            d_hwndSplash = 0;
        }
    }
}
