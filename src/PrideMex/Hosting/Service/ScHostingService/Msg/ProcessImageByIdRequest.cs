/*
 * Holds four fields as an encodeable sequence: an image id, a correlation id, an image path and an
 * error message. Attribute ids run 0 to 3 and are also the indices into ATTRIBUTE_INFO_ARRAY, so
 * every switch maps an id to the array entry at that same position. AccessAttributes and
 * AccessAttribute pass values to a visitor, in array order for the full walk. ManipulateAttributes
 * and ManipulateAttribute store what a manipulator returns. init, called by the constructor and by
 * reset, sets both ids to 0 and both strings to empty.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    public class ProcessImageByIdRequest :
                                  Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence {
        public ProcessImageByIdRequest() {
            // Starts with zero ids and empty strings through init.
            init();
        }
        public Object Clone() {
            return new ProcessImageByIdRequest();
        }

        /// <summary>
        /// Clears all four fields on this instance through init.
        /// </summary>
        public void reset() {
            init();
        }
        private void init() {
            d_imageId = 0;
            d_correlationId = 0;
            // Both strings start empty rather than null, so Equals compares them.
            d_imagePath = "";
            d_errorMessage = "";
        }

        /// <summary>
        /// Four fields, so four metadata entries and four cases in each switch; a new field needs
        /// all of these updated together.
        /// </summary>
        public const int NUM_ATTRIBUTES = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        /// <summary>
        /// Ids 0 to 3 equal their indices, so id 2 reads ATTRIBUTE_INFO_ARRAY[2], the imagePath
        /// entry.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = ATTRIBUTE_INDEX_ATTRIBUTE1;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = ATTRIBUTE_INDEX_ATTRIBUTE2;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = ATTRIBUTE_INDEX_ATTRIBUTE3;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = ATTRIBUTE_INDEX_ATTRIBUTE4;

        /// <summary>
        /// One entry per field in index order: imageId, correlationId, imagePath, errorMessage.
        /// Moving an entry would hand a field another field's metadata.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE1,
                1,
                "imageId",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE2,
                1,
                "correlationId",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE3,
                4,
                "imagePath",
                false
            ),
            new AttributeInfo(
                ATTRIBUTE_ID_ATTRIBUTE4,
                4,
                "errorMessage",
                false
            )
        };


        /// <summary>
        /// Any id outside 0 to 3 returns null; no exception is thrown here.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id) {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case ATTRIBUTE_ID_ATTRIBUTE3:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            case ATTRIBUTE_ID_ATTRIBUTE4:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
            default:
                return null;
        
            }
        }
    
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            // Visits all four in index order, so a visitor sees both ints before both strings.
            visitor.visitAttribute(
                d_imageId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
            );
            visitor.visitAttribute(
                d_correlationId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
            );
            visitor.visitAttribute(
                d_imagePath,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]
            );
            visitor.visitAttribute(
                d_errorMessage,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]
            );
            // Returns 0 after the four visits regardless of what the visitor did.
            return 0;
        }

        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor,
                                   int attributeId) {
            // Picks one field by id; for example, id 3 visits errorMessage with entry 3.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(
                    d_imageId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(
                    d_correlationId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute(
                    d_imagePath,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]
                );
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute(
                    d_errorMessage,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]
                );
                break;
            default:
                // Ids outside 0 to 3, such as 4 or -1, throw ArgumentException with the id in the
                // message.
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public int ManipulateAttributes(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
                                        {
            // Each field is replaced in turn by the manipulator's return value, in the same order
            // that AccessAttributes uses.
            d_imageId = manip.manipulateAttribute(
                d_imageId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_correlationId = manip.manipulateAttribute(
                d_correlationId,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_imagePath = manip.manipulateAttribute(
                d_imagePath,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_errorMessage = manip.manipulateAttribute(
                d_errorMessage,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            return 0;
        }

        public int ManipulateAttribute(
                         Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip,
                         int attributeId)
                                         {
            // Only the field with the given id changes, and the others stay as they were.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                d_imageId = manip.manipulateAttribute(
                    d_imageId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                d_correlationId = manip.manipulateAttribute(
                    d_correlationId,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                d_imagePath = manip.manipulateAttribute(
                    d_imagePath,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                d_errorMessage = manip.manipulateAttribute(
                    d_errorMessage,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            default:
                throw new ArgumentException(
                    "Invalid attributeid: " + attributeId
                );
            }
            return 0;
        }

        public const String CLASS_NAME = "ProcessImageByIdRequest";
        public int imageId {
            set {
                d_imageId = value;
            }
            get {
                return d_imageId;
            }
            
        }
        private int d_imageId;
        public int correlationId {
            set {
                d_correlationId = value;
            }
            get {
                return d_correlationId;
            }
            
        }
        private int d_correlationId;
        public string imagePath {
            set {
                d_imagePath = value;
            }
            get {
                return d_imagePath;
            }
            
        }
        private string d_imagePath;
        public string errorMessage {
            set {
                d_errorMessage = value;
            }
            get {
                return d_errorMessage;
            }
            
        }
        private string d_errorMessage;

        public override Boolean Equals(Object o) {
            // Null and objects of other types are unequal.
            if (o is ProcessImageByIdRequest) {
                ProcessImageByIdRequest rhs = (ProcessImageByIdRequest) o;
                // The two ids are value types and are always compared, so differing ids decide the
                // result before either string is looked at.
                if (d_imageId != rhs.d_imageId) {
                    return false;
                }
                if (d_correlationId != rhs.d_correlationId) {
                    return false;
                }
                // Each string is compared only when this side holds a non-null value; a null here
                // skips that check.
                if (d_imagePath != null && false == d_imagePath.Equals(rhs.d_imagePath)) {
                    return false;
                }
                // Reached only when both ids match and imagePath matched or was skipped.
                if (d_errorMessage != null && false == d_errorMessage.Equals(rhs.d_errorMessage)) {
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
