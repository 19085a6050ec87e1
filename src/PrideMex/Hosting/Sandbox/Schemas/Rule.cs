/*
 * Rule is a record of two 32-bit integers, SubSystem and Semantics, and a string, Pattern. These
 * fields are exposed to the codec's AttributeVisitor and AttributeManipulator with their
 * descriptions in ATTRIBUTE_INFO_ARRAY. init sets the defaults for both the constructor and reset:
 * both integers zero and Pattern empty. The whole-record methods walk the three fields in array
 * order, and the single-attribute methods pick one by id and throw on an unknown id. Equals
 * compares all three fields, while GetHashCode uses only the two integers.
 */
namespace PrideMex.Hosting.Sandbox.Schemas {
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl.infr.codec;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
    public class Rule : EncodeableSequence, Encodeable, ICloneable
    {
        public const string CLASS_NAME = "Rule";

        private int d_SubSystem;
        private int d_Semantics;
        private String d_Pattern;
        public const int NUM_ATTRIBUTES = 3;

        /// <summary>
        /// Ids 0 to 2 are the values callers pass, and the INDEX constants are array positions
        /// holding the same numbers, so id 2 selects the Pattern entry at index 2.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1    = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2    = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3    = 2;

        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        /// <summary>
        /// The order here must match the INDEX constants: SubSystem and Semantics are encoded as
        /// INT32, and Pattern as STRING.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, (int) EncoderType.INT32, "SubSystem", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, (int) EncoderType.INT32, "Semantics", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, (int) EncoderType.STRING, "Pattern", false),
        };

        public Rule()
        {
            init();
        }
        /// <summary>
        /// The returned Rule is built by the constructor and then given this instance's field
        /// values.
        /// </summary>
        public object Clone()
        {
            Rule obj = new Rule();
            obj.d_SubSystem = d_SubSystem;
            obj.d_Semantics = d_Semantics;
            // Copies the string reference; strings are immutable, so later assignments to this
            // instance's Pattern do not reach the clone.
            obj.d_Pattern = d_Pattern;
           return obj;
        }
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Unknown ids such as 3 or -1 return null instead of throwing, unlike AccessAttribute and
        /// ManipulateAttribute.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            }
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {

            visitor.visitAttribute(
                d_SubSystem,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

            visitor.visitAttribute(
                d_Semantics,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

            visitor.visitAttribute(
                d_Pattern,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);

            return 0;
        }

        /// <summary>
        /// Visits only the requested field; any id outside 0 to 2 throws ArgumentException before
        /// the visitor is called.
        /// </summary>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(
                        d_SubSystem,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(
                        d_Semantics,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(
                        d_Pattern,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                default: 
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Each field is reassigned from the manipulator's return value, because ints and string
        /// references are passed by value. The calls run in the order SubSystem, Semantics,
        /// Pattern.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_SubSystem =
                manip.manipulateAttribute(
                    d_SubSystem, 
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_Semantics =
                manip.manipulateAttribute(
                    d_Semantics, 
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_Pattern =
                manip.manipulateAttribute(
                    d_Pattern, 
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);

            return 0;
        }

        /// <summary>
        /// Single-field form of ManipulateAttributes; an unknown id throws and leaves all three
        /// fields unchanged.
        /// </summary>
        public int ManipulateAttribute(
            AttributeManipulator manip,
            int attributeId) {

            switch (attributeId) {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_SubSystem =
                        manip.manipulateAttribute(
                            d_SubSystem,
                            ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_Semantics =
                        manip.manipulateAttribute(
                            d_Semantics,
                            ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    d_Pattern =
                        manip.manipulateAttribute(
                            d_Pattern,
                            ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                default: 
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int SubSystem
        {
            get
            {
                return d_SubSystem;
            }
            set
            {
                d_SubSystem = value;
            }
        }

        public int Semantics
        {
            get
            {
                return d_Semantics;
            }
            set
            {
                d_Semantics = value;
            }
        }

        public string Pattern
        {
            get
            {
                return d_Pattern;
            }
            set
            {
                d_Pattern = value;
            }
        }

        /// <summary>
        /// The two integers are compared first. Pattern is compared with string.Equals only when
        /// this instance's Pattern is non-null. Any object that is not a Rule, including null,
        /// gives false.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (((Object)this) == o) {
                return true;
            }

            if (o is Rule) {
                Rule temp = (Rule)o;

                if (d_SubSystem != temp.d_SubSystem) {
                    return false;
                }

                if (d_Semantics != temp.d_Semantics) {
                    return false;
                }

                if (null != d_Pattern) {
                    if(!d_Pattern.Equals(temp.d_Pattern)) {
                        return false;
                    }
                }

                return true;
            }
            return false;            
        }

        /// <summary>
        /// Uses only the two integers, which Equals always requires to match, so equal Rules get
        /// equal hashes and rules that differ only in Pattern share one. Example: SubSystem 2 and
        /// Semantics 5 give 2*31+5 = 67. unchecked lets large values wrap instead of throwing
        /// OverflowException in a checked build.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked(d_SubSystem * 31 + d_Semantics);
        }

        /// <summary>
        /// Shared by the constructor and reset, so a reset Rule matches a new one: zeros for the
        /// integers and an empty, non-null Pattern.
        /// </summary>
        private void init()
        {
            d_SubSystem = 0;
            d_Semantics = 0;
            
            d_Pattern = "";
        }
    }
}
