/*
 * Defines the session and policy messages as codec records, plus a choice type that carries one of
 * them. SessionEvent holds a single login flag and Policy holds two flags; all flags start false,
 * and each is read and written field by field through the visitor and manipulator methods using
 * the static attribute tables. TopLevelMessage selects SessionEvent or Policy, the second under
 * the branch name PolicyUpdate. A decoder must call makeSelection before manipulateSelection,
 * because that method works on the record already stored.
 */
using System;

using System.Xml.Serialization;

using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
namespace PrideMex.Hosting.Office.Internal
{
    /// <summary>
    /// Record with one bool field that a fresh or reset instance holds as false; Clone copies the
    /// current flag into the new instance.
    /// </summary>
    public class SessionEvent : EncodeableSequence
    {
        public const int NUM_ATTRIBUTES = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        /// <summary>
        /// Single table entry whose position 0 matches ATTRIBUTE_INDEX_ATTRIBUTE1, so visitors and
        /// manipulators see the field under the name IsLogged.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE1, ATTRIBUTE_ID_ATTRIBUTE1, "IsLogged", false )               };

        private bool d_IsLogged;      // Logged in Office app state
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

        public const string CLASS_NAME = "SessionEvent";

        public SessionEvent()
        {
            init();
        }

        public object Clone()
        {
            SessionEvent clone = new SessionEvent();
            clone.d_IsLogged = this.d_IsLogged;
            return clone;
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Unknown ids return null here, whereas AccessAttribute and ManipulateAttribute throw
        /// ArgumentException for them; 0 is the only known id.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                default:
                    return null;
            }
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_IsLogged, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_IsLogged, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// The manipulator returns the new flag, which overwrites the stored one; a decoder fills
        /// the field this way.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_IsLogged = manip.manipulateAttribute(d_IsLogged, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip,int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_IsLogged = manip.manipulateAttribute(d_IsLogged, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public bool IsLogged
        {
            get {
                return d_IsLogged;
            }
            set {
                d_IsLogged = value;
            }
        }

        /// <summary>
        /// Compares by value on the flag alone; any argument that is not a SessionEvent, null
        /// included, gives false.
        /// </summary>
        public override Boolean Equals(Object o)
        {
            if (o is SessionEvent)
            {
                SessionEvent rhs = (SessionEvent)o;
                if (this.d_IsLogged != rhs.d_IsLogged) return (false);
                return (true);
            }
            return (false);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void init()
        {
            this.d_IsLogged = false;
        }
    }

    /// <summary>
    /// Record with two bool flags, StopExisting and CheckPermissions; both are false after
    /// construction or reset, and Clone copies both.
    /// </summary>
    public class Policy : EncodeableSequence
    {
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Entry order, StopExisting then CheckPermissions, sets the order in which the visitor and
        /// the manipulator receive the fields.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE1, ATTRIBUTE_ID_ATTRIBUTE1, "StopExisting", false ),               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE2, 0, "CheckPermissions", false )};

        private bool d_StopExisting;
        private bool d_CheckPermissions;

        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        public const string CLASS_NAME = "Policy";

        public Policy()
        {
            init();
        }

        public object Clone()
        {
            Policy clone = new Policy();
            clone.d_StopExisting = this.d_StopExisting;
            clone.d_CheckPermissions = this.d_CheckPermissions;
            return clone;
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Ids 0 and 1 map to entries 0 and 1; any other id returns null rather than throwing.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits StopExisting before CheckPermissions; ManipulateAttributes keeps the same order,
        /// so encoding and decoding walk the fields alike.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_StopExisting, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_CheckPermissions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_StopExisting, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_CheckPermissions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_StopExisting = manip.manipulateAttribute(d_StopExisting, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_CheckPermissions = manip.manipulateAttribute(d_CheckPermissions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

            return 0;
        }

        /// <summary>
        /// Changes only the chosen flag; for example id 1 updates CheckPermissions and leaves
        /// StopExisting as it was, and id 2 throws ArgumentException.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_StopExisting = manip.manipulateAttribute(d_StopExisting, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_CheckPermissions = manip.manipulateAttribute(d_CheckPermissions, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public bool StopExisting
        {
            get {
                return d_StopExisting;
            }
            set {
                d_StopExisting = value;
            }
        }

        public bool CheckPermissions
        {
            get {
                return d_CheckPermissions;
            }
            set {
                d_CheckPermissions = value;
            }
        }

        /// <summary>
        /// Both flags must match; the first mismatch returns false without checking the other flag.
        /// </summary>
        public override Boolean Equals(Object o)
        {
            if (o is Policy)
            {
                Policy rhs = (Policy)o;
                if (this.d_StopExisting != rhs.d_StopExisting) return (false);
                if (this.d_CheckPermissions != rhs.d_CheckPermissions) return (false);
                return (true);
            }
            return (false);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shared by the constructor and reset, so both put the two flags back to false.
        /// </summary>
        private void init()
        {
            this.d_StopExisting = false;
            this.d_CheckPermissions = false;
        }
    }

