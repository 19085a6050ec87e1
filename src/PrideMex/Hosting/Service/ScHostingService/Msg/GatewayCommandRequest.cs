/*
 * Holds a command string and a synchronous flag as an encodeable sequence that a codec walks field
 * by field. The codec finds each field's metadata by attribute id, where id equals index into
 * ATTRIBUTE_INFO_ARRAY. AccessAttributes and AccessAttribute pass the current values to a visitor.
 * ManipulateAttributes and ManipulateAttribute replace the values with what a manipulator returns.
 * The constructor and reset both go through init, which leaves an empty command and a false flag.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    public class GatewayCommandRequest :
                                  Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence {
        public GatewayCommandRequest() {
            // Shares init with reset, so a newly built request and a reset one start from the same
            // state.
            init();
        }
        /// <summary>
        /// Clone returns a new instance holding the same command and synchronous values as this
        /// instance.
        /// </summary>
        public Object Clone() {
            GatewayCommandRequest copy = new GatewayCommandRequest();
            copy.d_command = d_command;
            // Both fields are copied as they stand; a bool copies by value, and the command string
            // is shared as one reference.
            copy.d_synchronous = d_synchronous;
            return copy;
        }

        /// <summary>
        /// Resets this instance in place; it does not make a new one.
        /// </summary>
        public void reset() {
            init();
        }
        private void init() {
            // Uses an empty string rather than null, so Equals still compares commands after a
            // reset.
            d_command = "";
            d_synchronous = false;
        }

        /// <summary>
        /// Must equal the number of entries in ATTRIBUTE_INFO_ARRAY and the cases handled by each
        /// switch.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Because each id is the same as its index, looking up id 1 reads entry 1 of the array.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = ATTRIBUTE_INDEX_ATTRIBUTE1;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = ATTRIBUTE_INDEX_ATTRIBUTE2;

        /// <summary>
        /// Entry 0 describes command and entry 1 describes synchronous. Reordering the entries
        /// would pair each value with the wrong metadata.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE1,
                4,
                "command",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE2,
                0,
                "synchronous",
                false
            )
        };


        /// <summary>
        /// Returns null for any id outside 0 and 1 rather than throwing.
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
            // Fields are visited in array order, command first and then synchronous.
            visitor.visitAttribute(
                d_command,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
            );
            visitor.visitAttribute(
                d_synchronous,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
            );
            // Returns 0 after both visits; the visitor's outcome does not change it.
            return 0;
        }

        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor,
                                   int attributeId) {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(
                    d_command,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(
                    d_synchronous,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
                );
                break;
            default:
                // Unlike LookupAttributeInfo, an unknown id here throws, e.g. 5 gives "Invalid
                // attributeid: 5".
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public int ManipulateAttributes(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
                                        {
            // Each field is replaced by the manipulator's return value, passed together with that
            // field's metadata entry.
            d_command = manip.manipulateAttribute(
                d_command,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_synchronous = manip.manipulateAttribute(
                d_synchronous,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip,
                         int attributeId)
                                         {
            // Only the field with the given id is touched, and the other field keeps its value.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                d_command = manip.manipulateAttribute(
                    d_command,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                d_synchronous = manip.manipulateAttribute(
                    d_synchronous,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public const String CLASS_NAME = "GatewayCommandRequest";
        public string command {
            set {
                d_command = value;
            }
            get {
                return d_command;
            }
            
        }
        private string d_command;
        public bool synchronous {
            set {
                d_synchronous = value;
            }
            get {
                return d_synchronous;
            }
            
        }
        private bool d_synchronous;

        public override Boolean Equals(Object o) {
            // Null and objects of any other type compare unequal.
            if (o is GatewayCommandRequest) {
                GatewayCommandRequest rhs = (GatewayCommandRequest) o;
                // A null command on this side skips the command check, leaving synchronous as the
                // only test.
                if (d_command != null && false == d_command.Equals(rhs.d_command)) {
                    return false;
                }
                // Both flags must match, so a true flag and a false flag make the requests
                // unequal.
                if (d_synchronous != rhs.d_synchronous) {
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
