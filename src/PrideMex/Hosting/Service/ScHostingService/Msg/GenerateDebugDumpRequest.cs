/*
 * Carries two strings, a dump type and a dump file, as an encodeable sequence for the codec. Each
 * string's attribute id doubles as its index into ATTRIBUTE_INFO_ARRAY, which supplies the
 * metadata passed with every visit or manipulation. Visitors read the strings through
 * AccessAttributes or AccessAttribute. Manipulators write them through ManipulateAttributes or
 * ManipulateAttribute. init, run by both the constructor and reset, sets both strings to empty.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    public class GenerateDebugDumpRequest :
                                  Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence {
        public GenerateDebugDumpRequest() {
            // Goes through init, so both strings start empty rather than null.
            init();
        }
        /// <summary>
        /// Clone returns a new instance carrying both strings of this one.
        /// </summary>
        public Object Clone() {
            // MemberwiseClone copies every field, so the copy refers to the same two string
            // objects.
            return MemberwiseClone();
        }

        /// <summary>
        /// Clears this same instance back to two empty strings.
        /// </summary>
        public void reset() {
            init();
        }
        private void init() {
            d_dumpType = "";
            d_dumpFile = "";
        }

        /// <summary>
        /// Equals the number of entries in ATTRIBUTE_INFO_ARRAY and the cases in each switch.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Ids equal indices; the switch cases depend on this when they index the array.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = ATTRIBUTE_INDEX_ATTRIBUTE1;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = ATTRIBUTE_INDEX_ATTRIBUTE2;

        /// <summary>
        /// Entry 0 goes with dumpType and entry 1 with dumpFile. Their order must match the index
        /// constants.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE1,
                4,
                "dumpType",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE2,
                4,
                "dumpFile",
                false
            )
        };


        /// <summary>
        /// Returns null for an unknown id, e.g. 3, where the access and manipulate methods would
        /// throw.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id) {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            default:
                return null;
        
            }
        }
    
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            // Visits dumpType first, then dumpFile.
            visitor.visitAttribute(
                d_dumpType,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
            );
            visitor.visitAttribute(
                d_dumpFile,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
            );
            return 0;
        }

        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor,
                                   int attributeId) {
            // Visits just one string, chosen by id.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(
                    d_dumpType,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(
                    d_dumpFile,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
                );
                break;
            default:
                // Ids other than 0 and 1 throw ArgumentException naming the bad id.
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public int ManipulateAttributes(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
                                        {
            // The returned string replaces the field, so the manipulator can also set it to null.
            d_dumpType = manip.manipulateAttribute(
                d_dumpType,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_dumpFile = manip.manipulateAttribute(
                d_dumpFile,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip,
                         int attributeId)
                                         {
            // Changes only the chosen string and leaves the other as it was.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                d_dumpType = manip.manipulateAttribute(
                    d_dumpType,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                d_dumpFile = manip.manipulateAttribute(
                    d_dumpFile,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public const String CLASS_NAME = "GenerateDebugDumpRequest";
        public string dumpType {
            set {
                d_dumpType = value;
            }
            get {
                return d_dumpType;
            }
            
        }
        private string d_dumpType;
        public string dumpFile {
            set {
                d_dumpFile = value;
            }
            get {
                return d_dumpFile;
            }
            
        }
        private string d_dumpFile;

        public override Boolean Equals(Object o) {
            // Objects that are not GenerateDebugDumpRequest, and null, are unequal.
            if (o is GenerateDebugDumpRequest) {
                GenerateDebugDumpRequest rhs = (GenerateDebugDumpRequest) o;
                // Each string is checked only when it is non-null on this side; with both null
                // here, any other instance of this type compares equal.
                if (d_dumpType != null && false == d_dumpType.Equals(rhs.d_dumpType)) {
                    return false;
                }
                // Reached only when dumpType matched or was skipped.
                if (d_dumpFile != null && false == d_dumpFile.Equals(rhs.d_dumpFile)) {
                    return false;
                }
               return true;
            }
            return false;
        }
        
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
