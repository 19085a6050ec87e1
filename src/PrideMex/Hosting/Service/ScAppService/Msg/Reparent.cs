using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScAppService.Msg
{
    /// <summary>
    /// A sequence message with exactly two int fields, hwndChild then hwndParent. Both are always
    /// present, and both are 0 after construction or reset.
    /// </summary>
    public class Reparent : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence, System.ICloneable
    {
        public object Clone()
        {
            Reparent copy = new Reparent();
            copy.d_hwndChild = d_hwndChild;
            copy.d_hwndParent = d_hwndParent;
            return copy;
        }

        /// <summary>
        /// The window handles are stored as 32-bit ints, so a handle value must fit in an int to be
        /// carried by this message.
        /// </summary>
        private int d_hwndChild;
        private int d_hwndParent;

        public const int NUM_ATTRIBUTES = 2;
        /// <summary>
        /// Entry N must carry attribute id N. The lookup and access methods below map id 0 to
        /// hwndChild and id 1 to hwndParent by position.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
        new AttributeInfo(0, 1, "hwndChild", false),
        new AttributeInfo(1, 1, "hwndParent", false)
        };

        /// <summary>
        /// The index and id constants hold the same numbers (0 and 1) because each attribute's id
        /// equals its position in ATTRIBUTE_INFO_ARRAY.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "Reparent";

        /// <summary>
        /// Create an object of type 'Reparent'.
        /// </summary>
        public Reparent()
        {
            init();
        }

        /// <summary>
        /// Reset this object to the default value (i.e. its value upon
        /// default construction).
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Return attribute information for the attribute indicated by the
        /// specified 'id' if the attribute exists, and null otherwise.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
            case 0:
                return ATTRIBUTE_INFO_ARRAY[0];
            case 1:
                return ATTRIBUTE_INFO_ARRAY[1];
            default:
                return null;
            }
        }

        /// <summary>
        /// Invoke the specified 'visitor' for each attribute of this object
        /// passing the attribute value and corresponding attribute
        /// information to 'visitor'.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            // Attributes are visited in id order, child first and then parent. That order matches
            // ATTRIBUTE_INFO_ARRAY.
            visitor.visitAttribute(d_hwndChild, ATTRIBUTE_INFO_ARRAY[0]);

            visitor.visitAttribute(d_hwndParent, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        /// <summary>
        /// Invoke the specified 'visitor' on the attribute of this object
        /// indicated by the specified 'attributeId' - passing the attribute
        /// value, and corresponding attribute information to 'visitor' - and
        /// return 0.  If 'attributeId' does not indicate a valid attribute
        /// of this object, throw an 'ArgumentException', and do not invoke
        /// 'visitor'.
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
            case 0:
                visitor.visitAttribute(d_hwndChild, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_hwndParent, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Invoke the specified 'manip' on each modifiable attribute of
        /// this object, supplying 'manip' with the corresponding attribute
        /// information structure and storing the value it returns.
        /// Return 0.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            // The manipulator's return value replaces the field, so a manipulator that decodes
            // must return the new value. One that only reads must return the value it was given.
            d_hwndChild = manip.manipulateAttribute(d_hwndChild, ATTRIBUTE_INFO_ARRAY[0]);

            d_hwndParent = manip.manipulateAttribute(d_hwndParent, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        /// <summary>
        /// Invoke the specified 'manip' on the modifiable attribute
        /// indicated by the specified 'attributeId' supplying 'manip' with
        /// the corresponding attribute information structure, and return 0.
        /// If 'attributeId' does not identify an attribute of this class,
        /// throw an 'ArgumentException'.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
            case 0:
                d_hwndChild = manip.manipulateAttribute(d_hwndChild, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_hwndParent = manip.manipulateAttribute(d_hwndParent, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Get or set the value of this object's 'hwndChild' attribute.
        /// </summary>
        public int hwndChild
        {
            get
            {
                return d_hwndChild;
            }
            set
            {
                d_hwndChild = value;
            }
        }

        /// <summary>
        /// Get or set the value of this object's 'hwndParent' attribute.
        /// </summary>
        public int hwndParent
        {
            get
            {
                return d_hwndParent;
            }
            set
            {
                d_hwndParent = value;
            }
        }

        /// <summary>
        /// Return true if the specified 'other' object has the same value
        /// as this object, and false otherwise.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is Reparent)
            {
                Reparent other = (Reparent)o;
                if (d_hwndChild != other.d_hwndChild)
                {
                    return false;
                }

                if (d_hwndParent != other.d_hwndParent)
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
        /// Reset all of the attributes of this 'Reparent' instance to
        /// their respective default values.
        /// </summary>
        private void init()
        {
            d_hwndChild = 0;
            d_hwndParent = 0;
        }
    };
}
