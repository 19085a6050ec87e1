/*
 * Holds one request out of eleven alternatives as a tagged union: d_selectionId names the active
 * alternative and d_selection holds its value. Eight alternatives carry a request object and the
 * last three (Dispose, AppClosed, GetPipeHandle) carry a string. The choice is made through
 * makeSelection, which installs a fresh default value, or through a typed property setter, which
 * installs the caller's value. accessSelection and manipulateSelection then switch on the tag and
 * pass the value, cast to its type, with the matching SELECTION_INFO_ARRAY entry to the visitor or
 * manipulator. Every write keeps the tag and the value's type in step, so those casts line up.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using System.Xml.Serialization;
using System.IO;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
    /// <summary>
    /// The <code>Request</code> choice.
    /// </summary>
    public class Request : EncodeableChoice, ICloneable
    {
        #region Constructors
        /// <summary>
        /// The default constructor for the <code>Request</code> choice.
        /// </summary>
        public Request()
        {
            // Without this call d_selectionId would keep the enum's zero default, which is Create,
            // while d_selection stayed null, so a new Request would look like a Create choice with
            // no request object behind it.
            reset();
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Return a deep copy of this <code>Request</code> choice.
        /// </summary>
        public object Clone()
        {
            // The copy takes the id and a clone of the selection object held by this instance, so
            // the two Requests do not share one selection object.
            Request ret = new Request();
            ret.d_selectionId = this.d_selectionId;
            // A null selection fails the "is ICloneable" test and is copied as null. A string
            // selection passes it, but string.Clone returns the same instance; that is harmless
            // because strings are immutable. Any selection object that does not implement
            // ICloneable is shared by reference between the two instances.
            ret.d_selection = (this.d_selection is ICloneable)
                ? ((ICloneable) this.d_selection).Clone()
                : this.d_selection;
            // The copy gets its id and value straight from the fields, so it keeps exactly the
            // same tag as the source, including Undefined.
            return (ret);
        }
        #endregion

        #region Constants
        /// <summary>
        /// The constant corresponding to the class of this
        /// <code>Request</code> choice.
        /// </summary>
        public const string CLASS_NAME = "Request";
        /// <summary>
        /// The selection constants corresponding to the available choices
        /// for 
        /// a <code>Request</code> choice. 
        /// </summary>
        public enum SelectionId
        {
            /// <summary>
            /// No selection constant corresponding for this choice.
            /// </summary>
            Undefined = -1,
            /// <summary>
            /// The selection constant for the choice
            /// <code>Create</code>.
            /// </summary>
            Create = 0,
            /// <summary>
            /// The selection constant for the choice
            /// <code>SetAppInitArgs</code>.
            /// </summary>
            SetAppInitArgs = 1,
            /// <summary>
            /// The selection constant for the choice
            /// <code>CreateApplication</code>.
            /// </summary>
            CreateApplication = 2,
            /// <summary>
            /// The selection constant for the choice
            /// <code>DisplayError</code>.
            /// </summary>
            DisplayError = 3,
            /// <summary>
            /// The selection constant for the choice
            /// <code>CreatePropertiesWindow</code>.
            /// </summary>
            CreatePropertiesWindow = 4,
            /// <summary>
            /// The selection constant for the choice
            /// <code>CreateAppCommunicationComponent</code>.
            /// </summary>
            CreateAppCommunicationComponent = 5,
            /// <summary>
            /// The selection constant for the choice
            /// <code>ProcessSCMessage</code>.
            /// </summary>
            ProcessSCMessage = 6,
            /// <summary>
            /// The selection constant for the choice
            /// <code>ProcessImageById</code>.
            /// </summary>
            ProcessImageById = 7,
            /// <summary>
            /// The selection constant for the choice
            /// <code>Dispose</code>.
            /// </summary>
            Dispose = 8,
            /// <summary>
            /// The selection constant for the choice
            /// <code>AppClosed</code>.
            /// </summary>
            AppClosed = 9,
            /// <summary>
            /// The selection constant for the choice
            /// <code>GetPipeHandle</code>.
            /// </summary>
            GetPipeHandle = 10
        }
        /// <summary>
        /// The number of choices for this
        /// <code>Request</code> choice.
        /// </summary>
        public const int NUM_SELECTIONS = 11;

        /// <summary>
        /// The <code>AttributeInfo</code> array containing
        /// the meta information corresponding to each of the
        /// available choices for this <code>Request</code>
        /// choice.
        /// </summary>
        public readonly static AttributeInfo[] SELECTION_INFO_ARRAY =
        {
            new AttributeInfo(
                (int) SelectionId.Create, 
                0, 
                "Create", 
                false),

            new AttributeInfo(
                (int) SelectionId.SetAppInitArgs, 
                0, 
                "SetAppInitArgs", 
                false),

            new AttributeInfo(
                (int) SelectionId.CreateApplication, 
                0, 
                "CreateApplication", 
                false),

            new AttributeInfo(
                (int) SelectionId.DisplayError, 
                0, 
                "DisplayError", 
                false),

            new AttributeInfo(
                (int) SelectionId.CreatePropertiesWindow, 
                0, 
                "CreatePropertiesWindow", 
                false),

            new AttributeInfo(
                (int) SelectionId.CreateAppCommunicationComponent, 
                0, 
                "CreateAppCommunicationComponent", 
                false),

            new AttributeInfo(
                (int) SelectionId.ProcessSCMessage, 
                0, 
                "ProcessSCMessage", 
                false),

            new AttributeInfo(
                (int) SelectionId.ProcessImageById, 
                0, 
                "ProcessImageById", 
                false),

            new AttributeInfo(
                (int) SelectionId.Dispose, 
                4, 
                "Dispose", 
                false),

            new AttributeInfo(
                (int) SelectionId.AppClosed, 
                4, 
                "AppClosed", 
                false),

            new AttributeInfo(
                (int) SelectionId.GetPipeHandle, 
                4, 
                "GetPipeHandle", 
                false)

        };
        #endregion

        #region Public Instance Members

        /// <summary>
        /// Clear the current selection.
        /// </summary>
        public void reset()
        {
            // Undefined (-1) makes selectionId() return -1 and makes accessSelection and
            // manipulateSelection return -1 without calling the visitor or manipulator.
            d_selectionId = SelectionId.Undefined;
            // Clearing the value along with the tag keeps the rule that Undefined always goes with
            // a null selection, which Equals relies on when it compares two cleared instances.
            d_selection = null;
        }

        /// <summary>
        /// Return 0 if the selection was successfully changed to the specified
        /// <code>selectionId</code>; otherwise, return a negative value.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            // Each valid id replaces both fields, even when that id is already selected, so
            // calling makeSelection(0) twice throws away any data set on the first CreateRequest
            // and installs a new default one.
            switch (selectionId)
            {
                // The case labels are the enum values cast to int, so the integer form and the
                // SelectionId form select exactly the same alternatives.
                case (int) SelectionId.Create:
                    d_selectionId = SelectionId.Create;
                    d_selection = new CreateRequest();
                    break;
                case (int) SelectionId.SetAppInitArgs:
                    d_selectionId = SelectionId.SetAppInitArgs;
                    d_selection = new SetAppInitArgsRequest();
                    break;
                case (int) SelectionId.CreateApplication:
                    d_selectionId = SelectionId.CreateApplication;
                    d_selection = new CreateApplicationRequest();
                    break;
                case (int) SelectionId.DisplayError:
                    d_selectionId = SelectionId.DisplayError;
                    d_selection = new DisplayErrorRequest();
                    break;
                case (int) SelectionId.CreatePropertiesWindow:
                    d_selectionId = SelectionId.CreatePropertiesWindow;
                    d_selection = new CreatePropertiesWindowRequest();
                    break;
                case (int) SelectionId.CreateAppCommunicationComponent:
                    d_selectionId = SelectionId.CreateAppCommunicationComponent;
                    d_selection = new CreateAppCommunicationComponentRequest();
                    break;
                case (int) SelectionId.ProcessSCMessage:
                    d_selectionId = SelectionId.ProcessSCMessage;
                    d_selection = new ProcessSCMessageRequest();
                    break;
                case (int) SelectionId.ProcessImageById:
                    d_selectionId = SelectionId.ProcessImageById;
                    d_selection = new ProcessImageByIdRequest();
                    break;
                // The three string alternatives start as an empty string rather than null, so
                // their getters and the (string) casts in accessSelection hand back a non-null
                // value right after selection.
                case (int) SelectionId.Dispose:
                    d_selectionId = SelectionId.Dispose;
                    d_selection = "";
                    break;
                case (int) SelectionId.AppClosed:
                    d_selectionId = SelectionId.AppClosed;
                    d_selection = "";
                    break;
                case (int) SelectionId.GetPipeHandle:
                    d_selectionId = SelectionId.GetPipeHandle;
                    d_selection = "";
                    break;
                // Any id outside 0 to 10 lands here, -1 included, and returns before either field
                // is written. For example, makeSelection(11) returns -1 and the current selection
                // stays exactly as it was.
                default:
                    return -1;
            }
            // Zero means a valid id was applied. Callers that want an exception instead use the
            // SelectionId overload below.
            return 0;
        }

        /// <summary>
        /// Change the current selection to the choice corresponding to the
        /// specified <code>selectionId</code>; 
        /// throw a 
        /// <code>System.ArgumentException</code> if 
        /// <code>selectionId</code> is invalid. 
        /// This could reset the existing selection if the selection is
        /// changed.
        /// </summary>
        public void makeSelection(SelectionId selectionId)
        {
            // This wraps the integer overload. Casting the enum keeps its number, so
            // SelectionId.Undefined becomes -1 and is rejected like any other out-of-range id.
            if (makeSelection((int) selectionId) < 0)
            {
                // Only the tag is checked, so a failed call leaves the earlier selection in place
                // before the exception propagates.
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Invoke the appropriate <code>manipulateAttribute</code>
        /// method on the specified <code>AttributeManipulator</code>
        /// based on the current selection for this <code>Request</code>
        /// choice.</p>
        /// 
        /// ATTENTION: This function may change the current selection.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip)
        {
            // The switch is on the stored tag and not on the value's runtime type. The casts below
            // hold because makeSelection and the typed setters always store a value of the type
            // that matches the tag, or null.
            switch (d_selectionId)
            {
                // For the eight request-object alternatives the manipulator's return value is not
                // stored, so anything the manipulator does must be done to the object d_selection
                // already refers to.
                case SelectionId.Create:
                    manip.manipulateAttribute(
                        (CreateRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.Create]);
                    break;
                case SelectionId.SetAppInitArgs:
                    manip.manipulateAttribute(
                        (SetAppInitArgsRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.SetAppInitArgs]);
                    break;
                case SelectionId.CreateApplication:
                    manip.manipulateAttribute(
                        (CreateApplicationRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreateApplication]);
                    break;
                case SelectionId.DisplayError:
                    manip.manipulateAttribute(
                        (DisplayErrorRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.DisplayError]);
                    break;
                case SelectionId.CreatePropertiesWindow:
                    manip.manipulateAttribute(
                        (CreatePropertiesWindowRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreatePropertiesWindow]);
                    break;
                case SelectionId.CreateAppCommunicationComponent:
                    manip.manipulateAttribute(
                        (CreateAppCommunicationComponentRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreateAppCommunicationComponent]);
                    break;
                case SelectionId.ProcessSCMessage:
                    manip.manipulateAttribute(
                        (ProcessSCMessageRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.ProcessSCMessage]);
                    break;
                case SelectionId.ProcessImageById:
                    manip.manipulateAttribute(
                        (ProcessImageByIdRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.ProcessImageById]);
                    break;
                // Strings cannot be changed in place, so for the three string alternatives the
                // returned string is written back into d_selection. This is how
                // manipulateSelection can change the stored selection.
                case SelectionId.Dispose:
                    d_selection = manip.manipulateAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.Dispose]);
                    break;
                case SelectionId.AppClosed:
                    d_selection = manip.manipulateAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.AppClosed]);
                    break;
                case SelectionId.GetPipeHandle:
                    d_selection = manip.manipulateAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.GetPipeHandle]);
                    break;
                // Reached only while the tag is Undefined. It returns -1 and never calls the
                // manipulator, so an empty Request cannot be filled through this method alone.
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Invoke the appropriate <code>visitAttribute</code> method
        /// on the specified <code>AttributeVisitor</code> based on the
        /// current selection. 
        /// </summary>
        public int accessSelection(AttributeVisitor visitor)
        {
            // This mirrors manipulateSelection case by case but only reads. The same tag and type
            // agreement keeps each cast valid, and a null value set through a property passes
            // through the cast as null.
            switch (d_selectionId)
            {
                case SelectionId.Create:
                    visitor.visitAttribute(
                        (CreateRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.Create]);
                    break;
                case SelectionId.SetAppInitArgs:
                    visitor.visitAttribute(
                        (SetAppInitArgsRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.SetAppInitArgs]);
                    break;
                case SelectionId.CreateApplication:
                    visitor.visitAttribute(
                        (CreateApplicationRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreateApplication]);
                    break;
                case SelectionId.DisplayError:
                    visitor.visitAttribute(
                        (DisplayErrorRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.DisplayError]);
                    break;
                case SelectionId.CreatePropertiesWindow:
                    visitor.visitAttribute(
                        (CreatePropertiesWindowRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreatePropertiesWindow]);
                    break;
                case SelectionId.CreateAppCommunicationComponent:
                    visitor.visitAttribute(
                        (CreateAppCommunicationComponentRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.CreateAppCommunicationComponent]);
                    break;
                case SelectionId.ProcessSCMessage:
                    visitor.visitAttribute(
                        (ProcessSCMessageRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.ProcessSCMessage]);
                    break;
                case SelectionId.ProcessImageById:
                    visitor.visitAttribute(
                        (ProcessImageByIdRequest) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.ProcessImageById]);
                    break;
                // The string alternatives reach the visitor's string overload, while the request
                // objects above reach their own typed overloads.
                case SelectionId.Dispose:
                    visitor.visitAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.Dispose]);
                    break;
                case SelectionId.AppClosed:
                    visitor.visitAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.AppClosed]);
                    break;
                case SelectionId.GetPipeHandle:
                    visitor.visitAttribute(
                        (string) d_selection,
                        SELECTION_INFO_ARRAY[(int) SelectionId.GetPipeHandle]);
                    break;
                // With no choice made, the visitor is not called and the caller gets -1.
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Return the <code>SelectionId</code> which identifies
        /// the currently selected choice for this
        /// <code>Request</code> choice.  If no choice is currently
        /// selected then <code>SelectionId.Undefined</code> is
        /// returned.
        /// </summary>
        public int selectionId()
        {
            // This integer form returns -1 for Undefined and 0 to 10 otherwise, which are the same
            // numbers makeSelection(int) and lookupSelectionInfo accept.
            return (int) d_selectionId;
        }
        /// <summary>
        /// Return the <code>SelectionId</code> which identifies
        /// the currently selected choice for this
        /// <code>Request</code> choice.  If no choice is currently
        /// selected then <code>SelectionId.Undefined</code> is
        /// returned.
        /// </summary>
        public SelectionId GetSelectionId()
        {
                // The same tag as selectionId(), but typed, so callers can switch on names instead
                // of raw numbers.
                return (d_selectionId);
        }

        /// <summary>
        /// Return the <code>AttributeInfo</code> corresponding to the
        /// choice corresponding to the specified <code>id</code>,
        /// if such a choice exists, otherwise return <code>null</code>.
        /// </summary>
        public AttributeInfo lookupSelectionInfo(int id)
        {
            // Valid ids are 0 through NUM_SELECTIONS - 1. For example, id 10 returns the
            // GetPipeHandle entry, while 11 or -1 returns null instead of throwing an index
            // exception.
            if (id < 0 || id >= NUM_SELECTIONS)
                return null;
            // Direct indexing works only because each entry sits at the position equal to its
            // SelectionId value. Adding an alternative means keeping the enum, this array,
            // NUM_SELECTIONS and every switch in the same order.
            return SELECTION_INFO_ARRAY[id];            
        }

        /// <summary>
        /// XmlSerializer skips this property, and it is read-only in any case.
        /// </summary>
        [XmlIgnore()]
        public object Selection
        {
            get {
                // This returns the stored value without checking the tag. It is null when the tag
                // is Undefined and is otherwise a request object or a string, depending on the
                // choice.
                return d_selection;
            }
        }
        
        /// <summary>
        /// Each typed property below is ignored by XmlSerializer as well, so none of the
        /// alternative views is serialized through it.
        /// </summary>
        [XmlIgnore()]
        public CreateRequest Create
        {
            get {
                // The getter checks the tag before casting, so reading the wrong alternative fails
                // with a clear SystemException rather than an InvalidCastException.
                if (d_selectionId == SelectionId.Create) {
                    return (CreateRequest) d_selection;
                }
                // This throws whenever the current choice is different, including Undefined. For
                // example, reading Create after makeSelection(SelectionId.Dispose) throws.
                throw new System.SystemException("Invalid Selection");
            }
            // The setter switches the choice without going through makeSelection, so it stores the
            // caller's object as given, null included. After Create = null the tag is Create and
            // the getter returns null.
            set {
                d_selectionId = SelectionId.Create;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public SetAppInitArgsRequest SetAppInitArgs
        {
            get {
                if (d_selectionId == SelectionId.SetAppInitArgs) {
                    return (SetAppInitArgsRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.SetAppInitArgs;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public CreateApplicationRequest CreateApplication
        {
            get {
                if (d_selectionId == SelectionId.CreateApplication) {
                    return (CreateApplicationRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateApplication;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public DisplayErrorRequest DisplayError
        {
            get {
                if (d_selectionId == SelectionId.DisplayError) {
                    return (DisplayErrorRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.DisplayError;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public CreatePropertiesWindowRequest CreatePropertiesWindow
        {
            get {
                if (d_selectionId == SelectionId.CreatePropertiesWindow) {
                    return (CreatePropertiesWindowRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreatePropertiesWindow;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public CreateAppCommunicationComponentRequest CreateAppCommunicationComponent
        {
            get {
                if (d_selectionId == SelectionId.CreateAppCommunicationComponent) {
                    return (CreateAppCommunicationComponentRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateAppCommunicationComponent;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public ProcessSCMessageRequest ProcessSCMessage
        {
            get {
                if (d_selectionId == SelectionId.ProcessSCMessage) {
                    return (ProcessSCMessageRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.ProcessSCMessage;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public ProcessImageByIdRequest ProcessImageById
        {
            get {
                if (d_selectionId == SelectionId.ProcessImageById) {
                    return (ProcessImageByIdRequest) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.ProcessImageById;
                d_selection = value;
            }
        }
        
        /// <summary>
        /// This property takes the name Dispose as the choice name and is only a view of the
        /// selection; it has no link to any disposal pattern.
        /// </summary>
        [XmlIgnore()]
        public string Dispose
        {
            get {
                if (d_selectionId == SelectionId.Dispose) {
                    return (string) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            // As with the other setters, assigning a value here moves the tag to Dispose,
            // replacing whatever alternative was active before.
            set {
                d_selectionId = SelectionId.Dispose;
                d_selection = value;
            }
        }
        
        [XmlIgnore()]
        public string AppClosed
        {
            get {
                if (d_selectionId == SelectionId.AppClosed) {
                    return (string) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.AppClosed;
                d_selection = value;
            }
        }
        
        /// <summary>
        /// The last string alternative works the same way: the getter checks the tag and the setter
        /// sets it, both working on the shared d_selection field.
        /// </summary>
        [XmlIgnore()]
        public string GetPipeHandle
        {
            get {
                if (d_selectionId == SelectionId.GetPipeHandle) {
                    return (string) d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.GetPipeHandle;
                d_selection = value;
            }
        }

        /// <summary>
        /// Method to support equality check for
        /// <code>Request</code> object instances.
        /// </summary>
        public override bool Equals(
            object o)
        {
            // Null or any other type fails the "is" test, so comparing with null returns false
            // without a cast.
            if (!(o is Request)) {
                return false;
            }

            Request lhs = this;
            Request rhs = (Request) o;

            // The tag is compared first, so alternatives holding equal values still differ. For
            // example, a Dispose and an AppClosed request that both hold an empty string are
            // unequal.
            if (lhs.d_selectionId != rhs.d_selectionId) {
                return false;
            }

            // With tags equal, the comparison is handed to the selection's own Equals. Whether two
            // request objects with the same content count as equal depends on that type.
            if (null != lhs.d_selection) {
                return lhs.d_selection.Equals(rhs.d_selection);
            }
            // Reached when this value is null. The two are equal only if the other value is also
            // null, as with two Undefined requests after reset.
            return (null == rhs.d_selection);
        }

        /// <summary>
        /// Method to support hashing of
        /// <code>Request</code> object instances.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The tag that every switch, getter and Equals reads. Only reset, makeSelection, the typed
        /// setters and Clone write it.
        /// </summary>
        private SelectionId d_selectionId;
        /// <summary>
        /// Holds either null, one of the eight request objects, or a string for the last three
        /// alternatives. Its runtime type always matches d_selectionId unless it is null.
        /// </summary>
        private object d_selection;
        #endregion
        
    }
}
