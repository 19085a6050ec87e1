/*
 * Represents a reply that carries exactly one of eleven kinds of sandbox result, stored as a
 * selection id plus an untyped payload object. makeSelection or a typed property setter chooses
 * the kind: makeSelection creates a fresh default payload, while a setter stores the object it is
 * given. accessSelection and manipulateSelection dispatch on the current id, cast the payload to
 * that kind's type, and pass it with the kind's SELECTION_INFO_ARRAY entry to a codec visitor or
 * manipulator. Typed getters throw unless their kind is the current one. A new or reset instance
 * is Undefined with no payload.
 */
using System;
using System.Xml.Serialization;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class Response : EncodeableChoice
    {
        /// <summary>
        /// string constant containing the name of the class  
        /// </summary>
        public const string CLASS_NAME = "Response";
        /// <summary>
        /// An enumeration of the choice selectors available for this class
        /// </summary>
        /// <id>Number</id>
        /// <name>String</name>
        /// <id>-1</id>
        /// <name>Undefined</name>
        /// <id>0</id>
        /// <name>InitBroker</name>
        /// <id>1</id>
        /// <name>CreatePolicy</name>
        /// <id>2</id>
        /// <name>SpawnTarget</name>
        /// <id>3</id>
        /// <name>WaitForAllTargets</name>
        /// <id>4</id>
        /// <name>AddTargetPeer</name>
        /// <id>5</id>
        /// <name>InstallAppContainer</name>
        /// <id>6</id>
        /// <name>UninstallAppContainer</name>
        /// <id>7</id>
        /// <name>InitTarget</name>
        /// <id>8</id>
        /// <name>LowerToken</name>
        /// <id>9</id>
        /// <name>GetState</name>
        /// <id>10</id>
        /// <name>DuplicateHandle</name>
        public enum SelectionId
        {
            /// <summary>
            /// Undefined has no entry in SELECTION_INFO_ARRAY. makeSelection and
            /// lookupSelectionInfo reject it, and both dispatchers return -1 for it.
            /// </summary>
            Undefined = -1,
            /// <summary>
            /// Values 0 to 10 double as indexes into SELECTION_INFO_ARRAY, so the array order, this
            /// numbering and NUM_SELECTIONS = 11 must stay aligned; for example, GetState = 9 reads
            /// array entry 9.
            /// </summary>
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
            /// <summary>
            /// Highest valid id. lookupSelectionInfo accepts ids below NUM_SELECTIONS, which is up
            /// to 10.
            /// </summary>
            DuplicateHandle = 10
        }
        /// <summary>
        /// Number of selections available
        /// </summary>
        public const int NUM_SELECTIONS = 11;
        /// <summary>
        /// Array of information used to look up selection information based on ID
        /// </summary>
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = {
            new AttributeInfo(
                (int)Response.SelectionId.InitBroker,
                0,
                "InitBroker",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.CreatePolicy,
                0,
                "CreatePolicy",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.SpawnTarget,
                0,
                "SpawnTarget",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.WaitForAllTargets,
                0,
                "WaitForAllTargets",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.AddTargetPeer,
                0,
                "AddTargetPeer",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.InstallAppContainer,
                0,
                "InstallAppContainer",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.UninstallAppContainer,
                0,
                "UninstallAppContainer",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.InitTarget,
                0,
                "InitTarget",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.LowerToken,
                0,
                "LowerToken",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.GetState,
                0,
                "GetState",
                false ),
            new AttributeInfo(
                (int)Response.SelectionId.DuplicateHandle,
                0,
                "DuplicateHandle",
                false )
    };
        /// <summary>
        /// Current kind. It decides which cast the dispatchers and the typed getters apply to
        /// d_selection.
        /// </summary>
        SelectionId d_selectionId;
        /// <summary>
        /// Payload whose runtime type follows d_selectionId; seven of the kinds share
        /// GenericResult.
        /// </summary>
        object d_selection;
        public Response() {
            // Starts as Undefined with no payload.
            this.reset();
        }
        /// <summary>
        /// return a shallow copy of this object
        /// </summary>
        /// <returns>returns a new object with the same values as this object</returns>
        public object Clone() {
            // The copy shares the same payload object, so a change made through one response's
            // payload shows in the other.
            Response retValue = new Response();
            retValue.d_selectionId = this.d_selectionId;
            retValue.d_selection = this.d_selection;
            return retValue;
        }

        /// <summary>
        /// Drops the payload and returns to Undefined. Both dispatchers then return -1 until a new
        /// selection is made.
        /// </summary>
        public void reset() {
            d_selectionId = SelectionId.Undefined;
            d_selection = null;
        }

        /// <summary>
        /// Numeric form of the current kind, which is -1 when Undefined.
        /// </summary>
        public int selectionId()
        {
            return (int)d_selectionId;
        }

        /// <summary>
        /// Same value as selectionId, typed as the enum.
        /// </summary>
        public SelectionId GetSelectionId()
        {
            return d_selectionId;
        }

        public AttributeInfo lookupSelectionInfo(int id)
        {
            // Returns null for negatives and for ids of 11 or more; for example, id 10 returns the
            // DuplicateHandle entry and id 11 returns null.
            if (id < 0 || id >= NUM_SELECTIONS)
            {
                return null;
            }
            return (SELECTION_INFO_ARRAY[id]);
        }

        /// <summary>
        /// Returns 0 on success and -1 for any id outside 0 to 10, including -1 for Undefined; in
        /// that case the current state is left untouched.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            // Each known id replaces any previous payload with a new default object of its type.
            // CreatePolicy, SpawnTarget, GetState and DuplicateHandle get their own response
            // types; the other seven kinds get a GenericResult.
            switch ((SelectionId)selectionId)
            {
                case SelectionId.InitBroker:
                    d_selectionId = SelectionId.InitBroker;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.CreatePolicy:
                    d_selectionId = SelectionId.CreatePolicy;
                    d_selection = new CreatePolicyResponse();
                    break;
                case SelectionId.SpawnTarget:
                    d_selectionId = SelectionId.SpawnTarget;
                    d_selection = new SpawnTargetResponse();
                    break;
                case SelectionId.WaitForAllTargets:
                    d_selectionId = SelectionId.WaitForAllTargets;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.AddTargetPeer:
                    d_selectionId = SelectionId.AddTargetPeer;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.InstallAppContainer:
                    d_selectionId = SelectionId.InstallAppContainer;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.UninstallAppContainer:
                    d_selectionId = SelectionId.UninstallAppContainer;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.InitTarget:
                    d_selectionId = SelectionId.InitTarget;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.LowerToken:
                    d_selectionId = SelectionId.LowerToken;
                    d_selection = new GenericResult();
                    break;
                case SelectionId.GetState:
                    d_selectionId = SelectionId.GetState;
                    d_selection = new GetStateResponse();
                    break;
                case SelectionId.DuplicateHandle:
                    d_selectionId = SelectionId.DuplicateHandle;
                    d_selection = new DuplicateHandleResponse();
                    break;
                // An unknown id returns before either field is assigned.
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Typed wrapper that turns the -1 result into an ArgumentException.
        /// </summary>
        public void makeSelection(SelectionId selectionId)
        {
            if (makeSelection((int)selectionId) < 0)
            {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Returns 0 when a kind is selected and -1 when Undefined.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip)
        {
            // Each case's cast selects the typed overload of manipulateAttribute, and the info
            // entry is found by the kind's numeric value.
            switch (d_selectionId)
            {
                case SelectionId.InitBroker :
                   // The manipulator's return value is not assigned back, so d_selection stays the
                   // same object and updates reach it only through that object's own members.
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InitBroker]);
                    break;
                case SelectionId.CreatePolicy :
                   manip.manipulateAttribute(
                        (CreatePolicyResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.CreatePolicy]);
                    break;
                case SelectionId.SpawnTarget :
                   manip.manipulateAttribute(
                        (SpawnTargetResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.SpawnTarget]);
                    break;
                case SelectionId.WaitForAllTargets :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.WaitForAllTargets]);
                    break;
                case SelectionId.AddTargetPeer :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.AddTargetPeer]);
                    break;
                case SelectionId.InstallAppContainer :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InstallAppContainer]);
                    break;
                case SelectionId.UninstallAppContainer :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.UninstallAppContainer]);
                    break;
                case SelectionId.InitTarget :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InitTarget]);
                    break;
                case SelectionId.LowerToken :
                   manip.manipulateAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.LowerToken]);
                    break;
                case SelectionId.GetState :
                   manip.manipulateAttribute(
                        (GetStateResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.GetState]);
                    break;
                case SelectionId.DuplicateHandle :
                   manip.manipulateAttribute(
                        (DuplicateHandleResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.DuplicateHandle]);
                    break;
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Read-only counterpart of manipulateSelection with the same dispatch on the current kind.
        /// Unlike the typed getters, it returns -1 rather than throwing when the selection is
        /// Undefined.
        /// </summary>
        public int accessSelection(AttributeVisitor visitor)
        {
            switch (d_selectionId)
            {
                case SelectionId.InitBroker :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InitBroker]);
                    break;
                case SelectionId.CreatePolicy :
                    visitor.visitAttribute(
                        (CreatePolicyResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.CreatePolicy]);
                    break;
                case SelectionId.SpawnTarget :
                    visitor.visitAttribute(
                        (SpawnTargetResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.SpawnTarget]);
                    break;
                case SelectionId.WaitForAllTargets :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.WaitForAllTargets]);
                    break;
                case SelectionId.AddTargetPeer :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.AddTargetPeer]);
                    break;
                case SelectionId.InstallAppContainer :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InstallAppContainer]);
                    break;
                case SelectionId.UninstallAppContainer :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.UninstallAppContainer]);
                    break;
                case SelectionId.InitTarget :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.InitTarget]);
                    break;
                case SelectionId.LowerToken :
                    visitor.visitAttribute(
                        (GenericResult)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.LowerToken]);
                    break;
                case SelectionId.GetState :
                    visitor.visitAttribute(
                        (GetStateResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.GetState]);
                    break;
                case SelectionId.DuplicateHandle :
                    visitor.visitAttribute(
                        (DuplicateHandleResponse)d_selection,
                        SELECTION_INFO_ARRAY[(int)SelectionId.DuplicateHandle]);
                    break;
                default :
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Untyped view of the payload, null when Undefined. The typed properties below check the
        /// kind before returning it.
        /// </summary>
        [XmlIgnore]
        public object Selection
        {
            get {
                return d_selection;
            }
        }

        /// <summary>
        /// Each typed property follows one rule. The getter returns the payload only when its kind
        /// is current and otherwise throws SystemException; the setter switches the kind and stores
        /// the given object, which may be null.
        /// </summary>
        [XmlIgnore]
        public GenericResult InitBroker
        {
            get
            {
                if (d_selectionId == SelectionId.InitBroker)
                {
                    return (GenericResult)d_selection;
                }
                // For example, after makeSelection(SelectionId.GetState), reading InitBroker
                // reaches this throw.
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                // Setting replaces whatever kind was selected before, and the previous payload is
                // discarded.
                d_selectionId = SelectionId.InitBroker;
                d_selection = value;
            }
        }

        /// <summary>
        /// Carries a CreatePolicyResponse, the payload that makeSelection creates for id 1.
        /// </summary>
        [XmlIgnore]
        public CreatePolicyResponse CreatePolicy
        {
            get {
                if (d_selectionId == SelectionId.CreatePolicy)
                {
                    return (CreatePolicyResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.CreatePolicy;
                d_selection = value;
            }
        }

        /// <summary>
        /// Id 2 has its own SpawnTargetResponse type instead of GenericResult.
        /// </summary>
        [XmlIgnore]
        public SpawnTargetResponse SpawnTarget
        {
            get {
                if (d_selectionId == SelectionId.SpawnTarget)
                {
                    return (SpawnTargetResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.SpawnTarget;
                d_selection = value;
            }
        }

        /// <summary>
        /// One of seven kinds that share GenericResult. The kind id, not the payload type, tells
        /// them apart, so the getters of the other GenericResult kinds still throw here.
        /// </summary>
        [XmlIgnore]
        public GenericResult WaitForAllTargets
        {
            get
            {
                if (d_selectionId == SelectionId.WaitForAllTargets)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.WaitForAllTargets;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult AddTargetPeer
        {
            get
            {
                if (d_selectionId == SelectionId.AddTargetPeer)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.AddTargetPeer;
                d_selection = value;
            }
        }

        /// <summary>
        /// Id 5. It pairs with UninstallAppContainer, id 6, and both carry a GenericResult.
        /// </summary>
        [XmlIgnore]
        public GenericResult InstallAppContainer
        {
            get
            {
                if (d_selectionId == SelectionId.InstallAppContainer)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.InstallAppContainer;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult UninstallAppContainer
        {
            get
            {
                if (d_selectionId == SelectionId.UninstallAppContainer)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.UninstallAppContainer;
                d_selection = value;
            }
        }

        /// <summary>
        /// Id 7, holding a GenericResult like LowerToken, id 8, below.
        /// </summary>
        [XmlIgnore]
        public GenericResult InitTarget
        {
            get
            {
                if (d_selectionId == SelectionId.InitTarget)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.InitTarget;
                d_selection = value;
            }
        }

        [XmlIgnore]
        public GenericResult LowerToken
        {
            get
            {
                if (d_selectionId == SelectionId.LowerToken)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.LowerToken;
                d_selection = value;
            }
        }

        /// <summary>
        /// Id 9, whose payload is a GetStateResponse.
        /// </summary>
        [XmlIgnore]
        public GetStateResponse GetState
        {
            get
            {
                if (d_selectionId == SelectionId.GetState)
                {
                    return (GetStateResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.GetState;
                d_selection = value;
            }
        }

        /// <summary>
        /// Id 10. Its payload is a DuplicateHandleResponse, whose Equals compares the result code
        /// and the handle, and Response.Equals relies on that.
        /// </summary>
        [XmlIgnore]
        public DuplicateHandleResponse DuplicateHandle
        {
            get
            {
                if (d_selectionId == SelectionId.DuplicateHandle)
                {
                    return (DuplicateHandleResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                d_selectionId = SelectionId.DuplicateHandle;
                d_selection = value;
            }
        }
        /// <summary>
        /// Two responses are equal when they hold the same kind and object.Equals finds their
        /// payloads equal. Two null payloads count as equal, so two fresh Undefined responses are
        /// equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is Response)) { return false; }
            Response other = (Response)o;
		
            if (this.d_selectionId != other.d_selectionId) { return false; }
            // object.Equals calls the payload's own Equals. DuplicateHandle payloads are therefore
            // compared by field values, while payload types without an override are compared by
            // reference.
            return object.Equals(this.d_selection, other.d_selection);
		
        }
    
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
