/*
 * Response holds at most one of nine alternative payloads, tagged by d_selectionId, and exposes it
 * to the codec's visitors and manipulators. makeSelection picks an alternative by number and
 * installs its default payload: a GenericResult, a CreatePropertyInfo or a boxed long of zero. The
 * typed properties let callers set a payload directly, and read it back only while its tag is
 * current. manipulateSelection and accessSelection dispatch on the tag and pass the payload with
 * its AttributeInfo from SELECTION_INFO_ARRAY; they return -1 while nothing is selected. Selection
 * ids double as indexes into SELECTION_INFO_ARRAY, so the enum, that array and NUM_SELECTIONS must
 * stay in step.
 */
namespace PrideMex.Hosting.Sandbox.Process.Schemas {
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl.infr.codec;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    public class Response : EncodeableChoice, Encodeable, ICloneable
    {
        /// <summary>
        /// Each numeric value is both an id accepted by makeSelection(int) and a position in
        /// SELECTION_INFO_ARRAY. Undefined (-1) is the state after construction or reset, when no
        /// payload is held.
        /// </summary>
        public enum SelectionId
        {
            Undefined                      = -1,
            Create                         = 0,
            SetAppInitArgs                 = 1,
            CreateApplication              = 2,
            DisplayError                   = 3,
            CreatePropertiesWindow         = 4,
            CreateAppCommunicationComponent= 5,
            ProcessSCMessage               = 6,
            ProcessImageById 			   = 7,
			GetPipeHandle				   = 8
        }

        public const string CLASS_NAME = "Response";
        /// <summary>
        /// Upper bound used by lookupSelectionInfo; it equals the number of defined selections and
        /// the length of SELECTION_INFO_ARRAY.
        /// </summary>
        public const int NUM_SELECTIONS = 9;

        /// <summary>
        /// Tag naming which alternative d_selection holds; every writer in this class updates both
        /// fields together.
        /// </summary>
        private SelectionId d_selectionId;
        /// <summary>
        /// Payload for the current tag, typed as object so that one field can hold a GenericResult,
        /// a CreatePropertyInfo or a boxed long. The casts in the dispatch methods and property
        /// getters assume it matches the tag.
        /// </summary>
        private object d_selection;

        /// <summary>
        /// Entries are ordered by SelectionId value, so entry i describes selection i. All of them
        /// use the OBJECT encoder type, including the long pipe handle.
        /// </summary>
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = {
            new AttributeInfo((int)SelectionId.Create, (int)EncoderType.OBJECT, "Create", false),
            new AttributeInfo((int)SelectionId.SetAppInitArgs, (int)EncoderType.OBJECT, "SetAppInitArgs", false),
            new AttributeInfo((int)SelectionId.CreateApplication, (int)EncoderType.OBJECT, "CreateApplication", false),
            new AttributeInfo((int)SelectionId.DisplayError, (int)EncoderType.OBJECT, "DisplayError", false),
            new AttributeInfo((int)SelectionId.CreatePropertiesWindow, (int)EncoderType.OBJECT, "CreatePropertiesWindow", false),
            new AttributeInfo((int)SelectionId.CreateAppCommunicationComponent, (int)EncoderType.OBJECT, "CreateAppCommunicationComponent", false),
            new AttributeInfo((int)SelectionId.ProcessSCMessage, (int)EncoderType.OBJECT, "ProcessSCMessage", false),
            new AttributeInfo((int)SelectionId.ProcessImageById, (int)EncoderType.OBJECT, "ProcessImageById", false),
            new AttributeInfo((int)SelectionId.GetPipeHandle, (int)EncoderType.OBJECT, "GetPipeHandle", false)
        };

        public Response()
        {
            reset();
        }

        /// <summary>
        /// The copy gets the same tag and the same d_selection reference, so no new payload object
        /// is created.
        /// </summary>
        public object Clone() {
            Response obj = new Response();
            obj.d_selectionId = this.d_selectionId;
            obj.d_selection = this.d_selection;
            return obj;
        }

        /// <summary>
        /// Returns the instance to the no-selection state that the constructor also uses.
        /// Afterwards the dispatch methods return -1 and every typed getter throws.
        /// </summary>
        public void reset()
        {
            d_selectionId = SelectionId.Undefined;
            d_selection = null;
        }

        public int selectionId()
        {
            return (int)d_selectionId;
        }

        public SelectionId GetSelectionId()
        {
            return d_selectionId;
        }

        /// <summary>
        /// Array positions equal selection ids, so the bounds check is the only validation: id 8
        /// yields the GetPipeHandle entry, while -1 (Undefined) or 9 yields null.
        /// </summary>
        public AttributeInfo lookupSelectionInfo(int id)
        {
            if (id < 0 || id >= NUM_SELECTIONS) {
                return null;
            }
            return SELECTION_INFO_ARRAY[id];
        }

        /// <summary>
        /// Switches to the given alternative and replaces any previous payload with a fresh default
        /// one. Returns 0 on success, or -1 for an unknown id, in which case the current tag and
        /// payload are left untouched. For example, makeSelection(4) installs a new
        /// CreatePropertyInfo and makeSelection(8) installs a boxed long of 0.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            switch(selectionId) {
                case (int)SelectionId.Create: {
                    d_selectionId = SelectionId.Create;
                    d_selection = new GenericResult();
                    break;
                }
                case (int)SelectionId.SetAppInitArgs: {
                    d_selectionId = SelectionId.SetAppInitArgs;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.CreateApplication: {
                    d_selectionId = SelectionId.CreateApplication;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.DisplayError: {
                    d_selectionId = SelectionId.DisplayError;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.CreatePropertiesWindow: {
                    d_selectionId = SelectionId.CreatePropertiesWindow;
                    d_selection = new CreatePropertyInfo();
                    break;
                }
                case (int)SelectionId.CreateAppCommunicationComponent: {
                    d_selectionId = SelectionId.CreateAppCommunicationComponent;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.ProcessSCMessage: {
                    d_selectionId = SelectionId.ProcessSCMessage;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.ProcessImageById: {
                    d_selectionId = SelectionId.ProcessImageById;
                    d_selection = new PrideMex.Hosting.Sandbox.Process.Schemas.GenericResult();
                    break;
                }
                case (int)SelectionId.GetPipeHandle: {
                    d_selectionId = SelectionId.GetPipeHandle;
                    // The pipe handle alternative is a plain number, so its default payload is
                    // zero boxed as long; the getter and dispatch methods unbox it with a (long)
                    // cast.
                    d_selection = (long)0;
                    break;
                }
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Overload that turns the -1 result of the int overload into an ArgumentException, for
        /// example for a SelectionId cast from an out-of-range number.
        /// </summary>
        public void makeSelection(SelectionId selectionId)
        {
            if (makeSelection((int)selectionId) < 0) {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Hands the current payload to the manipulator, cast according to the tag and paired with
        /// the AttributeInfo whose index equals the tag's numeric value. Returns -1 without calling
        /// the manipulator when the tag is Undefined.
        /// </summary>
        public int manipulateSelection(
            AttributeManipulator manip)
        {
            switch (d_selectionId) {
                case SelectionId.Create: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[0]);
                    break;
                }
                case SelectionId.SetAppInitArgs: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[1]);
                    break;
                }
                case SelectionId.CreateApplication: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[2]);
                    break;
                }
                case SelectionId.DisplayError: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[3]);
                    break;
                }
                case SelectionId.CreatePropertiesWindow: {
                    manip.manipulateAttribute((CreatePropertyInfo)d_selection, SELECTION_INFO_ARRAY[4]);
                    break;
                }
                case SelectionId.CreateAppCommunicationComponent: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[5]);
                    break;
                }
                case SelectionId.ProcessSCMessage: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[6]);
                    break;
                }
                case SelectionId.ProcessImageById: {
                    manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[7]);
                    break;
                }
                case SelectionId.GetPipeHandle: {
                    // A boxed long cannot be updated in place, so the manipulator's return value
                    // is stored back into d_selection; the object payloads above are passed
                    // without reassignment.
                    d_selection = manip.manipulateAttribute((long)d_selection, SELECTION_INFO_ARRAY[8]);
                    break;
                }
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Read-only counterpart of manipulateSelection: passes the current payload and its
        /// AttributeInfo to the visitor, or returns -1 while the tag is Undefined.
        /// </summary>
        public int accessSelection(
            AttributeVisitor visitor)
        {
            switch (d_selectionId) {
                case SelectionId.Create: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[0]);
                    break;
                }
                case SelectionId.SetAppInitArgs: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[1]);
                    break;
                }
                case SelectionId.CreateApplication: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[2]);
                    break;
                }
                case SelectionId.DisplayError: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[3]);
                    break;
                }
                case SelectionId.CreatePropertiesWindow: {
                    visitor.visitAttribute((CreatePropertyInfo)d_selection, SELECTION_INFO_ARRAY[4]);
                    break;
                }
                case SelectionId.CreateAppCommunicationComponent: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[5]);
                    break;
                }
                case SelectionId.ProcessSCMessage: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[6]);
                    break;
                }
                case SelectionId.ProcessImageById: {
                    visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[7]);
                    break;
                }
                case SelectionId.GetPipeHandle: {
                    visitor.visitAttribute((long)d_selection, SELECTION_INFO_ARRAY[8]);
                    break;
                }
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Untyped view of the payload, which is null when nothing is selected; unlike the typed
        /// properties, it never throws.
        /// </summary>
        [XmlIgnore]
        public object Selection {
            get {
                return d_selection;
            }
        }
        /// <summary>
        /// Each typed property below follows the same rule. The getter throws SystemException
        /// unless its alternative is current. The setter switches the tag to that alternative and
        /// stores the given value as is, so assigning null leaves the alternative selected with a
        /// null payload.
        /// </summary>
        [XmlIgnore]
        public GenericResult Create
        {
            get
            {
                if (SelectionId.Create != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.Create;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult SetAppInitArgs
        {
            get
            {
                if (SelectionId.SetAppInitArgs != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.SetAppInitArgs;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult CreateApplication
        {
            get
            {
                if (SelectionId.CreateApplication != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.CreateApplication;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult DisplayError
        {
            get
            {
                if (SelectionId.DisplayError != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.DisplayError;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public CreatePropertyInfo CreatePropertiesWindow
        {
            get
            {
                if (SelectionId.CreatePropertiesWindow != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (CreatePropertyInfo)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.CreatePropertiesWindow;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult CreateAppCommunicationComponent
        {
            get
            {
                if (SelectionId.CreateAppCommunicationComponent != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.CreateAppCommunicationComponent;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult ProcessSCMessage
        {
            get
            {
                if (SelectionId.ProcessSCMessage != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.ProcessSCMessage;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult ProcessImageById
        {
            get
            {
                if (SelectionId.ProcessImageById != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (GenericResult)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.ProcessImageById;
                d_selection = value;
            }
        }

        /// <summary>
        /// Setting boxes the value into d_selection; reading it under another tag throws before the
        /// unboxing cast runs.
        /// </summary>
        [XmlIgnore]
        public long GetPipeHandle
        {
            get
            {
                if (SelectionId.GetPipeHandle != d_selectionId) {
                    throw new System.SystemException("Invalid Selection");
                }
                return (long)d_selection;
            }
            set
            {
                d_selectionId = SelectionId.GetPipeHandle;
                d_selection = value;
            }
        }

        /// <summary>
        /// Two responses are equal when they share a tag and their payloads are equal by the
        /// payload's own Equals. For example, two new Response objects are equal because both are
        /// Undefined with a null payload, while an Undefined one never equals one that holds a
        /// selection.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (!(o is Response)) {
                return false;
            }
            Response temp = (Response)o;
            if (d_selectionId != temp.d_selectionId) {
                return false;
            }
            // The null check avoids calling Equals on a missing payload; when this payload is
            // null, the other one must be null as well.
            if (null != d_selection) {
                return d_selection.Equals(temp.d_selection);
            }
            return null == temp.d_selection;
            
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