    /// <summary>
    /// Choice that holds at most one of SessionEvent or Policy; it starts as, and resets to,
    /// Undefined with a null selection.
    /// </summary>
    public class TopLevelMessage : EncodeableChoice
    {
        /// <summary>
        /// PolicyUpdate is the branch name, while the record stored for it is a Policy; values 0
        /// and 1 double as indexes into SELECTION_INFO_ARRAY, and Undefined has no entry.
        /// </summary>
        public enum SelectionId : int { Undefined = -1,
            SessionEvent = 0,
            PolicyUpdate = 1
        }

        public const int NUM_SELECTIONS = 2;
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY =
        {               new AttributeInfo( (int)SelectionId.SessionEvent, 0, "SessionEvent", false),               new AttributeInfo( (int)SelectionId.PolicyUpdate, 0, "PolicyUpdate", false)}        ;

        //// Selections
        private SelectionId d_selectionId;
        private Object d_selection;

        public const string CLASS_NAME = "TopLevelMessage";

        public TopLevelMessage() { reset(); }

        /// <summary>
        /// The clone shares the same selection object, so changing the selected record's flags
        /// through either message affects both.
        /// </summary>
        public object Clone()
        {
            TopLevelMessage clone = new TopLevelMessage();
            clone.d_selectionId = this.d_selectionId;
            clone.d_selection = this.d_selection;

            return clone;
        }

        public void reset()
        {
            d_selectionId = SelectionId.Undefined;
            d_selection = null;
        }

        // ACCESSORS
        public int selectionId()
        {
            return (int)d_selectionId;
        }

        public SelectionId GetSelectionId()
        {
            return this.d_selectionId;
        }

        /// <summary>
        /// Bounds check before indexing: ids 0 and 1 return their entries, and -1 or 2 return null.
        /// </summary>
        public AttributeInfo lookupSelectionInfo(int id)
        {
            if (id < 0 || id >= NUM_SELECTIONS)
            {
                return null;
            }

            return SELECTION_INFO_ARRAY[id];
        }

        /// <summary>
        /// Any int casts to the enum, so unknown values such as 5 or -1 fall to the default branch
        /// and return -1 with the current selection unchanged. A valid id replaces the selection
        /// with a new record whose flags are all false.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            switch ((SelectionId)selectionId)
            {
                case SelectionId.SessionEvent:
                    {
                        this.d_selectionId = SelectionId.SessionEvent;
                        this.d_selection = new SessionEvent();
                    } break;
                case SelectionId.PolicyUpdate:
                    {
                        this.d_selectionId = SelectionId.PolicyUpdate;
                        this.d_selection = new Policy();
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Typed overload that converts the -1 status into ArgumentException, so passing
        /// SelectionId.Undefined throws.
        /// </summary>
        public void makeSelection(SelectionId selectionId)
        {
            int result = makeSelection((int)selectionId);
            if (result < 0)
            {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Hands the stored record itself to the manipulator and ignores the return value, so
        /// decoding must change that object in place; with nothing selected it returns -1 without
        /// calling the manipulator.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip)
        {
            switch (d_selectionId)
            {
                case SelectionId.SessionEvent:
                    {
                        manip.manipulateAttribute((SessionEvent)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SessionEvent]);
                    } break;
                case SelectionId.PolicyUpdate:
                    {
                        manip.manipulateAttribute((Policy)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.PolicyUpdate]);
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Read-only dispatch matching manipulateSelection. The casts hold because every path that
        /// sets the id also sets a matching record, or null through a setter.
        /// </summary>
        public int accessSelection(AttributeVisitor visitor)
        {
            switch (d_selectionId)
            {
                case SelectionId.SessionEvent:
                    {
                        visitor.visitAttribute((SessionEvent)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SessionEvent]);
                    } break;
                case SelectionId.PolicyUpdate:
                    {
                        visitor.visitAttribute((Policy)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.PolicyUpdate]);
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this property and the two branch properties.
        /// </summary>
        [XmlIgnore]
        public Object Selection
        {
            get { return  d_selection;}
        }

        [XmlIgnore]
        public SessionEvent SessionEvent
        {
            // Reading a branch other than the selected one throws SystemException; for example,
            // reading SessionEvent while PolicyUpdate is selected throws.
            get
            {
                if ((int)d_selectionId == (int)SelectionId.SessionEvent)
                {
                    return (SessionEvent)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            // Makes SessionEvent the selected branch and stores the value as given, null included,
            // replacing whatever was held before.
            set
            {
                d_selectionId = SelectionId.SessionEvent;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public Policy PolicyUpdate
        {
            get
            {
                if ((int)d_selectionId == (int)SelectionId.PolicyUpdate)
                {
                    return (Policy)d_selection;
                }
                else
                {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set
            {
                d_selectionId = SelectionId.PolicyUpdate;
                d_selection = value;
            }
        }

        /// <summary>
        /// Equal only when both selection ids match and the records are equal by their own Equals;
        /// two messages that are both Undefined with null selections are equal.
        /// </summary>
        public override Boolean Equals(Object o)
        {
            if (!(o is TopLevelMessage))
            {
                return false;
            }
            TopLevelMessage rhs = (TopLevelMessage)o;
            if (d_selectionId != rhs.d_selectionId)
            {
                return false;
            }

            return null != d_selection ? d_selection.Equals(rhs.d_selection) : null == rhs.d_selection ? true : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
