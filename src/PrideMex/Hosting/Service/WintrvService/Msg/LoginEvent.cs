#pragma warning disable 162

using System;
using System.Xml.Serialization;

using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class LoginEvent: EncodeableSequence {
        /// <summary>
        /// Metadata table shared by every instance. Each entry's position must stay equal to its
        /// attribute id, because AccessAttributes and ManipulateAttributes index the table with the
        /// literals 0 and 1.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]{new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "eventType", false), new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "uuid", false)};
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "LoginEvent";

        private int d_eventType;
        private int d_uuid;

        public LoginEvent() {
            init();
        }

        public object Clone() {
            return new LoginEvent();
        }

        public void reset() {
            init();
        }

        /// <summary>
        /// An unknown id such as 2 returns null here. AccessAttribute and ManipulateAttribute throw
        /// ArgumentException for the same id.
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

        /// <summary>
        /// Visits eventType and then uuid, in table order. It always returns 0, so callers never
        /// get a failure code from this method.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor) {
            visitor.visitAttribute(d_eventType, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_uuid, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1 :
                visitor.visitAttribute(d_eventType, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2 :
                visitor.visitAttribute(d_uuid, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default :
                throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// The manipulator's return value replaces each field, which lets a decoder write values in
        /// by returning them. Fields are updated in the same order that AccessAttributes visits
        /// them.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip) {
            d_eventType = manip.manipulateAttribute(d_eventType, ATTRIBUTE_INFO_ARRAY[0]);
            d_uuid = manip.manipulateAttribute(d_uuid, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId) {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1 :
                d_eventType = manip.manipulateAttribute(d_eventType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2 :
                d_uuid = manip.manipulateAttribute(d_uuid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default :
                throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int eventType {
            get { return d_eventType; }
            set { d_eventType = value; }
        }

        public int uuid {
            get { return d_uuid; }
            set { d_uuid = value; }
        }

        /// <summary>
        /// Compares both integers by value, so a LoginEvent with eventType 1 and uuid 5 equals any
        /// other with that pair. Because of the is check, a subclass instance can also compare
        /// equal.
        /// </summary>
        public override bool Equals(Object o) {
            if ( this == o ) {
                return true;
            }
            
            if (!(o is LoginEvent)) {
                return false;
            }
            
            LoginEvent rhs = (LoginEvent)o;
            if (d_eventType != rhs.d_eventType) {
                return false;
            }
            if (d_uuid != rhs.d_uuid) {
                return false;
            }
            return true;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Zero is the state of both fields after construction or reset.
        /// </summary>
        private void init() {
            d_eventType = 0;
            d_uuid = 0;
        }
    }
}
