/*
 * Holds a single-field encodeable record, an integer hresult, and exposes it to the codec through
 * visitor and manipulator callbacks under attribute id 0. The constructor and reset both zero the
 * value through init.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.codec;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class GenericResult : EncodeableSequence, Encodeable, ICloneable
    {
        public const int NUM_ATTRIBUTES = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        /// <summary>
        /// The only entry; id 0 doubles as its index, which is what LookupAttributeInfo and both
        /// switches rely on.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[1] { new AttributeInfo(0, 1, @"hresult", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const string CLASS_NAME = @"GenericResult";
        private int d_hresult;
        public GenericResult ()
        {
            init();
        }
        public object Clone()
        {
            return new GenericResult();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Any id other than 0 gives null here, whereas AccessAttribute and ManipulateAttribute
        /// throw ArgumentException; for example id 1 returns null but makes those methods throw.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            if (id == 0)
            {
                return ATTRIBUTE_INFO_ARRAY[0];
            }
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // The manipulator receives the current value and returns the replacement, so the
            // result has to be assigned back or a decoded value would be lost.
            d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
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
        /// <summary>
        /// Equality depends only on hresult: two results both holding 0 are equal, and any object
        /// that is not a GenericResult, null included, compares unequal.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is GenericResult)
            {
                GenericResult retval = (GenericResult)o;
                if (!d_hresult.Equals(retval.d_hresult))
                    return false;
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
            d_hresult = 0;
        }
    }
}
