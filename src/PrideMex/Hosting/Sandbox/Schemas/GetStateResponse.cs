/*
 * Holds an encodeable response of an integer hresult plus a nested ProcessState, exposed to the
 * codec by visitor and manipulator callbacks keyed by attribute id. Ids 0 and 1 are also the
 * positions of their entries in ATTRIBUTE_INFO_ARRAY, so every switch and the lookup read the same
 * table. The nested ProcessState is treated as a sub-record: the manipulator works on the instance
 * this response owns instead of returning a new one. init, run by the constructor and by reset,
 * zeroes hresult and allocates a fresh ProcessState.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.codec;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class GetStateResponse : EncodeableSequence, Encodeable, ICloneable
    {
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Table order, hresult before ProcessState, is the order the whole-record visit and
        /// manipulate methods use.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[2] {             new AttributeInfo(0, 1, @"hresult", false),
            new AttributeInfo(1, 0, @"ProcessState", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = @"GetStateResponse";
        private int d_hresult;
        private ProcessState d_ProcessState;
        public GetStateResponse ()
        {
            init();
        }
        public object Clone()
        {
            return new GetStateResponse();
        }

        public void reset()
        {
            init();
        }

        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            // Ids outside 0 and 1 return null here instead of throwing as the per-attribute
            // accessors do.
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_ProcessState, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_ProcessState, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            // Only the int result is assigned back; the ProcessState call's return is dropped, so
            // decoding fills the existing object in place.
            manip.manipulateAttribute(d_ProcessState, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                // Recreates the nested state if a caller has set ProcessState to null, so the
                // manipulator never gets a null target.
                if( d_ProcessState == null)
                    d_ProcessState = new ProcessState();
                manip.manipulateAttribute(d_ProcessState, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int hresult
        {
            get
            {
                return d_hresult;
            }
            set
            {
                d_hresult = value;
            }
        }
        public ProcessState ProcessState
        {
            get
            {
                return d_ProcessState;
            }
            set
            {
                d_ProcessState = value;
            }
        }
        public override bool Equals(object o)
        {
            if (o is GetStateResponse)
            {
                GetStateResponse retval = (GetStateResponse)o;
                if (!d_hresult.Equals(retval.d_hresult))
                    return false;
                if ((d_ProcessState != null) &&
                    !(d_ProcessState.Equals(retval.d_ProcessState)))
                    return false;
                return true;
            }

            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// reset gives the response a new ProcessState object, leaving any reference obtained
        /// earlier through the property untouched.
        /// </summary>
        private void init()
        {
            d_hresult = 0;
            d_ProcessState = new ProcessState();
        }
    }
}
