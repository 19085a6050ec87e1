/*
 * Defines the shutdown notice messages: two record types that hold string fields, and a choice
 * type that holds at most one of them. The codec reads each record's fields through
 * AccessAttributes or AccessAttribute and writes them back through ManipulateAttributes or
 * ManipulateAttribute, taking names and ids from the static attribute tables. TopLevelMessage
 * wraps either record. A decoder must pick the branch with makeSelection before calling
 * manipulateSelection, because that method fills the record already stored and returns -1 while
 * nothing is selected.
 */
using System;

using System.Xml.Serialization;

using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Office.ExcelAddIn
{
    /// <summary>
    /// Record with two string fields, ProgId and Reason, that a fresh or reset instance holds as
    /// empty strings rather than null.
    /// </summary>
    public class AppShutdown : EncodeableSequence
    {
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Field metadata in declaration order, where entry position matches the ATTRIBUTE_INDEX
        /// constants; both the visitor and the manipulator calls pass these same entries, so a
        /// field carries the same name in either direction.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE1, 4, "ProgId", false ),               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE2, 4, "Reason", false )               };

        private string d_ProgId;
        private string d_Reason;

        /// <summary>
        /// Ids equal the indexes here, so id 0 maps to entry 0 (ProgId) and id 1 to entry 1
        /// (Reason) in LookupAttributeInfo and in the per-field switches.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        public const string CLASS_NAME = "AppShutdown";

        public AppShutdown()
        {
            init();
        }

        public object Clone()
        {
            return new AppShutdown();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown id; for example LookupAttributeInfo(2)
        /// yields null, while AccessAttribute and ManipulateAttribute throw ArgumentException for
        /// the same id.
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
        /// Hands the fields to the visitor in table order, ProgId then Reason; 0 is the only status
        /// this method returns.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Each manipulator call returns the new field value, which replaces the stored one; ProgId
        /// is processed before Reason, the same order AccessAttributes uses.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_ProgId = manip.manipulateAttribute(d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_Reason = manip.manipulateAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_ProgId = manip.manipulateAttribute(d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_Reason = manip.manipulateAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string ProgId
        {
            get {
                return d_ProgId;
            }
            set {
                d_ProgId = value;
            }
        }

        public string Reason
        {
            get {
                return d_Reason;
            }
            set {
                d_Reason = value;
            }
        }

        /// <summary>
        /// Only a field that is non-null on this instance is compared; with ProgId set to null
        /// here, any AppShutdown with an equal Reason matches. An argument that is not an
        /// AppShutdown, null included, gives false.
        /// </summary>
        public override Boolean Equals(Object o)
        {
            if (o is AppShutdown)
            {
                AppShutdown rhs = (AppShutdown)o;
                if (null != d_ProgId && !(this.d_ProgId.Equals(rhs.d_ProgId))) return (false);
                if (null != d_Reason && !(this.d_Reason.Equals(rhs.d_Reason))) return (false);
                return (true);
            }
            return (false);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shared by the constructor and reset, so a new instance holds empty strings until a
        /// property or manipulator sets another value.
        /// </summary>
        private void init()
        {
            this.d_ProgId = "";
            this.d_Reason = "";
        }
    }

    /// <summary>
    /// Single-field record that carries only a Reason string and uses the same table, id and
    /// visitor layout as AppShutdown; 0 is the only valid attribute id.
    /// </summary>
    public class AllAppsShutdown : EncodeableSequence
    {
        public const int NUM_ATTRIBUTES = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {               new AttributeInfo( ATTRIBUTE_INDEX_ATTRIBUTE1, 4, "Reason", false )               };

        private string d_Reason;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

        public const string CLASS_NAME = "AllAppsShutdown";

        public AllAppsShutdown()
        {
            init();
        }

        public object Clone()
        {
            return new AllAppsShutdown();
        }

        public void reset()
        {
            init();
        }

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
            visitor.visitAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_Reason = manip.manipulateAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

            return 0;
        }

        /// <summary>
        /// Id 0 is the only accepted id; for example ManipulateAttribute(m, 1) throws
        /// ArgumentException and leaves Reason unchanged.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_Reason = manip.manipulateAttribute(d_Reason, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string Reason
        {
            get {
                return d_Reason;
            }
            set {
                d_Reason = value;
            }
        }

        public override Boolean Equals(Object o)
        {
            if (o is AllAppsShutdown)
            {
                AllAppsShutdown rhs = (AllAppsShutdown)o;
                // Reason is compared only when it is non-null on this instance, so a null Reason
                // here makes any AllAppsShutdown compare equal.
                if (null != d_Reason && !(this.d_Reason.Equals(rhs.d_Reason))) return (false);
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
            this.d_Reason = "";
        }
    }

    /// <summary>
    /// Choice that holds at most one of AppShutdown or AllAppsShutdown; d_selectionId says which
    /// one, and it is Undefined with a null selection after construction or reset.
    /// </summary>
    public class TopLevelMessage : EncodeableChoice
    {
        /// <summary>
        /// Values 0 and 1 double as indexes into SELECTION_INFO_ARRAY, so
        /// (int)SelectionId.AllAppsShutdown picks entry 1; Undefined is -1 and has no table entry.
        /// </summary>
        public enum SelectionId : int { Undefined = -1,
            AppShutdown = 0,
            AllAppsShutdown = 1
        }

        public const int NUM_SELECTIONS = 2;
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY =
               {              new AttributeInfo( (int)SelectionId.AppShutdown, 0, "AppShutdown", false),              new AttributeInfo( (int)SelectionId.AllAppsShutdown, 0, "AllAppsShutdown", false)        };

        //// Selections
        private SelectionId d_selectionId;
        private Object d_selection;

        public const string CLASS_NAME = "TopLevelMessage";

        public TopLevelMessage() { reset(); }

        /// <summary>
        /// The copy shares the original's selection object, so a field changed on the selected
        /// record through one message shows through the other.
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
        /// The range check keeps the array index valid: ids 0 and 1 return their entries, and -1 or
        /// 2 return null.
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
        /// Casting any int to the enum succeeds in C#, so an out-of-range value such as 7 or -1
        /// reaches the default branch and returns -1 with the current selection kept. A valid id
        /// replaces any earlier selection with a fresh record whose fields are empty strings.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            switch ((SelectionId)selectionId)
            {
                case SelectionId.AppShutdown:
                    {
                        this.d_selectionId = SelectionId.AppShutdown;
                        this.d_selection = new AppShutdown();
                    } break;
                case SelectionId.AllAppsShutdown:
                    {
                        this.d_selectionId = SelectionId.AllAppsShutdown;
                        this.d_selection = new AllAppsShutdown();
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Typed overload that turns the -1 status into ArgumentException, so
        /// makeSelection(SelectionId.Undefined) throws.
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
        /// Passes the stored record itself to the manipulator and discards the return value, so any
        /// change must be made on that object in place; when Undefined is selected, nothing is
        /// called and -1 is returned.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip)
        {
            switch (d_selectionId)
            {
                case SelectionId.AppShutdown:
                    {
                        manip.manipulateAttribute((AppShutdown)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.AppShutdown]);
                    } break;
                case SelectionId.AllAppsShutdown:
                    {
                        manip.manipulateAttribute((AllAppsShutdown)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.AllAppsShutdown]);
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Read-only counterpart of manipulateSelection. The cast matches the stored object because
        /// makeSelection, reset, Clone and the branch setters always set the id and the selection
        /// together.
        /// </summary>
        public int accessSelection(AttributeVisitor visitor)
        {
            switch (d_selectionId)
            {
                case SelectionId.AppShutdown:
                    {
                        visitor.visitAttribute((AppShutdown)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.AppShutdown]);
                    } break;
                case SelectionId.AllAppsShutdown:
                    {
                        visitor.visitAttribute((AllAppsShutdown)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.AllAppsShutdown]);
                    } break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this property and the branch properties below.
        /// </summary>
        [XmlIgnore]
        public Object Selection
        {
            get { return  d_selection;}
        }

        [XmlIgnore]
        public AppShutdown AppShutdown
        {
            // Reading a branch that is not selected throws SystemException instead of returning
            // null, for example reading AppShutdown while AllAppsShutdown is selected.
            get
            {
                if ((int)d_selectionId == (int)SelectionId.AppShutdown)
                {
                    return (AppShutdown)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            // Switches the choice to this branch and stores the value as given, null included; the
            // other branch's record is dropped.
            set
            {
                d_selectionId = SelectionId.AppShutdown;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public AllAppsShutdown AllAppsShutdown
        {
            get
            {
                if ((int)d_selectionId == (int)SelectionId.AllAppsShutdown)
                {
                    return (AllAppsShutdown)d_selection;
                }
                else
                {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set
            {
                d_selectionId = SelectionId.AllAppsShutdown;
                d_selection = value;
            }
        }

        /// <summary>
        /// Two messages match only when their selection ids agree and their stored records are
        /// equal by the records' own Equals; two Undefined messages with null selections compare
        /// equal.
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
