/*
 * Holds the reply to a handle-duplication request: an int result code and a 64-bit target handle.
 * A codec reaches these fields through the visitor and manipulator members of EncodeableSequence.
 * Each field's id and array index are the same, 0 for hresult and 1 for TargetHandle, and
 * ATTRIBUTE_INFO_ARRAY is read by index. A visitor only reads the fields, while a manipulator
 * returns new values that are stored back. Construction and reset both zero the fields through
 * init.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public  class DuplicateHandleResponse : EncodeableSequence
    {
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "DuplicateHandleResponse";
        /// <summary>
        /// Order must follow the ATTRIBUTE_INDEX constants: entry 0 describes hresult and entry 1
        /// describes TargetHandle.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "hresult", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "TargetHandle", false)
            };
        int d_hresult;
        long d_TargetHandle;
        public DuplicateHandleResponse()
        {
            init();
        }
 
        public object Clone()
        {
            return new DuplicateHandleResponse();
        }
        public void reset()
        {
            init();
        }
        /// <summary>
        /// Returns null for an unknown id, whereas AccessAttribute and ManipulateAttribute throw
        /// ArgumentException for one.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            return null;
        }
    
        /// <summary>
        /// Visits hresult, then TargetHandle, in that order, and returns 0 each time.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(
                d_hresult,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(
                d_TargetHandle,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }
    
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(
                        d_hresult,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(
                        d_TargetHandle,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }
    
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // Each value the manipulator returns replaces the field, which lets a decoder fill the
            // fields in place.
            d_hresult = manip.manipulateAttribute(
                d_hresult,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_TargetHandle = manip.manipulateAttribute(
                d_TargetHandle,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }
    
        /// <summary>
        /// Same per-field update as ManipulateAttributes, for a single id; for example, id 1
        /// updates only TargetHandle.
        /// </summary>
        public  int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_hresult = manip.manipulateAttribute(
                        d_hresult,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_TargetHandle = manip.manipulateAttribute(
                        d_TargetHandle,
                        ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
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
        public long TargetHandle
        {
            get
            {
                return d_TargetHandle;
            }
            set
            {
                d_TargetHandle = value;
            }
        }
        public override bool Equals(object o)
        {
            // The is test also rejects null and other types. Two instances with the same two field
            // values are equal.
            if (!(o is DuplicateHandleResponse)) return false;
            DuplicateHandleResponse a = (DuplicateHandleResponse)o;
            if (d_hresult != a.d_hresult) return false;
            if (d_TargetHandle != a.d_TargetHandle) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    
        /// <summary>
        /// Both fields at zero is the state after construction and after reset.
        /// </summary>
        private void init()
        {
            d_hresult = 0;
            d_TargetHandle = 0;
        }
    }
}
