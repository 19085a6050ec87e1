/*
 * Holds a two-field encodeable record, an integer hresult followed by a nested TargetPolicy, and
 * hands both to the codec through visitor and manipulator callbacks. Attribute ids 0 and 1 equal
 * the entries' positions in ATTRIBUTE_INFO_ARRAY, so lookup, visiting and manipulation all index
 * one shared table. The constructor and reset both run init, which zeroes hresult and allocates a
 * fresh TargetPolicy, so a new instance never starts with a null policy.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.codec;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class CreatePolicyResponse : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// The count, index and id constants, the table and every switch below must change together
        /// when a field is added.
        /// </summary>
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Entry order sets the order in which AccessAttributes and ManipulateAttributes visit the
        /// fields; each entry's first argument equals its array index.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[2] {
            new AttributeInfo(0, 1, @"hresult", false),
new AttributeInfo(1, 0, @"policy", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = @"CreatePolicyResponse";
        private int d_hresult;
        private TargetPolicy d_policy;
        public CreatePolicyResponse ()
        {
            init();
        }
        public object Clone()
        {
            return new CreatePolicyResponse();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Returns null for an unknown id, while AccessAttribute and ManipulateAttribute throw
        /// ArgumentException for the same id, so id 2 yields null here but an exception there.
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
            visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_policy, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_policy, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // The int comes back by value and must be stored; the policy call's return value is
            // ignored, so any decoded data has to land in the instance passed.
            d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            manip.manipulateAttribute(d_policy, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                // Allocates a policy when a caller has set the property to null, so the
                // manipulator always receives an object to fill.
                if( d_policy == null)
                    d_policy = new TargetPolicy();
                manip.manipulateAttribute(d_policy, ATTRIBUTE_INFO_ARRAY[1]);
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
        public TargetPolicy policy
        {
            get
            {
                return d_policy;
            }
            set
            {
                d_policy = value;
            }
        }
        public override bool Equals(object o)
        {
            if (o is CreatePolicyResponse)
            {
                CreatePolicyResponse retval = (CreatePolicyResponse)o;
                if (!d_hresult.Equals(retval.d_hresult))
                    return false;
                if ((d_policy != null) &&
                    !(d_policy.Equals(retval.d_policy)))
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
        /// reset swaps in a new TargetPolicy rather than clearing the old one, so code still
        /// holding the previous policy keeps its values.
        /// </summary>
        private void init()
        {
            d_hresult = 0;
            d_policy = new TargetPolicy();
        }
    }
}
