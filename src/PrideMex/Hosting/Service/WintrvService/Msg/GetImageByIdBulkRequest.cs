/*
 * Holds two integer lists, image ids and correlation ids, as one message that an attribute-visitor
 * codec walks field by field. ATTRIBUTE_INFO_ARRAY describes the two attributes. The lookup,
 * access and manipulate methods turn an attribute id into an index into that array and pass the
 * matching list, with its descriptor, to a visitor or manipulator. The constructor and reset both
 * run init, so a fresh or reset message holds two empty lists rather than nulls. Clone copies the
 * lists, and Equals compares them element by element.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class GetImageByIdBulkRequest
        : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// init replaces this with a new empty list, so reset drops any list a caller set through
        /// the property. It does not clear the caller's list.
        /// </summary>
        private IList<int> d_imageIds;
        private IList<int> d_correlationIds;

        /// <summary>
        /// The entries are ordered so that ATTRIBUTE_INDEX_ATTRIBUTE1 reaches the imageIds
        /// descriptor and ATTRIBUTE_INDEX_ATTRIBUTE2 reaches the correlationIds descriptor.
        /// Reordering the array without changing the index constants would pair each list with the
        /// other list's descriptor.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        {
            new AttributeInfo (  0, 1, "imageIds", false, 0 ),
            new AttributeInfo (  1, 1, "correlationIds", false, 0 ),
        };

        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        public const string CLASS_NAME = "GetImageByIdBulkRequest";

        public GetImageByIdBulkRequest()
        {
            init();
        }

        #region ICloneable Members
        /// <summary>
        /// Clone yields a new instance holding copies of the id lists in this instance.
        /// </summary>
        public object Clone ()
        {
            GetImageByIdBulkRequest clone = new GetImageByIdBulkRequest ();
            // A new List is built from each source list, so adding to or removing from the clone's
            // lists leaves this instance's lists untouched. A null list stays null in the clone.
            clone.d_imageIds = d_imageIds == null ? null : new List<int>(d_imageIds);
            clone.d_correlationIds = d_correlationIds == null ? null : new List<int>(d_correlationIds);
            return clone;
        }
        #endregion

        #region Encodeable Members
        public void reset ()
        {
            init ();
        }

        public AttributeInfo LookupAttributeInfo (int id)
        {
            // An unknown id returns null here, whereas AccessAttribute and ManipulateAttribute
            // throw ArgumentException for the same id.
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            return null;
        }

        public int AccessAttributes (AttributeVisitor visitor)
        {
            // imageIds is visited before correlationIds, the same order as the descriptor array.
            visitor.visitAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes (AttributeManipulator manip)
        {
            // The value manipulateAttribute returns is not assigned back. Any change the
            // manipulator makes therefore has to happen inside the list object passed in, and a
            // replacement list it returns is dropped.
            manip.manipulateAttribute (d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            manip.manipulateAttribute (d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    manip.manipulateAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    manip.manipulateAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter stores the caller's list itself, so later changes to that list show up in
        /// this message. A null is accepted and stays until init runs again.
        /// </summary>
        public IList<int> imageIds
        {
            get
            {
                return d_imageIds;
            }
            set
            {
                d_imageIds = value;
            }
        }

        public IList<int> correlationIds
        {
            get
            {
                return d_correlationIds;
            }
            set
            {
                d_correlationIds = value;
            }
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// The lists are compared by content, so two messages holding separate lists with the
        /// same ids are equal.
        /// </summary>
        public override bool Equals (Object o)
        {
            if (o is GetImageByIdBulkRequest)
            {
                GetImageByIdBulkRequest rhs = (GetImageByIdBulkRequest)o;
                if (!ListsEqual(d_imageIds, rhs.d_imageIds))
                {                    
                    return false;
                }
                if (!ListsEqual(d_correlationIds, rhs.d_correlationIds))
                {                    
                    return false;
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode ()
        {
            return base.GetHashCode ();
        }

        private static bool ListsEqual (IList<int> a, IList<int> b)
        {
            // Reference equality covers both the both-null case and the same-list case. After
            // that, a single null or a count mismatch, such as 3 ids against 2, returns false
            // before the loop runs.
            if (a == b) return true;
            if (a == null || b == null || a.Count != b.Count) return false;
            for (int i = 0; i < a.Count; i++)
            {
                // Order matters. For example, [1,2] and [2,1] have the same count but differ at
                // index 0, so they compare unequal.
                if (a[i] != b[i]) return false;
            }
            return true;
        }

        #endregion

        private void init ()
        {
            d_imageIds = new List<int>();
            d_correlationIds = new List<int>();
        }
    }
}
