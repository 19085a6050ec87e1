/*
 * Holds an application id string and a host process id as an encodeable sequence, which a codec
 * reads and writes through visitor and manipulator callbacks. Each field has a fixed attribute id
 * that is also its index into ATTRIBUTE_INFO_ARRAY, so the id constants, the array order and the
 * switch cases below must stay in step. Reads go through AccessAttributes or AccessAttribute,
 * which hand the current values to a visitor. Writes go through ManipulateAttributes or
 * ManipulateAttribute, which store whatever the manipulator returns. The constructor and reset
 * both run init, so a new or reset instance holds an empty id and a pid of 0.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    public class ApplicationDestroyed :
                                  Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence {
        public ApplicationDestroyed() {
            // Starts from the same defaults as reset, so a new message holds a null id only after
            // the property assigns one.
            init();
        }
        /// <summary>
        /// Clone returns a copy carrying the same id and pid.
        /// </summary>
        public Object Clone() {
            ApplicationDestroyed copy = new ApplicationDestroyed();
            copy.d_applicationId = d_applicationId;
            copy.d_hostPid = d_hostPid;
            return copy;
        }

        /// <summary>
        /// Clears this same object by rerunning init rather than making a new one, so every holder
        /// of a reference sees the cleared values.
        /// </summary>
        public void reset() {
            init();
        }
        private void init() {
            // Uses an empty string rather than null, so Equals compares the id instead of skipping
            // it.
            d_applicationId = "";
            d_hostPid = 0;
        }

        /// <summary>
        /// Matches the length of ATTRIBUTE_INFO_ARRAY and the number of cases in each switch below.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Ids equal indices, so each id case can index the array with the matching index constant.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = ATTRIBUTE_INDEX_ATTRIBUTE1;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = ATTRIBUTE_INDEX_ATTRIBUTE2;

        /// <summary>
        /// Static metadata shared by all instances, one entry per field in index order: entry 0
        /// goes with applicationId and entry 1 with hostPid, and each visit or manipulate call
        /// passes the matching entry along with the value.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE1,
                4,
                "applicationId",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE2,
                1,
                "hostPid",
                false
            )
        };


        /// <summary>
        /// Unknown ids return null instead of throwing. For example, id 2 or -1 gives null, while
        /// AccessAttribute and ManipulateAttribute throw for the same ids.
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
            // Visits the id first and the pid second, in array order, so a visitor that depends on
            // position sees them in that order.
            visitor.visitAttribute(
                d_applicationId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
            );
            visitor.visitAttribute(
                d_hostPid,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
            );
            // Returns 0 whatever the visitor did.
            return 0;
        }

        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor,
                                   int attributeId) {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(
                    d_applicationId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(
                    d_hostPid,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
                );
                break;
            default:
                // Any id other than 0 or 1 is rejected; for example, 2 throws with the message
                // "Invalid attributeid: 2".
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public int ManipulateAttributes(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
                                        {
            // The manipulator gets the current value and its result replaces the field, so the
            // field changes only through the returned value.
            d_applicationId = manip.manipulateAttribute(
                d_applicationId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_hostPid = manip.manipulateAttribute(
                d_hostPid,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip,
                         int attributeId)
                                         {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                d_applicationId = manip.manipulateAttribute(
                    d_applicationId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                d_hostPid = manip.manipulateAttribute(
                    d_hostPid,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public const String CLASS_NAME = "ApplicationDestroyed";
        public string applicationId {
            set {
                d_applicationId = value;
            }
            get {
                return d_applicationId;
            }
            
        }
        private string d_applicationId;
        public int hostPid {
            set {
                d_hostPid = value;
            }
            get {
                return d_hostPid;
            }
            
        }
        private int d_hostPid;

        public override Boolean Equals(Object o) {
            // Null and objects of any other type are unequal.
            if (o is ApplicationDestroyed) {
                ApplicationDestroyed rhs = (ApplicationDestroyed) o;
                // The id is compared only when this side's id is non-null. If it is null, this
                // check is skipped and hostPid alone decides.
                if (d_applicationId != null && false == d_applicationId.Equals(rhs.d_applicationId)) {
                    return false;
                }
                if (d_hostPid != rhs.d_hostPid) {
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
