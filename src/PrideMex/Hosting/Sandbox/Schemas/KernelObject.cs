/*
 * KernelObject is a record of two strings, HandleType and HandleName. The codec reads them through
 * AttributeVisitor and rewrites them through AttributeManipulator, pairing each field with its
 * AttributeInfo in ATTRIBUTE_INFO_ARRAY. Construction and reset both go through init, which leaves
 * both strings empty rather than null. The whole-record methods handle the fields in array order,
 * and the single-attribute methods select one field by id.
 */
namespace PrideMex.Hosting.Sandbox.Schemas {
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl.infr.codec;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
    public class KernelObject : EncodeableSequence, Encodeable, ICloneable
    {
        public const string CLASS_NAME = "KernelObject";

        private string d_HandleType;
        private string d_HandleName;
        public const int NUM_ATTRIBUTES = 2;

        /// <summary>
        /// Attribute ids are what callers pass to the lookup and single-attribute methods, while
        /// the INDEX constants are positions in ATTRIBUTE_INFO_ARRAY. The two sets hold the same
        /// values, so id 1 maps to index 1, the HandleName entry.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1    = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2    = 1;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Both fields are described as STRING attributes, in the order HandleType then HandleName,
        /// matching the INDEX constants.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, (int) EncoderType.STRING, "HandleType", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, (int) EncoderType.STRING, "HandleName", false),
        };

        public KernelObject()
        {
            init();
        }
        public object Clone()
        {
            return new KernelObject();
        }
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Returns null for an unknown id such as 2, whereas AccessAttribute and
        /// ManipulateAttribute throw ArgumentException for the same input.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {

            visitor.visitAttribute(
                d_HandleType,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

            visitor.visitAttribute(
                d_HandleName,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

            return 0;
        }

        /// <summary>
        /// Visits only the requested field; an id other than 0 or 1 throws before the visitor is
        /// called.
        /// </summary>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(
                        d_HandleType,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(
                        d_HandleName,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default: 
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // The manipulator returns the new string and the field is reassigned from it, since a
            // string cannot be changed in place; HandleType is processed before HandleName.
            d_HandleType =
                manip.manipulateAttribute(
                    d_HandleType, 
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_HandleName =
                manip.manipulateAttribute(
                    d_HandleName, 
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

            return 0;
        }

        public int ManipulateAttribute(
            AttributeManipulator manip,
            int attributeId) {

            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_HandleType =
                        manip.manipulateAttribute(
                            d_HandleType,
                            ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_HandleName =
                        manip.manipulateAttribute(
                            d_HandleName,
                            ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default: 
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public string HandleType
        {
            get
            {
                return d_HandleType;
            }
            set
            {
                d_HandleType = value;
            }
        }

        public string HandleName
        {
            get
            {
                return d_HandleName;
            }
            set
            {
                d_HandleName = value;
            }
        }

        /// <summary>
        /// The same instance is equal at once. Otherwise each string field is compared with
        /// string.Equals, but only when this instance's field is non-null. An object that is not a
        /// KernelObject, including null, is never equal.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (((Object)this) == o) {
                return true;
            }

            if (o is KernelObject) {
                KernelObject temp = (KernelObject)o;

                if (null != d_HandleType) {
                    if(!d_HandleType.Equals(temp.d_HandleType)) {
                        return false;
                    }
                }

                if (null != d_HandleName) {
                    if(!d_HandleName.Equals(temp.d_HandleName)) {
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
        /// Empty strings rather than null, so a new or reset object has both fields set and Equals
        /// compares both.
        /// </summary>
        private void init()
        {
            d_HandleType = "";
            
            d_HandleName = "";
        }
    }
}
