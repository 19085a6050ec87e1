/*
 * Defines two request messages whose attributes a codec layer reaches through a visitor or a
 * manipulator instead of touching the fields. Each class has private fields, a static table of
 * AttributeInfo entries, and two sets of constants that map an attribute id to a slot in that
 * table. AccessAttributes and AccessAttribute pass each field with its table entry to a visitor.
 * ManipulateAttributes and ManipulateAttribute store back what the manipulator returns, in table
 * order. The constructor and reset both run init, and Equals compares field by field, with a
 * one-sided rule for null strings. The first class has two list attributes that Clone copies into
 * new lists; the second holds only strings and numbers, so its Clone is a memberwise copy.
 */
#pragma warning disable 1591

namespace PrideMex.Hosting.Service.ScHostingService.Msg {

    using System;

    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    /// <summary>
    /// Request with thirteen attributes, two of them lists; it meets Encodeable through the
    /// attribute methods below and ICloneable through Clone.
    /// </summary>
    public class CreateSmartClientApplicationRequest : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// Must match the length of ATTRIBUTE_INFO_ARRAY and the case count of each switch. Adding
        /// an attribute means changing this count, both constant sets, the table, init, Equals,
        /// Clone if it is a list, and all four access methods together.
        /// </summary>
        public const int NUM_ATTRIBUTES = 13;
        /// <summary>
        /// Index constants are slots in ATTRIBUTE_INFO_ARRAY, and every method reaches the table
        /// through them, never through an id. The two sets may differ as long as each switch case
        /// pairs an id with the right index.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE10 = 9;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE11 = 10;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE12 = 11;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE13 = 12;

