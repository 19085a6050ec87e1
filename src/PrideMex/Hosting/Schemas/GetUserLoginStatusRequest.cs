/*
 * Carries no attributes: the info table is empty, and the bulk visitor and manipulator hooks
 * return 0 without calling anything. The single-id hooks throw ArgumentException for every id.
 * Clone and reset have no state to copy or clear, so every instance is interchangeable and Equals
 * holds for any two.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    public class GetUserLoginStatusRequest :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	public const int NUM_ATTRIBUTES = 0;
	public const string CLASS_NAME = "GetUserLoginStatusRequest";

        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {};
        public GetUserLoginStatusRequest()
        {
            init();
        }

        public object Clone()
        {
            return new GetUserLoginStatusRequest();
        }

        public void reset()
        {

            init();
        }

        /// <summary>
        /// Returns null for every id, since the table is empty.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            return 0;
        }

        /// <summary>
        /// Any id, even 0, raises ArgumentException with the id in the message.
        /// </summary>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            return 0;
        }

        /// <summary>
        /// Throws for every id, since no field exists to hand over.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }

        public override bool Equals(object o)
        {
            if (o is GetUserLoginStatusRequest)
            {
                GetUserLoginStatusRequest rhs =
                    (GetUserLoginStatusRequest)(o);

                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void init()
        {

        }
    }
}
