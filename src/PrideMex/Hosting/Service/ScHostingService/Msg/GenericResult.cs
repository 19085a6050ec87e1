/*
 * Holds a result code and an error string as a two-field sequence that an encodeable codec can
 * read and write. Each field has a fixed index and id, 0 for the code and 1 for the error, that
 * select its entry in ATTRIBUTE_INFO_ARRAY. The visitor and manipulator methods pass each field
 * with that entry, so a codec can read the fields or overwrite them. The constructor and reset
 * both go through init, so a new or reset object has code 0 and no error.
 */
namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    public class GenericResult : EncodeableSequence {
        private int d_resultCode;
        private string d_error;

        // CONSTANTS
        public  const int NUM_ATTRIBUTES          = 2;

        // ATTRIBUTES
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1          = 0;
        /// <summary>
        /// Ids and indexes have the same values here, so the switch statements can map an id
        /// straight to an array index. If the two ever differ, every switch must translate one into
        /// the other.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1             = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2          = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE2             = 1;

        public const String CLASS_NAME                       = "GenericResult";

        /// <summary>
        /// Entry order must follow the index constants, because every accessor indexes this array
        /// through ATTRIBUTE_INDEX_*. The third argument is the field's name.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY
            = new AttributeInfo[] {
            new AttributeInfo(
                ATTRIBUTE_INDEX_ATTRIBUTE1,
                1,
                "resultCode",
                false),
            new AttributeInfo(
                ATTRIBUTE_INDEX_ATTRIBUTE2,
                4,
                "error",
                false)
            };

        // CREATORS

        public GenericResult() {
            init();
        }

        public object Clone() {
            return new GenericResult();
        }

        // MANIPULATORS
        public void reset() {
            init();
        }

        #pragma warning disable 0162
        /// <summary>
        /// Returns the entry for ids 0 and 1 and null for any other id, so probing an unknown id
        /// does not throw here.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)  {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1 :
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2 :
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            default :
                return null;
            }
        }
        #pragma warning restore 0162

        // ACCESSORS
        public int AccessAttributes(AttributeVisitor visitor)  {
            // Visits resultCode before error, in index order. It returns 0 whatever the visitor
            // does.
            visitor.visitAttribute(
                d_resultCode,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(
                d_error,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1 :
                visitor.visitAttribute(
                    d_resultCode,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2 :
                visitor.visitAttribute(
                    d_error,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default :
                // Unlike LookupAttributeInfo, an unknown id here throws ArgumentException instead
                // of returning null.
                throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip) {
            // Each field is replaced by whatever the manipulator returns, so a decoder fills the
            // object through return values rather than by changing the values it is handed.
            d_resultCode = manip.manipulateAttribute(
                d_resultCode,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_error = manip.manipulateAttribute(
                d_error,
                ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)  {
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1 :
                d_resultCode = manip.manipulateAttribute(
                    d_resultCode,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
            case ATTRIBUTE_ID_ATTRIBUTE2 :
                d_error = manip.manipulateAttribute(
                    d_error,
                    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default :
                throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int resultCode {
            get {
                return d_resultCode;
            }
            set {
                d_resultCode = value;
            }
        }

        public string error {
            get {
                return d_error;
            }
            set {
                d_error = value;
            }
        }

        public override bool Equals(object o) {
            if (o is GenericResult) {
                GenericResult other = (GenericResult)o;
                // The result codes must match before the error text is looked at.
                if (d_resultCode != other.d_resultCode) { return false; }
                if (d_error != null && !d_error.Equals(other.d_error)) { return false; }
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        // PRIVATE MANIPULATORS
        private void init() {
            // These are the defaults shared by the constructor and reset: code 0 and a null error.
            d_resultCode = 0;
            d_error = null;
        }
    } // class GenericResult
} // namespace