        /// <summary>
        /// One entry per attribute in field order: its id, an integer code passed to AttributeInfo,
        /// the attribute name and a flag. The last two entries also take a default, 0 for
        /// colorPalette and a Message built once when the class loads and shared by every instance.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "uiThreadId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 4, "progId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 4, "arguments", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 1, "hWndParent", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE6, 4, "language", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE7, 4, "launchMode", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE8, 4, "security1", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE9, 4, "security2", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE10, 0, "userTime", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE11, 4, "keyboardType", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE12, 1, "colorPalette", false, (object)0),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE13, 0, "additionalMessages", false, (object)new Message())
        };
        /// <summary>
        /// Ids are what callers pass to LookupAttributeInfo, AccessAttribute and
        /// ManipulateAttribute; they run from 0 to 12 and equal the matching index, so id 4 reaches
        /// slot 4, the hWndParent entry.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_ID_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_ID_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_ID_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_ID_ATTRIBUTE10 = 9;
        public const int ATTRIBUTE_ID_ATTRIBUTE11 = 10;
        public const int ATTRIBUTE_ID_ATTRIBUTE12 = 11;
        public const int ATTRIBUTE_ID_ATTRIBUTE13 = 12;

        /// <summary>
        /// The type name as a string constant.
        /// </summary>
        public const string CLASS_NAME = "CreateSmartClientApplicationRequest";

        /// <summary>
        /// Every instance starts from init, so no field is null and both lists exist before the
        /// first visit or manipulation.
        /// </summary>
        public CreateSmartClientApplicationRequest()
        {
            init();
        }

        public object Clone()
        {
            // MemberwiseClone copies the numbers and shares the string references, which is
            // harmless because strings cannot change in place; only the two lists then need
            // replacing so the copy and the original can be grown or cleared separately.
            CreateSmartClientApplicationRequest copy = (CreateSmartClientApplicationRequest)this.MemberwiseClone();
            // A null list stays null in the copy. Otherwise the copy is always a new List<int>
            // with the same numbers, whatever IList type was set through the property.
            copy.d_colorPalette = this.d_colorPalette == null ? null : new System.Collections.Generic.List<int>(this.d_colorPalette);
            // The new list holds the same Message references, so the list is separate but the
            // Message objects are shared: changing a Message through the copy shows in the
            // original.
            copy.d_additionalMessages = this.d_additionalMessages == null ? null : new System.Collections.Generic.List<Message>(this.d_additionalMessages);
            return copy;
        }

        // Reset the object to its initial state
        public void reset()
        {
            // Runs the same init as the constructor. The lists are replaced by new empty ones
            // rather than cleared, so a list taken earlier from colorPalette or additionalMessages
            // keeps its contents and is no longer part of this request.
            init();
        }

        // Return the AttributeInfo object for the specificed id.
        public AttributeInfo LookupAttributeInfo(int id) {
            // Maps an id to its table entry: id 11 matches ATTRIBUTE_ID_ATTRIBUTE12 and returns
            // slot 11, the colorPalette entry.
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case ATTRIBUTE_ID_ATTRIBUTE3:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            case ATTRIBUTE_ID_ATTRIBUTE4:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
            case ATTRIBUTE_ID_ATTRIBUTE5:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
            case ATTRIBUTE_ID_ATTRIBUTE6:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
            case ATTRIBUTE_ID_ATTRIBUTE7:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7];
            case ATTRIBUTE_ID_ATTRIBUTE8:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8];
            case ATTRIBUTE_ID_ATTRIBUTE9:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9];
            case ATTRIBUTE_ID_ATTRIBUTE10:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10];
            case ATTRIBUTE_ID_ATTRIBUTE11:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11];
            case ATTRIBUTE_ID_ATTRIBUTE12:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12];
            case ATTRIBUTE_ID_ATTRIBUTE13:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13];
            }
            // Unknown ids such as 13 or -1 fall through the switch and return null instead of
            // throwing, unlike AccessAttribute and ManipulateAttribute, so callers must check the
            // result.
            return null;
        }

        // Access attribute values by visiting all of them.
        public int AccessAttributes(AttributeVisitor visitor)
        {
            // Passes each field with its table entry to the visitor in table order, applicationId
            // first and additionalMessages last. The lists go out as the live objects held by this
            // request, not copies, and the method returns 0 whatever the visitor does.
            visitor.visitAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(this.d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(this.d_arguments, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(this.d_hWndParent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            visitor.visitAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            visitor.visitAttribute(this.d_launchMode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            visitor.visitAttribute(this.d_security1, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            visitor.visitAttribute(this.d_security2, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            visitor.visitAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            visitor.visitAttribute(this.d_keyboardType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
            visitor.visitAttribute(this.d_colorPalette, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
            visitor.visitAttribute(this.d_additionalMessages, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
            return 0;
        }

        // Access attribute values one at a time.
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            // Same visit as AccessAttributes for one attribute chosen by id: attributeId 9 visits
            // d_userTime with the userTime entry.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(this.d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute(this.d_arguments, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE5:
                visitor.visitAttribute(this.d_hWndParent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE6:
                visitor.visitAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE7:
                visitor.visitAttribute(this.d_launchMode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE8:
                visitor.visitAttribute(this.d_security1, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE9:
                visitor.visitAttribute(this.d_security2, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE10:
                visitor.visitAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE11:
                visitor.visitAttribute(this.d_keyboardType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE12:
                visitor.visitAttribute(this.d_colorPalette, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE13:
                visitor.visitAttribute(this.d_additionalMessages, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
                break;
            default:
                // Ids outside 0 to 12 raise ArgumentException with the id in the text, so 13 gives
                // "Invalid attributeid: 13".
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // Manipulate attribute values by visiting all of them
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // Each scalar field is replaced by whatever the manipulator returns for it, in table
            // order, so a manipulator can write new values into this request.
            this.d_applicationId = manip.manipulateAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            this.d_uiThreadId = manip.manipulateAttribute(this.d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            this.d_progId = manip.manipulateAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            this.d_arguments = manip.manipulateAttribute(this.d_arguments, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            this.d_hWndParent = manip.manipulateAttribute(this.d_hWndParent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            this.d_language = manip.manipulateAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            this.d_launchMode = manip.manipulateAttribute(this.d_launchMode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            this.d_security1 = manip.manipulateAttribute(this.d_security1, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            this.d_security2 = manip.manipulateAttribute(this.d_security2, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            this.d_userTime = manip.manipulateAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            this.d_keyboardType = manip.manipulateAttribute(this.d_keyboardType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
            // The return values for the two lists are not stored, so the list objects stay the
            // same and any change must be made inside them. If a list field has been set to null,
            // the manipulator receives null and the field stays null.
            manip.manipulateAttribute(this.d_colorPalette, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
            manip.manipulateAttribute(this.d_additionalMessages, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
            return 0;
        }

        // Manipulate attribute values one at a time.
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            // Single-attribute form of ManipulateAttributes. Each id is handled as above, and an
            // id outside 0 to 12 throws ArgumentException rather than being ignored.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                this.d_applicationId = manip.manipulateAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                this.d_uiThreadId = manip.manipulateAttribute(this.d_uiThreadId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                this.d_progId = manip.manipulateAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                this.d_arguments = manip.manipulateAttribute(this.d_arguments, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE5:
                this.d_hWndParent = manip.manipulateAttribute(this.d_hWndParent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE6:
                this.d_language = manip.manipulateAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE7:
                this.d_launchMode = manip.manipulateAttribute(this.d_launchMode, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE8:
                this.d_security1 = manip.manipulateAttribute(this.d_security1, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE9:
                this.d_security2 = manip.manipulateAttribute(this.d_security2, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE10:
                this.d_userTime = manip.manipulateAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE11:
                this.d_keyboardType = manip.manipulateAttribute(this.d_keyboardType, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE12:
                // As in ManipulateAttributes, the list is handed over without storing a returned
                // value.
                manip.manipulateAttribute(this.d_colorPalette, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE12]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE13:
                manip.manipulateAttribute(this.d_additionalMessages, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE13]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // PROPERTIES
        public string    applicationId { get { return d_applicationId; } set { d_applicationId = value; } }
        /// <summary>
        /// Properties read and write the backing fields with no checks. A setter can store null in
        /// a string field, which changes how Equals treats that field.
        /// </summary>
        public int       uiThreadId { get { return d_uiThreadId; } set { d_uiThreadId = value; } }
        public string    progId { get { return d_progId; } set { d_progId = value; } }
        public string    arguments { get { return d_arguments; } set { d_arguments = value; } }
        public int       hWndParent { get { return d_hWndParent; } set { d_hWndParent = value; } }
        public string    language { get { return d_language; } set { d_language = value; } }
        public string    launchMode { get { return d_launchMode; } set { d_launchMode = value; } }
        public string    security1 { get { return d_security1; } set { d_security1 = value; } }
        public string    security2 { get { return d_security2; } set { d_security2 = value; } }
        public double    userTime { get { return d_userTime; } set { d_userTime = value; } }
        public string    keyboardType { get { return d_keyboardType; } set { d_keyboardType = value; } }
        /// <summary>
        /// The getter returns the stored list, not a copy, so adding to it changes this request.
        /// The setter keeps the caller's list object, which is then shared with the caller.
        /// </summary>
        public System.Collections.Generic.IList<int>   colorPalette { get { return d_colorPalette; } set { d_colorPalette = value; } }
        public System.Collections.Generic.IList<Message>   additionalMessages { get { return d_additionalMessages; } set { d_additionalMessages = value; } }

        /// <summary>
        /// Only another CreateSmartClientApplicationRequest can be equal; any other object, null
        /// included, reaches the final false.
        /// </summary>
        public override Boolean Equals(Object o) {
            if (o is CreateSmartClientApplicationRequest) {
                CreateSmartClientApplicationRequest rhs = (CreateSmartClientApplicationRequest)(o);
                // A string is compared only when this side's field is non-null. A null field here
                // matches any value on the other side, and a non-null one needs an equal string
                // there, so a.Equals(b) and b.Equals(a) can give different answers when one side
                // holds null.
                if (this.d_applicationId != null && !this.d_applicationId.Equals(rhs.d_applicationId))
                    return false;
                // Integer fields are compared by value, with no null case.
                if (this.d_uiThreadId != rhs.d_uiThreadId)
                    return false;
                if (this.d_progId != null && !this.d_progId.Equals(rhs.d_progId))
                    return false;
                if (this.d_arguments != null && !this.d_arguments.Equals(rhs.d_arguments))
                    return false;
                if (this.d_hWndParent != rhs.d_hWndParent)
                    return false;
                if (this.d_language != null && !this.d_language.Equals(rhs.d_language))
                    return false;
                if (this.d_launchMode != null && !this.d_launchMode.Equals(rhs.d_launchMode))
                    return false;
                if (this.d_security1 != null && !this.d_security1.Equals(rhs.d_security1))
                    return false;
                if (this.d_security2 != null && !this.d_security2.Equals(rhs.d_security2))
                    return false;
                // Uses the double != operator, so a NaN userTime on either side makes the requests
                // unequal, even when both hold NaN.
                if (this.d_userTime != rhs.d_userTime)
                    return false;
                if (this.d_keyboardType != null && !this.d_keyboardType.Equals(rhs.d_keyboardType))
                    return false;
                // The same list object, or null on both sides, passes at once. Otherwise both must
                // be non-null with equal numbers in the same order: [1, 2] matches a separate [1,
                // 2] but not [2, 1] or null.
                if (this.d_colorPalette != rhs.d_colorPalette && (this.d_colorPalette == null || rhs.d_colorPalette == null || !System.Linq.Enumerable.SequenceEqual(this.d_colorPalette, rhs.d_colorPalette)))
                    return false;
                // Unlike colorPalette, a null list here matches anything. A non-null list needs a
                // non-null list on the other side with the same count and each pair of Message
                // elements equal under Message's own Equals, in order.
                if (this.d_additionalMessages != null && (rhs.d_additionalMessages == null || !System.Linq.Enumerable.SequenceEqual(this.d_additionalMessages, rhs.d_additionalMessages)))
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
        /// Sets the starting values for both the constructor and reset: empty strings, zero numbers
        /// and new empty lists. No field is null afterwards until a setter or manipulator puts null
        /// there.
        /// </summary>
        private void init()
        {
            d_applicationId = "";
            d_uiThreadId = 0;
            d_progId = "";
            d_arguments = "";
            d_hWndParent = 0;
            d_language = "";
            d_launchMode = "";
            d_security1 = "";
            d_security2 = "";
            d_userTime = 0.0;
            d_keyboardType = "";
            // New list objects on every call, which is why reset leaves lists handed out earlier
            // untouched.
            d_colorPalette = new System.Collections.Generic.List<int>();
            d_additionalMessages = new System.Collections.Generic.List<Message>();
        }

        /// <summary>
        /// Backing fields, one per table entry and in table order.
        /// </summary>
        private string d_applicationId;
        private int d_uiThreadId;
        private string d_progId;
        private string d_arguments;
        private int d_hWndParent;
        private string d_language;
        private string d_launchMode;
        private string d_security1;
        private string d_security2;
        private double d_userTime;
        private string d_keyboardType;
        /// <summary>
        /// Typed as IList so the properties accept any list type; Clone still copies each into a
        /// List.
        /// </summary>
        private System.Collections.Generic.IList<int> d_colorPalette;
        private System.Collections.Generic.IList<Message> d_additionalMessages;
    }

    /// <summary>
    /// Request with ten scalar attributes and no lists. It uses the same table, id and visitor
    /// scheme as the class above, with ids from 0 to 9.
    /// </summary>
    public class CreateSmartClientWindowlessApplicationRequest : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// Must stay in step with the ten table entries, the ten fields and the ten cases in each
        /// switch.
        /// </summary>
        public const int NUM_ATTRIBUTES = 10;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE10 = 9;

        /// <summary>
        /// Table entries in field order; none takes a default value, unlike the two list entries of
        /// CreateSmartClientApplicationRequest.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "progId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 4, "installedVersionNumber", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 4, "language", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 1, "isSharedDomain", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE6, 1, "luw", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE7, 1, "chartAcid", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE8, 0, "userTime", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE9, 4, "publicBlob", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE10, 4, "privateBlob", false)
        };
        /// <summary>
        /// Ids equal indexes here too: id 8 selects slot 8, the publicBlob entry, and id 10 is
        /// already out of range.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;
        public const int ATTRIBUTE_ID_ATTRIBUTE7 = 6;
        public const int ATTRIBUTE_ID_ATTRIBUTE8 = 7;
        public const int ATTRIBUTE_ID_ATTRIBUTE9 = 8;
        public const int ATTRIBUTE_ID_ATTRIBUTE10 = 9;

        /// <summary>
        /// The type name as a string constant.
        /// </summary>
        public const string CLASS_NAME = "CreateSmartClientWindowlessApplicationRequest";

        public CreateSmartClientWindowlessApplicationRequest()
        {
            init();
        }

        public object Clone()
        {
            // A memberwise copy is enough because every field is a string, an int or a double.
            // Strings cannot change in place, so setting a field on the copy never affects the
            // original.
            return this.MemberwiseClone();
        }

        // Reset the object to its initial state
        public void reset()
        {
            // Restores the values init gives, the same state as a new instance.
            init();
        }

        // Return the AttributeInfo object for the specificed id.
        public AttributeInfo LookupAttributeInfo(int id) {
            // Looks up the entry by id: id 4 returns slot 4, the isSharedDomain entry.
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case ATTRIBUTE_ID_ATTRIBUTE3:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            case ATTRIBUTE_ID_ATTRIBUTE4:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
            case ATTRIBUTE_ID_ATTRIBUTE5:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
            case ATTRIBUTE_ID_ATTRIBUTE6:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
            case ATTRIBUTE_ID_ATTRIBUTE7:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7];
            case ATTRIBUTE_ID_ATTRIBUTE8:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8];
            case ATTRIBUTE_ID_ATTRIBUTE9:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9];
            case ATTRIBUTE_ID_ATTRIBUTE10:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10];
            }
            // Negative ids and ids of 10 or more return null rather than throwing.
            return null;
        }

        // Access attribute values by visiting all of them.
        public int AccessAttributes(AttributeVisitor visitor)
        {
            // Visits all ten fields in table order and returns 0.
            visitor.visitAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(this.d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(this.d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            visitor.visitAttribute(this.d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            visitor.visitAttribute(this.d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            visitor.visitAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            visitor.visitAttribute(this.d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            visitor.visitAttribute(this.d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            return 0;
        }

        // Access attribute values one at a time.
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            // Visits one field by id: id 7 visits d_userTime with the userTime entry. Any id
            // outside 0 to 9 throws ArgumentException naming the id.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute(this.d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE5:
                visitor.visitAttribute(this.d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE6:
                visitor.visitAttribute(this.d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE7:
                visitor.visitAttribute(this.d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE8:
                visitor.visitAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE9:
                visitor.visitAttribute(this.d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE10:
                visitor.visitAttribute(this.d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // Manipulate attribute values by visiting all of them
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            // Unlike the list attributes of the first class, every field here takes the
            // manipulator's return value, so each can be replaced, in table order.
            this.d_applicationId = manip.manipulateAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            this.d_progId = manip.manipulateAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            this.d_installedVersionNumber = manip.manipulateAttribute(this.d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            this.d_language = manip.manipulateAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            this.d_isSharedDomain = manip.manipulateAttribute(this.d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            this.d_luw = manip.manipulateAttribute(this.d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
            this.d_chartAcid = manip.manipulateAttribute(this.d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
            this.d_userTime = manip.manipulateAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
            this.d_publicBlob = manip.manipulateAttribute(this.d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
            this.d_privateBlob = manip.manipulateAttribute(this.d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
            return 0;
        }

        // Manipulate attribute values one at a time.
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            // Stores the manipulator's result in the single field picked by id, and throws
            // ArgumentException for ids outside 0 to 9.
            switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                this.d_applicationId = manip.manipulateAttribute(this.d_applicationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                this.d_progId = manip.manipulateAttribute(this.d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                this.d_installedVersionNumber = manip.manipulateAttribute(this.d_installedVersionNumber, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                this.d_language = manip.manipulateAttribute(this.d_language, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE5:
                this.d_isSharedDomain = manip.manipulateAttribute(this.d_isSharedDomain, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE6:
                this.d_luw = manip.manipulateAttribute(this.d_luw, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE7:
                this.d_chartAcid = manip.manipulateAttribute(this.d_chartAcid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE8:
                this.d_userTime = manip.manipulateAttribute(this.d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE9:
                this.d_publicBlob = manip.manipulateAttribute(this.d_publicBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE10:
                this.d_privateBlob = manip.manipulateAttribute(this.d_privateBlob, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // PROPERTIES
        public string    applicationId { get { return d_applicationId; } set { d_applicationId = value; } }
        public string    progId { get { return d_progId; } set { d_progId = value; } }
        public string    installedVersionNumber { get { return d_installedVersionNumber; } set { d_installedVersionNumber = value; } }
        public string    language { get { return d_language; } set { d_language = value; } }
        /// <summary>
        /// isSharedDomain, luw and chartAcid are plain ints with no range check, so any integer can
        /// be stored.
        /// </summary>
        public int       isSharedDomain { get { return d_isSharedDomain; } set { d_isSharedDomain = value; } }
        public int       luw { get { return d_luw; } set { d_luw = value; } }
        public int       chartAcid { get { return d_chartAcid; } set { d_chartAcid = value; } }
        public double    userTime { get { return d_userTime; } set { d_userTime = value; } }
        public string    publicBlob { get { return d_publicBlob; } set { d_publicBlob = value; } }
        public string    privateBlob { get { return d_privateBlob; } set { d_privateBlob = value; } }

        /// <summary>
        /// Only another CreateSmartClientWindowlessApplicationRequest can be equal. Ints are
        /// compared by value, and a NaN userTime makes the two requests unequal.
        /// </summary>
        public override Boolean Equals(Object o) {
            if (o is CreateSmartClientWindowlessApplicationRequest) {
                CreateSmartClientWindowlessApplicationRequest rhs = (CreateSmartClientWindowlessApplicationRequest)(o);
                // All six string fields follow the one-sided null rule: with this side's
                // publicBlob null, any publicBlob on the other side passes.
                if (this.d_applicationId != null && !this.d_applicationId.Equals(rhs.d_applicationId))
                    return false;
                if (this.d_progId != null && !this.d_progId.Equals(rhs.d_progId))
                    return false;
                if (this.d_installedVersionNumber != null && !this.d_installedVersionNumber.Equals(rhs.d_installedVersionNumber))
                    return false;
                if (this.d_language != null && !this.d_language.Equals(rhs.d_language))
                    return false;
                if (this.d_isSharedDomain != rhs.d_isSharedDomain)
                    return false;
                if (this.d_luw != rhs.d_luw)
                    return false;
                if (this.d_chartAcid != rhs.d_chartAcid)
                    return false;
                if (this.d_userTime != rhs.d_userTime)
                    return false;
                if (this.d_publicBlob != null && !this.d_publicBlob.Equals(rhs.d_publicBlob))
                    return false;
                if (this.d_privateBlob != null && !this.d_privateBlob.Equals(rhs.d_privateBlob))
                    return false;
                return true;
            }
            // Any object that is not a CreateSmartClientWindowlessApplicationRequest, null
            // included, is unequal.
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Starting values for the constructor and reset: empty strings for the six string fields,
        /// zero for the three ints and 0.0 for userTime.
        /// </summary>
        private void init()
        {
            d_applicationId = "";
            d_progId = "";
            d_installedVersionNumber = "";
            d_language = "";
            d_isSharedDomain = 0;
            d_luw = 0;
            d_chartAcid = 0;
            d_userTime = 0.0;
            d_publicBlob = "";
            d_privateBlob = "";
        }

        /// <summary>
        /// Backing fields in table order; no field holds an object that can change in place, which
        /// is why Clone can stay shallow.
        /// </summary>
        private string d_applicationId;
        private string d_progId;
        private string d_installedVersionNumber;
        private string d_language;
        private int d_isSharedDomain;
        private int d_luw;
        private int d_chartAcid;
        private double d_userTime;
        private string d_publicBlob;
        private string d_privateBlob;
    }
}// namespace PrideMex.Hosting.Service.ScHostingService.Msg {
#pragma warning restore 1591
