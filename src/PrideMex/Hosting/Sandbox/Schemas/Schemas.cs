/*
 * Defines encodeable message records: three fixed-field sequences and a Request choice that holds
 * one of eleven alternatives at a time. Each type exposes its fields to the codec only through
 * visitor and manipulator callbacks, each paired with an entry of a static AttributeInfo table
 * whose position equals the field id. Request keeps the chosen alternative as an untyped object
 * next to a SelectionId. makeSelection or a property setter must set both before
 * manipulateSelection or accessSelection can work on the value. Three alternatives hold a sequence
 * record, so those calls go down into the nested object, which in turn dispatches its own
 * attributes the same way.
 */
namespace PrideMex.Hosting.Sandbox.Schemas {
    /// <summary>
    /// Sequence of three attributes in fixed order, ExePath, CommandLine and then a nested
    /// TargetPolicy, reached by the codec through ids 0, 1 and 2.
    /// </summary>
    public class SpawnTargetRequest : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence, Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable, System.ICloneable {
        private string d_ExePath;
        private string d_CommandLine;
        /// <summary>
        /// Nested encodeable record; init always allocates one, so it is non-null after
        /// construction or reset unless the policy setter stores null.
        /// </summary>
        private TargetPolicy d_policy;
        /// <summary>
        /// Ids and indexes below have the same values, so attribute id n is always served by
        /// ATTRIBUTE_INFO_ARRAY[n] in this class.
        /// </summary>
        public const int NUM_ATTRIBUTES = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const string CLASS_NAME = "SpawnTargetRequest";
        /// <summary>
        /// Starts from init's defaults: empty strings and a fresh TargetPolicy, so no field is null
        /// on a new instance.
        /// </summary>
        public SpawnTargetRequest() {
            init();
        }
        public object Clone() {
            return new SpawnTargetRequest();
        }
        /// <summary>
        /// Restores the constructor state; the previous TargetPolicy is replaced by a new instance
        /// rather than cleared, so a caller still holding the old one keeps its values.
        /// </summary>
        public void reset() {
            init();
        }
        /// <summary>
        /// Returns the metadata for an id, or null for any id outside 0..2 instead of throwing,
        /// unlike AccessAttribute and ManipulateAttribute below.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id) {
            switch (id) {
            case 0:
                return ATTRIBUTE_INFO_ARRAY[0];
            case 1:
                return ATTRIBUTE_INFO_ARRAY[1];
            case 2:
                return ATTRIBUTE_INFO_ARRAY[2];
            default:
                return null;
            }
        }
        /// <summary>
        /// Hands every attribute to the visitor in table order, so the visitor sees ExePath,
        /// CommandLine and then policy; the result is always 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            visitor.visitAttribute(d_ExePath, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_CommandLine, ATTRIBUTE_INFO_ARRAY[1]);
            // The cast selects the Encodeable overload of visitAttribute for the nested record; a
            // null policy is passed through without a check.
            visitor.visitAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)d_policy, ATTRIBUTE_INFO_ARRAY[2]);
            return 0;
        }
        /// <summary>
        /// Visits one attribute by id. For example, 1 visits CommandLine, while 5 throws
        /// ArgumentException with the message "Invalid attributeid: 5".
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId) {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_ExePath, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_CommandLine, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                visitor.visitAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)d_policy, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Write-side counterpart of AccessAttributes: the string fields take whatever the
        /// manipulator returns, while policy keeps its current instance because that return value
        /// is not stored.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip) {
            d_ExePath = manip.manipulateAttribute(d_ExePath, ATTRIBUTE_INFO_ARRAY[0]);
            d_CommandLine = manip.manipulateAttribute(d_CommandLine, ATTRIBUTE_INFO_ARRAY[1]);
            // No TargetPolicy is created on this path, so the current reference, null or not, goes
            // to the manipulator as it is.
            manip.manipulateAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)d_policy, ATTRIBUTE_INFO_ARRAY[2]);
            return 0;
        }
        /// <summary>
        /// Works on one attribute, with the same id mapping and the same exception for unknown ids
        /// as AccessAttribute.
        /// </summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId) {
            switch (attributeId) {
            case 0:
                d_ExePath = manip.manipulateAttribute(d_ExePath, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_CommandLine = manip.manipulateAttribute(d_CommandLine, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                // Allocates a policy first, so the manipulator has an object to work on even if
                // null was stored through the setter. The field then keeps that same instance.
                if (d_policy == null) {
                    d_policy = new TargetPolicy();
                }
                manip.manipulateAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)d_policy, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Plain accessors with no validation; null can be stored, after which Equals skips this
        /// field on this side.
        /// </summary>
        public string ExePath {
            get {
                return d_ExePath;
            }
            set {
                d_ExePath = value;
            }
        }
        public string CommandLine {
            get {
                return d_CommandLine;
            }
            set {
                d_CommandLine = value;
            }
        }
        /// <summary>
        /// Setting null is allowed here; that changes both the Equals result and what the
        /// whole-object manipulate path passes on.
        /// </summary>
        public TargetPolicy policy {
            get {
                return d_policy;
            }
            set {
                d_policy = value;
            }
        }
        /// <summary>
        /// Compares a field only when this instance's value is non-null, and a null field here is
        /// skipped. Example: with ExePath null on this side and "a.exe" on the other, the ExePath
        /// check passes.
        /// </summary>
        public override bool Equals(object o) {
            if (o is SpawnTargetRequest) {
                SpawnTargetRequest a = (SpawnTargetRequest)o;
                if (d_ExePath != null && !d_ExePath.Equals(a.d_ExePath)) {
                    return false;
                }
                if (d_CommandLine != null && !d_CommandLine.Equals(a.d_CommandLine)) {
                    return false;
                }
                if (d_policy != null && !d_policy.Equals((object)a.d_policy)) {
                    return false;
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// Shared by the constructor and reset. The strings start empty rather than null, so Equals
        /// compares them on fresh instances.
        /// </summary>
        private void init() {
            d_ExePath = "";
            d_CommandLine = "";
            d_policy = new TargetPolicy();
        }
        /// <summary>
        /// Per-attribute metadata. Each entry's first argument equals its array position and
        /// attribute id, and the third is the field name; reordering the entries would break the
        /// literal-index lookups above.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[]{new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(0, 4, "ExePath", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(1, 4, "CommandLine", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(2, 0, "policy", false)};
    }
    /// <summary>
    /// Sequence of two strings with ids 0 (sid) and 1 (name). It uses the same visitor and
    /// manipulator pattern as SpawnTargetRequest but has no nested record.
    /// </summary>
    public class InstallAppContainerRequest : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence, Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable, System.ICloneable {
        private string d_sid;
        private string d_name;
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = "InstallAppContainerRequest";
        /// <summary>
        /// Both strings start empty through init.
        /// </summary>
        public InstallAppContainerRequest() {
            init();
        }
        public object Clone() {
            return new InstallAppContainerRequest();
        }
        public void reset() {
            init();
        }
        /// <summary>
        /// Null for any id other than 0 or 1.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id) {
            switch (id) {
            case 0:
                return ATTRIBUTE_INFO_ARRAY[0];
            case 1:
                return ATTRIBUTE_INFO_ARRAY[1];
            default:
                return null;
            }
        }
        /// <summary>
        /// Visits sid and then name; returns 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            visitor.visitAttribute(d_sid, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }
        /// <summary>
        /// Throws ArgumentException for ids outside 0..1; for example, 2 gives "Invalid
        /// attributeid: 2".
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId) {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_sid, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Both fields are replaced by the manipulator's return values, in id order.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip) {
            d_sid = manip.manipulateAttribute(d_sid, ATTRIBUTE_INFO_ARRAY[0]);
            d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId) {
            switch (attributeId) {
            case 0:
                d_sid = manip.manipulateAttribute(d_sid, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        public string sid {
            get {
                return d_sid;
            }
            set {
                d_sid = value;
            }
        }
        public string name {
            get {
                return d_name;
            }
            set {
                d_name = value;
            }
        }
        /// <summary>
        /// Same non-null-side rule as SpawnTargetRequest.Equals. Two instances fresh from the
        /// constructor compare equal because both hold empty strings.
        /// </summary>
        public override bool Equals(object o) {
            if (o is InstallAppContainerRequest) {
                InstallAppContainerRequest a = (InstallAppContainerRequest)o;
                if (d_sid != null && !d_sid.Equals(a.d_sid)) {
                    return false;
                }
                if (d_name != null && !d_name.Equals(a.d_name)) {
                    return false;
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// Empty strings, so a fresh instance and one after reset are equal under Equals.
        /// </summary>
        private void init() {
            d_sid = "";
            d_name = "";
        }
        /// <summary>
        /// Positions 0 and 1 must stay in line with the literal indexes used by the switch
        /// statements.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[]{new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(0, 4, "sid", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(1, 4, "name", false)};
    }
    /// <summary>
    /// Four value-type fields: a 64-bit SourceHandle followed by three ints. No field can be null,
    /// so Equals and the manipulators need no null handling.
    /// </summary>
    public class DuplicateHandleRequest : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableSequence, Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable, System.ICloneable {
        /// <summary>
        /// Stored as long, so values need the full 64-bit range and cannot be narrowed to int
        /// without losing the upper half.
        /// </summary>
        private long d_SourceHandle;
        private int d_TargetPID;
        private int d_DesiredAccess;
        private int d_Options;
        public const int NUM_ATTRIBUTES = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const string CLASS_NAME = "DuplicateHandleRequest";
        /// <summary>
        /// All fields start at zero through init.
        /// </summary>
        public DuplicateHandleRequest() {
            init();
        }
        public object Clone() {
            return new DuplicateHandleRequest();
        }
        public void reset() {
            init();
        }
        /// <summary>
        /// Null for ids outside 0..3.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id) {
            switch (id) {
            case 0:
                return ATTRIBUTE_INFO_ARRAY[0];
            case 1:
                return ATTRIBUTE_INFO_ARRAY[1];
            case 2:
                return ATTRIBUTE_INFO_ARRAY[2];
            case 3:
                return ATTRIBUTE_INFO_ARRAY[3];
            default:
                return null;
            }
        }
        /// <summary>
        /// Visits the four fields in id order and returns 0.
        /// </summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            visitor.visitAttribute(d_SourceHandle, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_TargetPID, ATTRIBUTE_INFO_ARRAY[1]);
            visitor.visitAttribute(d_DesiredAccess, ATTRIBUTE_INFO_ARRAY[2]);
            visitor.visitAttribute(d_Options, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }
        /// <summary>
        /// For example, 3 visits Options, while 4 throws ArgumentException with "Invalid
        /// attributeid: 4".
        /// </summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId) {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_SourceHandle, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_TargetPID, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                visitor.visitAttribute(d_DesiredAccess, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                visitor.visitAttribute(d_Options, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Each field is replaced by the manipulator's result; since these are value types, no
        /// nested instance is kept.
        /// </summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip) {
            d_SourceHandle = manip.manipulateAttribute(d_SourceHandle, ATTRIBUTE_INFO_ARRAY[0]);
            d_TargetPID = manip.manipulateAttribute(d_TargetPID, ATTRIBUTE_INFO_ARRAY[1]);
            d_DesiredAccess = manip.manipulateAttribute(d_DesiredAccess, ATTRIBUTE_INFO_ARRAY[2]);
            d_Options = manip.manipulateAttribute(d_Options, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId) {
            switch (attributeId) {
            case 0:
                d_SourceHandle = manip.manipulateAttribute(d_SourceHandle, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_TargetPID = manip.manipulateAttribute(d_TargetPID, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                d_DesiredAccess = manip.manipulateAttribute(d_DesiredAccess, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                d_Options = manip.manipulateAttribute(d_Options, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                string b = "Invalid attributeid: ";
                int a = attributeId;
                throw new System.ArgumentException(b + a.ToString());
            }
            return 0;
        }
        /// <summary>
        /// The setters store values as given; no range check is applied to any of the four fields.
        /// </summary>
        public long SourceHandle {
            get {
                return d_SourceHandle;
            }
            set {
                d_SourceHandle = value;
            }
        }
        public int TargetPID {
            get {
                return d_TargetPID;
            }
            set {
                d_TargetPID = value;
            }
        }
        public int DesiredAccess {
            get {
                return d_DesiredAccess;
            }
            set {
                d_DesiredAccess = value;
            }
        }
        public int Options {
            get {
                return d_Options;
            }
            set {
                d_Options = value;
            }
        }
        /// <summary>
        /// Plain field-by-field value comparison in which all four fields must match. For example,
        /// two objects that differ only in Options (0 against 1) are unequal.
        /// </summary>
        public override bool Equals(object o) {
            if (o is DuplicateHandleRequest) {
                DuplicateHandleRequest a = (DuplicateHandleRequest)o;
                if (d_SourceHandle != a.d_SourceHandle) {
                    return false;
                }
                if (d_TargetPID != a.d_TargetPID) {
                    return false;
                }
                if (d_DesiredAccess != a.d_DesiredAccess) {
                    return false;
                }
                if (d_Options != a.d_Options) {
                    return false;
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// All zero, which is also the C# default for these field types; reset returns the object
        /// to this state.
        /// </summary>
        private void init() {
            d_SourceHandle = 0L;
            d_TargetPID = 0;
            d_DesiredAccess = 0;
            d_Options = 0;
        }
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[]{new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(0, 0, "SourceHandle", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(1, 1, "TargetPID", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(2, 1, "DesiredAccess", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(3, 1, "Options", false)};
    }
    /// <summary>
    /// Choice type: holds one alternative at a time as d_selectionId plus an untyped d_selection.
    /// The runtime type of d_selection depends on the id: bool, long, string or one of the three
    /// sequence records.
    /// </summary>
    public class Request : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableChoice, Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable, System.ICloneable {
        public const string CLASS_NAME = "Request";
        /// <summary>
        /// Equals the count of non-Undefined SelectionId values and the length of
        /// SELECTION_INFO_ARRAY; lookupSelectionInfo uses it as the exclusive upper bound.
        /// </summary>
        public const int NUM_SELECTIONS = 11;
        private Request.SelectionId d_selectionId;
        /// <summary>
        /// A boxed value or a nested record. The accessors cast it back according to d_selectionId,
        /// so the two fields must always change together.
        /// </summary>
        private object d_selection;
        /// <summary>
        /// Starts Undefined with a null selection. Until a selection is made, manipulateSelection
        /// and accessSelection return -1 and every typed getter throws.
        /// </summary>
        public Request() {
            reset();
        }
        /// <summary>
        /// Copies the id and the selection reference. A nested record such as SpawnTargetRequest is
        /// therefore shared by both objects, while boxed bool, long and string values cannot change
        /// through either copy.
        /// </summary>
        public object Clone() {
            return new Request(){d_selectionId = d_selectionId, d_selection = d_selection};
        }
        public void reset() {
            d_selectionId = Request.SelectionId.Undefined;
            d_selection = null;
        }
        /// <summary>
        /// Integer form of the selection for the codec; Undefined reads as -1.
        /// </summary>
        public int selectionId() {
            return (int)d_selectionId;
        }
        /// <summary>
        /// Enum form of the same value, for callers that switch on SelectionId.
        /// </summary>
        public Request.SelectionId GetSelectionId() {
            return d_selectionId;
        }
        /// <summary>
        /// Bounds-checked lookup: ids 0..10 return the matching entry, while -1 (Undefined) or 11
        /// return null.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo lookupSelectionInfo(int id) {
            if (id < 0 || id >= NUM_SELECTIONS) {
                return null;
            }
            return SELECTION_INFO_ARRAY[id];
        }
        /// <summary>
        /// Switches to the given alternative and installs its default value: false for the flag
        /// alternatives, 0L for AddTargetPeer, an empty string for UninstallAppContainer and a
        /// fresh record for the three sequence alternatives.
        /// </summary>
        public int makeSelection(int selectionId) {
            // Casting an int to the enum never fails in C#, so unknown numbers reach the default
            // branch instead of throwing here.
            switch ((Request.SelectionId)selectionId) {
            case Request.SelectionId.InitBroker:
                d_selectionId = Request.SelectionId.InitBroker;
                d_selection = false;
                break;
            case Request.SelectionId.CreatePolicy:
                d_selectionId = Request.SelectionId.CreatePolicy;
                d_selection = false;
                break;
            case Request.SelectionId.SpawnTarget:
                d_selectionId = Request.SelectionId.SpawnTarget;
                d_selection = new SpawnTargetRequest();
                break;
            case Request.SelectionId.WaitForAllTargets:
                d_selectionId = Request.SelectionId.WaitForAllTargets;
                d_selection = false;
                break;
            case Request.SelectionId.AddTargetPeer:
                d_selectionId = Request.SelectionId.AddTargetPeer;
                // Must be a boxed long, not an int, because manipulateSelection, accessSelection
                // and the AddTargetPeer getter unbox with (long); a boxed int would throw
                // InvalidCastException there.
                d_selection = 0L;
                break;
            case Request.SelectionId.InstallAppContainer:
                d_selectionId = Request.SelectionId.InstallAppContainer;
                d_selection = new InstallAppContainerRequest();
                break;
            case Request.SelectionId.UninstallAppContainer:
                d_selectionId = Request.SelectionId.UninstallAppContainer;
                d_selection = "";
                break;
            case Request.SelectionId.InitTarget:
                d_selectionId = Request.SelectionId.InitTarget;
                d_selection = false;
                break;
            case Request.SelectionId.LowerToken:
                d_selectionId = Request.SelectionId.LowerToken;
                d_selection = false;
                break;
            case Request.SelectionId.GetState:
                d_selectionId = Request.SelectionId.GetState;
                d_selection = false;
                break;
            case Request.SelectionId.DuplicateHandle:
                d_selectionId = Request.SelectionId.DuplicateHandle;
                d_selection = new DuplicateHandleRequest();
                break;
            // Unknown ids, including -1, return -1 and leave the current selection untouched; for
            // example, makeSelection(11) changes nothing.
            default:
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Typed wrapper that turns the -1 result into an ArgumentException, so passing
        /// SelectionId.Undefined throws.
        /// </summary>
        public void makeSelection(Request.SelectionId selectionId) {
            if (makeSelection((int)selectionId) < 0) {
                throw new System.ArgumentException("Invalid selectionId");
            }
        }
        /// <summary>
        /// Dispatches on the current selection. Scalar alternatives are unboxed, handed over and
        /// stored back boxed, while record alternatives are passed by reference and stay in place.
        /// </summary>
        public int manipulateSelection(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip) {
            switch (d_selectionId) {
            case Request.SelectionId.InitBroker:
                // The unbox succeeds only because makeSelection or the InitBroker setter stored a
                // bool for this id.
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            case Request.SelectionId.CreatePolicy:
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[1]);
                break;
            case Request.SelectionId.SpawnTarget:
                // Double cast: first to the concrete record type, which throws if a different
                // object type is stored, then to Encodeable to pick the nested-record overload.
                manip.manipulateAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(SpawnTargetRequest)d_selection, SELECTION_INFO_ARRAY[2]);
                break;
            case Request.SelectionId.WaitForAllTargets:
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[3]);
                break;
            case Request.SelectionId.AddTargetPeer:
                d_selection = manip.manipulateAttribute((long)d_selection, SELECTION_INFO_ARRAY[4]);
                break;
            case Request.SelectionId.InstallAppContainer:
                manip.manipulateAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(InstallAppContainerRequest)d_selection, SELECTION_INFO_ARRAY[5]);
                break;
            case Request.SelectionId.UninstallAppContainer:
                d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[6]);
                break;
            case Request.SelectionId.InitTarget:
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[7]);
                break;
            case Request.SelectionId.LowerToken:
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[8]);
                break;
            case Request.SelectionId.GetState:
                d_selection = manip.manipulateAttribute((bool)d_selection, SELECTION_INFO_ARRAY[9]);
                break;
            case Request.SelectionId.DuplicateHandle:
                manip.manipulateAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(DuplicateHandleRequest)d_selection, SELECTION_INFO_ARRAY[10]);
                break;
            // Undefined selection: returns -1, so the caller can detect that no alternative was
            // chosen first.
            default:
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Read-side twin of manipulateSelection, with the same dispatch and the same -1 for
        /// Undefined. For example, after makeSelection(6) it visits the empty string with the
        /// UninstallAppContainer entry.
        /// </summary>
        public int accessSelection(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor) {
            switch (d_selectionId) {
            case Request.SelectionId.InitBroker:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            case Request.SelectionId.CreatePolicy:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[1]);
                break;
            case Request.SelectionId.SpawnTarget:
                visitor.visitAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(SpawnTargetRequest)d_selection, SELECTION_INFO_ARRAY[2]);
                break;
            case Request.SelectionId.WaitForAllTargets:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[3]);
                break;
            case Request.SelectionId.AddTargetPeer:
                visitor.visitAttribute((long)d_selection, SELECTION_INFO_ARRAY[4]);
                break;
            case Request.SelectionId.InstallAppContainer:
                visitor.visitAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(InstallAppContainerRequest)d_selection, SELECTION_INFO_ARRAY[5]);
                break;
            case Request.SelectionId.UninstallAppContainer:
                visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[6]);
                break;
            case Request.SelectionId.InitTarget:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[7]);
                break;
            case Request.SelectionId.LowerToken:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[8]);
                break;
            case Request.SelectionId.GetState:
                visitor.visitAttribute((bool)d_selection, SELECTION_INFO_ARRAY[9]);
                break;
            case Request.SelectionId.DuplicateHandle:
                visitor.visitAttribute((Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable)(DuplicateHandleRequest)d_selection, SELECTION_INFO_ARRAY[10]);
                break;
            default:
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from emitting these members; the codec reaches the value
        /// through accessSelection instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public object Selection {
            get {
                return d_selection;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool InitBroker {
            get {
                if (d_selectionId == Request.SelectionId.InitBroker) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            // Setting any alternative discards the previous one; for example, setting InitBroker
            // to true after a SpawnTarget selection drops that record.
            set {
                d_selectionId = Request.SelectionId.InitBroker;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool CreatePolicy {
            get {
                if (d_selectionId == Request.SelectionId.CreatePolicy) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.CreatePolicy;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public SpawnTargetRequest SpawnTarget {
            get {
                if (d_selectionId == Request.SelectionId.SpawnTarget) {
                    return (SpawnTargetRequest)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.SpawnTarget;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool WaitForAllTargets {
            get {
                if (d_selectionId == Request.SelectionId.WaitForAllTargets) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.WaitForAllTargets;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public long AddTargetPeer {
            get {
                if (d_selectionId == Request.SelectionId.AddTargetPeer) {
                    return (long)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.AddTargetPeer;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public InstallAppContainerRequest InstallAppContainer {
            get {
                if (d_selectionId == Request.SelectionId.InstallAppContainer) {
                    return (InstallAppContainerRequest)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.InstallAppContainer;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string UninstallAppContainer {
            get {
                if (d_selectionId == Request.SelectionId.UninstallAppContainer) {
                    return (string)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.UninstallAppContainer;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool InitTarget {
            get {
                if (d_selectionId == Request.SelectionId.InitTarget) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.InitTarget;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool LowerToken {
            get {
                if (d_selectionId == Request.SelectionId.LowerToken) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.LowerToken;
                d_selection = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool GetState {
            get {
                if (d_selectionId == Request.SelectionId.GetState) {
                    return (bool)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.GetState;
                d_selection = value;
            }
        }
        /// <summary>
        /// Like SpawnTarget, the getter returns the stored record itself, so edits through it
        /// change this Request.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DuplicateHandleRequest DuplicateHandle {
            get {
                if (d_selectionId == Request.SelectionId.DuplicateHandle) {
                    return (DuplicateHandleRequest)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = Request.SelectionId.DuplicateHandle;
                d_selection = value;
            }
        }
        /// <summary>
        /// Equal only when both sides hold the same alternative with equal selections. Two
        /// Undefined instances compare equal because both selections are null.
        /// </summary>
        public override bool Equals(object o) {
            if (!(o is Request)) {
                return false;
            }
            Request a = (Request)o;
            if (d_selectionId != a.d_selectionId) {
                return false;
            }
            if (d_selection != null) {
                // Boxed bool and long compare by value, while records use their own Equals,
                // including the non-null-side rule of the sequence types.
                return d_selection.Equals(a.d_selection);
            }
            return a.d_selection == null;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// Each position equals its SelectionId value; for example, index 5 is InstallAppContainer.
        /// The switch statements index this array by literal, so the order and the enum values must
        /// stay in step.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] SELECTION_INFO_ARRAY = new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[]{new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(0, 0, "InitBroker", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(1, 0, "CreatePolicy", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(2, 0, "SpawnTarget", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(3, 0, "WaitForAllTargets", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(4, 0, "AddTargetPeer", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(5, 0, "InstallAppContainer", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(6, 4, "UninstallAppContainer", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(7, 0, "InitTarget", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(8, 0, "LowerToken", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(9, 0, "GetState", false), new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(10, 0, "DuplicateHandle", false)};
        /// <summary>
        /// Undefined (-1) is the reset state and has no table entry; the other values run 0..10
        /// without gaps.
        /// </summary>
        public enum SelectionId : int {
            Undefined = -1,
            InitBroker = 0,
            CreatePolicy = 1,
            SpawnTarget = 2,
            WaitForAllTargets = 3,
            AddTargetPeer = 4,
            InstallAppContainer = 5,
            UninstallAppContainer = 6,
            InitTarget = 7,
            LowerToken = 8,
            GetState = 9,
            DuplicateHandle = 10,
        }
    }
}
