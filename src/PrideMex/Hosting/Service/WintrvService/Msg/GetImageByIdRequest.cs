/*
 * Carries one image id and one correlation id as a two-attribute message for the attribute-visitor
 * codec. ATTRIBUTE_INFO_ARRAY describes both fields, and the access and manipulate methods route
 * an attribute id to its field and descriptor. Manipulation writes the manipulator's returned
 * value back into the field, so new values arrive through that assignment. The constructor and
 * reset set both ids to zero through init, and Equals and GetHashCode both depend on the pair of
 * ids.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class GetImageByIdRequest
        : EncodeableSequence, Encodeable, ICloneable
    {
        private int d_imageId;
        private int d_correlationId;

        /// <summary>
        /// The descriptor at each index must match the field passed with it in the access and
        /// manipulate methods. Ids 0 and 1 map to the index with the same number.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        {
            new AttributeInfo (  0, 1, "imageId", false ),
            new AttributeInfo (  1, 1, "correlationId", false ),
        };

        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        public const string CLASS_NAME = "GetImageByIdRequest";

        public GetImageByIdRequest()
        {
            init();
        }

        #region ICloneable Members
        /// <summary>
        /// Clone returns a fresh instance; imageId and correlationId are carried over to the copy.
        /// </summary>
        public object Clone ()
        {
            GetImageByIdRequest copy = new GetImageByIdRequest ();
            // Both fields are ints and are copied by value, so the clone shares no state with this
            // instance.
            copy.d_imageId = d_imageId;
            copy.d_correlationId = d_correlationId;
            return copy;
        }
        #endregion

        #region Encodeable Members
        public void reset ()
        {
            init ();
        }

        public AttributeInfo LookupAttributeInfo (int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            // An id other than 0 or 1 gets null rather than an exception, unlike the
            // single-attribute access and manipulate methods.
            return null;
        }

        public int AccessAttributes (AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes (AttributeManipulator manip)
        {
            // Each field takes the manipulator's return value, so the manipulator sets an id by
            // returning a new int. Returning the value it was given leaves the id unchanged.
            d_imageId = manip.manipulateAttribute (d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_correlationId = manip.manipulateAttribute (d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_imageId = manip.manipulateAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_correlationId = manip.manipulateAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }
        #endregion

        #region Public Properties

        public int imageId
        {
            get
            {
                return d_imageId;
            }
            set
            {
                d_imageId = value;
            }
        }

        public int correlationId
        {
            get
            {
                return d_correlationId;
            }
            set
            {
                d_correlationId = value;
            }
        }

        #endregion

        #region Object Overrides

        public override bool Equals (Object o)
        {
            // A null argument, or an object of any other type, fails the is test and yields false.
            if (o is GetImageByIdRequest)
            {
                GetImageByIdRequest rhs = (GetImageByIdRequest)o;
                if (d_imageId != rhs.d_imageId)
                {
                    return false;
                }
                if (d_correlationId != rhs.d_correlationId)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hash comes from both ids, so two instances that compare Equal hash the same.
        /// </summary>
        public override int GetHashCode ()
        {
            // For example, imageId 2 and correlationId 5 give 2*31+5 = 67. The unchecked block
            // lets large ids wrap around instead of throwing, even when the build uses checked
            // arithmetic.
            return unchecked (d_imageId * 31 + d_correlationId);
        }

        #endregion

        private void init ()
        {
            // Both ids start at zero, both after construction and after reset.
            d_imageId = 0;
            d_correlationId = 0;
        }
    }
}
