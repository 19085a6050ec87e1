/*
 * Defines six reply messages that a codec framework reads and writes through visitor and
 * manipulator objects. Each one holds a GenericResult plus payload fields: an application id, a
 * version string, a metadata string, or status, height and width integers. Each type publishes a
 * static table of AttributeInfo entries with matching id and index constants. Its Lookup, Access
 * and Manipulate methods use those constants to route an attribute id to the right field and table
 * entry. The constructor and reset both run init, so a new or reset message holds a fresh
 * GenericResult, empty strings and zero integers.
 */
using System;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
    /// Message with two attributes, a GenericResult at attribute id 0 and the applicationId string
    /// at id 1. Every read or write of its fields by the codec goes through ATTRIBUTE_INFO_ARRAY
    /// and the id and index constants below.
    /// </summary>
    public class CreateSmartClientApplicationResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        /// <summary>
        /// Holds an empty string after construction or reset, because init stores one. The property
        /// setter or a manipulator's return value can still leave it null.
        /// </summary>
        private string d_applicationId;
        /// <summary>
        /// Created fresh by init. ManipulateAttribute recreates it when it is null, while
        /// ManipulateAttributes and AccessAttributes pass along whatever is stored.
        /// </summary>
        private GenericResult d_result;
        /// <summary>
        /// Shared by all instances of this type. Each entry's position must equal its
        /// ATTRIBUTE_INDEX constant, and its first argument must equal its ATTRIBUTE_ID constant,
        /// because every method below indexes the array that way. It can name the constants
        /// declared after it because const values are fixed at compile time. readonly only stops
        /// the array reference from being reassigned; its elements can still be replaced.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "applicationId", false)
           };
        /// <summary>
        /// Must equal the number of entries in ATTRIBUTE_INFO_ARRAY, two here.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        /// <summary>
        /// Index constants are positions in the table, and id constants are the values callers pass
        /// to the lookup, access and manipulate methods. Here they coincide, so id 1 selects index
        /// 1.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "CreateSmartClientApplicationResponse";

        /// <summary>
        /// Runs init so a new message already has a non-null result and an empty applicationId
        /// before any manipulator writes into it.
        /// </summary>
        public CreateSmartClientApplicationResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// Builds a new default instance rather than copying fields. Whatever this object holds,
        /// the returned object has a fresh GenericResult and an empty applicationId.
        /// </summary>
        public object Clone()
        {
            return new CreateSmartClientApplicationResponse();
        }

        /// <summary>
        /// Returns the message to its constructed state by calling init. The old GenericResult
        /// object is replaced rather than cleared, so a caller still holding it sees no change.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Maps an attribute id to its table entry. For example, id 1 gives
        /// ATTRIBUTE_INFO_ARRAY[1], the applicationId entry. Unknown ids such as 2 or -1 return
        /// null, whereas AccessAttribute and ManipulateAttribute throw for them, so callers here
        /// must check for null.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits each attribute once in table order, result before applicationId, and returns 0. A
        /// visitor that depends on order sees the same sequence on every call. Fields are only
        /// read.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Visits only the attribute with the given id. Id 0 visits result and id 1 visits
        /// applicationId. Any other value throws ArgumentException, and the message includes the
        /// rejected id.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Lets a manipulator work on every attribute in table order and returns 0.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            // The return value is not stored, so d_result keeps the same object and any change
            // must happen inside it. Unlike ManipulateAttribute, no null replacement runs first,
            // so the stored reference reaches the manipulator as is.
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            // Strings cannot be changed in place, so the value the manipulator returns is written
            // back. A null return leaves the field null.
            d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Does the same work as ManipulateAttributes for a single id, with the same id rules as
        /// AccessAttribute: 0 for result, 1 for applicationId, and anything else throws.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    // If result was set to null through the property, a new GenericResult is
                    // created here so the manipulator always receives an object to work on.
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                // Accepts null. Equals on this instance then skips the result comparison, and only
                // ManipulateAttribute replaces the null.
                d_result = value;
            }
        }

        /// <summary>
        /// value of the applicationId attribute
        /// </summary>
        public string applicationId
        {
            get
            {
                return d_applicationId;
            }
            set
            {
                // Accepts null, in which case Equals on this instance no longer compares
                // applicationId.
                d_applicationId = value;
            }
        }

        /// <summary>
        /// Compares only the fields that are non-null on this side. A null field here matches any
        /// value in the other object, so a.Equals(b) and b.Equals(a) can give different answers. A
        /// null argument or another type gives false, while a subclass instance passes the is
        /// check.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is CreateSmartClientApplicationResponse)
            {
                CreateSmartClientApplicationResponse value =
                    (CreateSmartClientApplicationResponse)o;

                // Whether two results count as equal is decided by GenericResult.Equals.
                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                if (d_applicationId != null &&
                    !(d_applicationId.Equals(value.d_applicationId)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            // Reads none of the fields compared by Equals; the value comes entirely from the base
            // implementation.
            return base.GetHashCode();
        }

        /// <summary>
        /// Shared by the constructor and reset. It sets result to a new GenericResult and
        /// applicationId to an empty string rather than null.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_applicationId = "";
        }
    };

    /// <summary>
    /// Has the same shape as the previous type, with result at id 0 and applicationId at id 1, and
    /// its own table, constants and id routing.
    /// </summary>
    public class CreateSmartClientWindowlessApplicationResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        private string d_applicationId;
        private GenericResult d_result;
        /// <summary>
        /// This type has its own copy of the table, so editing the other message types' tables
        /// leaves this one unchanged. Entry order here is the order in which AccessAttributes and
        /// ManipulateAttributes visit fields.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "applicationId", false)
           };
        /// <summary>
        /// The table has two entries, and the highest valid id is 1.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "CreateSmartClientWindowlessApplicationResponse";

        /// <summary>
        /// Construction and reset both end in init, so they produce the same state.
        /// </summary>
        public CreateSmartClientWindowlessApplicationResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// Returns a new instance in its initial state, with no field values carried over from this
        /// one.
        /// </summary>
        public object Clone()
        {
            return new CreateSmartClientWindowlessApplicationResponse();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Id 0 returns the result entry and id 1 the applicationId entry. Any other id falls to
        /// default and returns null without throwing.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads result and then applicationId for the visitor and always returns 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Each case selects both the field and its matching table entry. Adding an attribute means
        /// adding a case here as well as in the other switches, or the new id throws
        /// ArgumentException.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            // The GenericResult is passed by reference and its return value is ignored, while the
            // string on the next line is replaced by the manipulator's return value.
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    // Guarantees a non-null result object only on this single-attribute path.
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                d_result = value;
            }
        }

        /// <summary>
        /// value of the applicationId attribute
        /// </summary>
        public string applicationId
        {
            get
            {
                return d_applicationId;
            }
            set
            {
                d_applicationId = value;
            }
        }

        /// <summary>
        /// A null or foreign object gives false. Otherwise each non-null field on this instance
        /// must equal the other's, and null fields here are not checked.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is CreateSmartClientWindowlessApplicationResponse)
            {
                CreateSmartClientWindowlessApplicationResponse value =
                    (CreateSmartClientWindowlessApplicationResponse)o;

                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                // When d_applicationId holds text and the other side's field is null,
                // string.Equals returns false.
                if (d_applicationId != null &&
                    !(d_applicationId.Equals(value.d_applicationId)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Resets both fields. A new GenericResult is allocated each time rather than an existing
        /// one being reused.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_applicationId = "";
        }
    };

    /// <summary>
    /// Holds the same two attributes as the previous two types, result at id 0 and applicationId at
    /// id 1, with identical routing rules.
    /// </summary>
    public class CreateSmartClientApplicationInPanelResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        private string d_applicationId;
        private GenericResult d_result;
        /// <summary>
        /// Second constructor argument values are copied unchanged from the two types above;
        /// entries must stay in id order because the index constants below point at positions 0 and
        /// 1.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "applicationId", false)
           };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "CreateSmartClientApplicationInPanelResponse";

        /// <summary>
        /// Calls init after the base constructor so this type's fields are set before the object is
        /// used.
        /// </summary>
        public CreateSmartClientApplicationInPanelResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// The returned instance does not share this object's GenericResult or applicationId; it
        /// holds init defaults.
        /// </summary>
        public object Clone()
        {
            return new CreateSmartClientApplicationInPanelResponse();
        }

        /// <summary>
        /// Discards the current values by running init again.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// For example, with id 0 the switch returns ATTRIBUTE_INFO_ARRAY[0], the result entry.
        /// With id 7 it returns null.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each call passes the field's current value together with its table entry, so the visitor
        /// receives both name and value metadata for result and applicationId.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Throws ArgumentException for ids other than 0 and 1, so a visitor can be pointed at only
        /// one field without touching the other.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Result is handed over without a null check, and applicationId is overwritten by whatever
        /// the manipulator returns.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// For id 1 only d_applicationId changes. For id 0 the GenericResult object is first
        /// recreated if it is null, then manipulated in place.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                d_result = value;
            }
        }

        /// <summary>
        /// value of the applicationId attribute
        /// </summary>
        public string applicationId
        {
            get
            {
                return d_applicationId;
            }
            set
            {
                d_applicationId = value;
            }
        }

        /// <summary>
        /// A null field on this side is skipped, so an instance whose applicationId was set to null
        /// equals any other instance with an equal result.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is CreateSmartClientApplicationInPanelResponse)
            {
                CreateSmartClientApplicationInPanelResponse value =
                    (CreateSmartClientApplicationInPanelResponse)o;

                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                if (d_applicationId != null &&
                    !(d_applicationId.Equals(value.d_applicationId)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            // This value does not depend on result or applicationId.
            return base.GetHashCode();
        }

        /// <summary>
        /// Leaves applicationId as an empty string rather than null, so Equals compares it until
        /// something stores null.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_applicationId = "";
        }
    };

    /// <summary>
    /// Message with four attributes: a GenericResult at id 0 and three integers, status, height and
    /// width, at ids 1 to 3. It is the only type here with value-type payload fields.
    /// </summary>
    public class CreateSmartClientPropertyResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        /// <summary>
        /// The integer fields start at 0 via init and can never be null, so Equals always compares
        /// them.
        /// </summary>
        private int d_height;
        private GenericResult d_result;
        private int d_status;
        private int d_width;
        /// <summary>
        /// Table entries follow the order result, status, height, width, which is also the visiting
        /// order. Field declaration order above does not affect it.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "status", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 1, "height", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 1, "width", false)
           };
        /// <summary>
        /// Four entries, so valid ids run from 0 to 3.
        /// </summary>
        public const int NUM_ATTRIBUTES = 4;
        /// <summary>
        /// Index and id constants again coincide: ids 0 to 3 select positions 0 to 3.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const string CLASS_NAME = "CreateSmartClientPropertyResponse";

        /// <summary>
        /// After construction, status, height and width are 0 and result is a new GenericResult.
        /// </summary>
        public CreateSmartClientPropertyResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// Returns a default instance, so the copy has status, height and width of 0 regardless of
        /// this object's values.
        /// </summary>
        public object Clone()
        {
            return new CreateSmartClientPropertyResponse();
        }

        /// <summary>
        /// Sets status, height and width back to 0 and replaces the GenericResult.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// For example, id 3 returns ATTRIBUTE_INFO_ARRAY[3], the width entry. Id 4 is beyond the
        /// table and returns null.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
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
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits result, status, height and width in that order and returns 0. The integers are
        /// passed by value, so the visitor cannot change the fields through them.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_status, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            return 0;
        }

        /// <summary>
        /// Ids 0 to 3 map to result, status, height and width in turn. Id 4 and above, or any
        /// negative id, throws ArgumentException.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_status, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    visitor.visitAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Each integer is passed by value and the manipulator's return is stored back. Without the
        /// assignment the field would keep its old value.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_status = manip.manipulateAttribute(d_status, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_height = manip.manipulateAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_width = manip.manipulateAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            return 0;
        }

        /// <summary>
        /// Same routing as AccessAttribute, but it writes the returned integers into status, height
        /// and width. Only result gets the null-replacement step.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_status = manip.manipulateAttribute(d_status, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    d_height = manip.manipulateAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    d_width = manip.manipulateAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                d_result = value;
            }
        }

        /// <summary>
        /// value of the status attribute
        /// </summary>
        public int status
        {
            get
            {
                return d_status;
            }
            set
            {
                d_status = value;
            }
        }

        /// <summary>
        /// value of the height attribute
        /// </summary>
        public int height
        {
            get
            {
                return d_height;
            }
            set
            {
                d_height = value;
            }
        }

        /// <summary>
        /// value of the width attribute
        /// </summary>
        public int width
        {
            get
            {
                return d_width;
            }
            set
            {
                d_width = value;
            }
        }

        /// <summary>
        /// Result is compared only when it is non-null here, but the three integers are always
        /// compared. For example, status 0 against status 1 returns false even when everything else
        /// matches.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is CreateSmartClientPropertyResponse)
            {
                CreateSmartClientPropertyResponse value =
                    (CreateSmartClientPropertyResponse)o;

                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                // int.Equals compares numeric values, so two instances match here only when both
                // status values are the same number.
                if (!d_status.Equals(value.d_status))
                {
                    return false;
                }

                if (!d_height.Equals(value.d_height))
                {
                    return false;
                }

                if (!d_width.Equals(value.d_width))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            // Equal status, height and width values do not feed into this hash; it comes from the
            // base implementation.
            return base.GetHashCode();
        }

        /// <summary>
        /// Zeros the three integers and allocates a new GenericResult.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_status = 0;
            d_height = 0;
            d_width = 0;
        }
    };

    /// <summary>
    /// Message with a GenericResult at id 0 and a version string at id 1, routed through the same
    /// table-driven methods as the other types.
    /// </summary>
    public class GetVersionResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        private GenericResult d_result;
        private string d_version;
        /// <summary>
        /// Two entries; result is first, so it is visited and manipulated before version.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "version", false)
           };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "GetVersionResponse";

        /// <summary>
        /// Starts with an empty version string and a fresh result.
        /// </summary>
        public GetVersionResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// Returns a fresh instance whose version is empty, not this object's version.
        /// </summary>
        public object Clone()
        {
            return new GetVersionResponse();
        }

        /// <summary>
        /// Clears version to an empty string and replaces result with a new object.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Id 1 returns the version entry, and any id other than 0 or 1 returns null.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Passes result and then version to the visitor and returns 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Rejects ids outside 0 and 1 with ArgumentException rather than returning null as
        /// LookupAttributeInfo does.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Stores the manipulator's return only for version. The result object is kept as is.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// For id 0, a null result is replaced with a new GenericResult before manipulation. For id
        /// 1, the returned string replaces version.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                d_result = value;
            }
        }

        /// <summary>
        /// value of the version attribute
        /// </summary>
        public string version
        {
            get
            {
                return d_version;
            }
            set
            {
                d_version = value;
            }
        }

        /// <summary>
        /// A version that is null on this instance is not compared, and a non-null one must equal
        /// the other's version exactly under ordinal string comparison.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is GetVersionResponse)
            {
                GetVersionResponse value =
                    (GetVersionResponse)o;

                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                if (d_version != null &&
                    !(d_version.Equals(value.d_version)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            // Not derived from result or version.
            return base.GetHashCode();
        }

        /// <summary>
        /// Version becomes an empty string, not null.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_version = "";
        }
    };

    /// <summary>
    /// Message with a GenericResult at id 0 and a metadataResult string at id 1. It follows the
    /// same routing and defaults as the other string-carrying replies.
    /// </summary>
    public class RefreshApplicationMetadataResponse :
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence,
        Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable,
        ICloneable
    {
        private GenericResult d_result;
        private string d_metadataResult;
        /// <summary>
        /// metadataResult sits at position 1 and id 1, so ATTRIBUTE_INDEX_ATTRIBUTE2 and
        /// ATTRIBUTE_ID_ATTRIBUTE2 both select it.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
            new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "result", false),
              new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "metadataResult", false)
           };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "RefreshApplicationMetadataResponse";

        /// <summary>
        /// Leaves metadataResult empty and result freshly allocated.
        /// </summary>
        public RefreshApplicationMetadataResponse()
          : base()
        {
            init();
        }

        /// <summary>
        /// The copy carries no metadataResult text from this object; it is constructed with
        /// defaults.
        /// </summary>
        public object Clone()
        {
            return new RefreshApplicationMetadataResponse();
        }

        /// <summary>
        /// Re-runs init, dropping any metadataResult text and the current result object.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Returns the table entry for id 0 or 1, and null for any other id.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits result first and metadataResult second, always in that order, and returns 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Any id other than 0 or 1 throws ArgumentException naming that id.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// The returned string replaces d_metadataResult, while d_result is passed without a null
        /// check and not reassigned.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_metadataResult = manip.manipulateAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Only this path recreates a null result before handing it to the manipulator.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    if (d_result == null)
                    {
                        d_result = new GenericResult();
                    }
                    manip.manipulateAttribute(d_result, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_metadataResult = manip.manipulateAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// value of the result attribute
        /// </summary>
        public GenericResult result
        {
            get
            {
                return d_result;
            }
            set
            {
                d_result = value;
            }
        }

        /// <summary>
        /// value of the metadataResult attribute
        /// </summary>
        public string metadataResult
        {
            get
            {
                return d_metadataResult;
            }
            set
            {
                d_metadataResult = value;
            }
        }

        /// <summary>
        /// Other types and null give false. Null fields on this instance are skipped, so only the
        /// non-null ones must match.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is RefreshApplicationMetadataResponse)
            {
                RefreshApplicationMetadataResponse value =
                    (RefreshApplicationMetadataResponse)o;

                if (d_result != null &&
                    !(d_result.Equals(value.d_result)))
                {
                    return false;
                }

                if (d_metadataResult != null &&
                    !(d_metadataResult.Equals(value.d_metadataResult)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// override object function
        /// </summary>
        public override int GetHashCode()
        {
            // Returns the base hash without consulting result or metadataResult.
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives metadataResult an empty string so it is never null straight after construction or
        /// reset.
        /// </summary>
        private void init()
        {
            d_result = new GenericResult();
            d_metadataResult = "";
        }
    };
}
