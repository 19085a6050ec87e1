using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
    /// A choice message: it holds at most one of sixteen possible results, and the id and the value
    /// always change together. A new or reset instance has no selection, with id -1 and a null
    /// value.
    /// </summary>
    public class Response : Talrotrolp.Bravelor.impl.infr.codec.encodeable.EncodeableChoice, System.ICloneable
    {
        /// <summary>
        /// Undefined (-1) means there is no selection. Every other value is also the index of that
        /// selection's entry in SELECTION_INFO_ARRAY.
        /// </summary>
        private SelectionId d_selectionId;
        /// <summary>
        /// The runtime type of this value does not identify the selection. GenericResult is used
        /// for ids 0, 3, 9 and 11 to 15, and GetVersionResponse for ids 6 to 8, so always branch on
        /// d_selectionId.
        /// </summary>
        private object d_selection;

        public Response()
        {
            reset();
        }

        /// <summary>
        /// The new instance gets the same id and the same selection object, not a copy of it. A
        /// change made through one instance's selection is seen through the other.
        /// </summary>
        public object Clone()
        {
            return new Response
            {
                d_selectionId = this.d_selectionId,
                d_selection = this.d_selection
            };
        }

        /// <summary>
        /// These numeric values go over the wire and index SELECTION_INFO_ARRAY. Renumbering an
        /// entry or inserting one in the middle moves every later selection.
        /// </summary>
        public enum SelectionId : int
        {
            Undefined = -1,
            Initialize = 0,
            CreateSmartClientApplication = 1,
            CreateSmartClientWindowlessApplication = 2,
            CreateSmartClientApplicationOutOfPanel = 3,
            CreateSmartClientApplicationInPanel = 4,
            CreateSmartClientProperty = 5,
            GetSmartClientVersion = 6,
            GetSilverlightVersion = 7,
            CurrentApplicationVersion = 8,
            LoadDevApps = 9,
            RefreshApplicationMetadata = 10,
            GatewayCommand = 11,
            SetLogLevel = 12,
            GenerateDebugDump = 13,
            ProcessImageById = 14,
            SandboxRequest = 15
        };

        public const string CLASS_NAME = "Response";
        /// <summary>
        /// The entry at position N must carry id N and the same name as SelectionId N.
        /// lookupSelectionInfo and both dispatch switches index this array by id without a search.
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] SELECTION_INFO_ARRAY = new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] {
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(0, 0, "Initialize", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(1, 0, "CreateSmartClientApplication", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(2, 0, "CreateSmartClientWindowlessApplication", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(3, 0, "CreateSmartClientApplicationOutOfPanel", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(4, 0, "CreateSmartClientApplicationInPanel", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(5, 0, "CreateSmartClientProperty", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(6, 0, "GetSmartClientVersion", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(7, 0, "GetSilverlightVersion", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(8, 0, "CurrentApplicationVersion", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(9, 0, "LoadDevApps", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(10, 0, "RefreshApplicationMetadata", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(11, 0, "GatewayCommand", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(12, 0, "SetLogLevel", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(13, 0, "GenerateDebugDump", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(14, 0, "ProcessImageById", false),
        new Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo(15, 0, "SandboxRequest", false)
        };
        /// <summary>
        /// This must equal the length of SELECTION_INFO_ARRAY, because lookupSelectionInfo uses it
        /// as the only bounds check before indexing. For example, 16 entries allow ids 0 to 15.
        /// </summary>
        public const int NUM_SELECTIONS = 16;

        /// <summary>
        /// The previous selection object is dropped, not cleared. Any caller still holding it keeps
        /// a detached object.
        /// </summary>
        public void reset()
        {
            d_selectionId = SelectionId.Undefined;
            d_selection = null;
        }

        /// <summary>
        /// Return -1 if this choice has no current selection, and the
        /// non-negative selection id otherwise.
        /// </summary>
        public int selectionId()
        {
            return (int)d_selectionId;
        }

        public SelectionId GetSelectionId()
        {
            return d_selectionId;
        }

        /// <summary>
        /// Out-of-range ids return null rather than throwing. This includes -1 (no selection) and
        /// anything at or above 16.
        /// </summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo lookupSelectionInfo(int id)
        {
            if (id < 0 || id >= NUM_SELECTIONS)
            {
                return null;
            }
            return SELECTION_INFO_ARRAY[id];
        }

        /// <summary>
        /// Set the selection of this choice to the the specified
        /// 'selectionId' and return 0 on success, or leave this object
        /// unchanged and return a non-zero value if 'selectionId' does not
        /// identify a valid selection for this choice.
        /// </summary>
        public int makeSelection(int selectionId)
        {
            switch (selectionId)
            {
            case (int)SelectionId.Initialize:
            {
                d_selectionId = SelectionId.Initialize;
                // Only the id tells a GenericResult for Initialize apart from a GenericResult for
                // any other selection.
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.CreateSmartClientApplication:
            {
                d_selectionId = SelectionId.CreateSmartClientApplication;
                d_selection = new CreateSmartClientApplicationResponse();
            }
            break;
            case (int)SelectionId.CreateSmartClientWindowlessApplication:
            {
                d_selectionId = SelectionId.CreateSmartClientWindowlessApplication;
                d_selection = new CreateSmartClientWindowlessApplicationResponse();
            }
            break;
            case (int)SelectionId.CreateSmartClientApplicationOutOfPanel:
            {
                d_selectionId = SelectionId.CreateSmartClientApplicationOutOfPanel;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.CreateSmartClientApplicationInPanel:
            {
                d_selectionId = SelectionId.CreateSmartClientApplicationInPanel;
                d_selection = new CreateSmartClientApplicationInPanelResponse();
            }
            break;
            case (int)SelectionId.CreateSmartClientProperty:
            {
                d_selectionId = SelectionId.CreateSmartClientProperty;
                d_selection = new CreateSmartClientPropertyResponse();
            }
            break;
            case (int)SelectionId.GetSmartClientVersion:
            {
                d_selectionId = SelectionId.GetSmartClientVersion;
                // The three version selections (6, 7 and 8) share GetVersionResponse, and only the
                // id tells them apart.
                d_selection = new GetVersionResponse();
            }
            break;
            case (int)SelectionId.GetSilverlightVersion:
            {
                d_selectionId = SelectionId.GetSilverlightVersion;
                d_selection = new GetVersionResponse();
            }
            break;
            case (int)SelectionId.CurrentApplicationVersion:
            {
                d_selectionId = SelectionId.CurrentApplicationVersion;
                d_selection = new GetVersionResponse();
            }
            break;
            case (int)SelectionId.LoadDevApps:
            {
                d_selectionId = SelectionId.LoadDevApps;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.RefreshApplicationMetadata:
            {
                d_selectionId = SelectionId.RefreshApplicationMetadata;
                d_selection = new RefreshApplicationMetadataResponse();
            }
            break;
            case (int)SelectionId.GatewayCommand:
            {
                d_selectionId = SelectionId.GatewayCommand;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.SetLogLevel:
            {
                d_selectionId = SelectionId.SetLogLevel;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.GenerateDebugDump:
            {
                d_selectionId = SelectionId.GenerateDebugDump;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.ProcessImageById:
            {
                d_selectionId = SelectionId.ProcessImageById;
                d_selection = new GenericResult();
            }
            break;
            case (int)SelectionId.SandboxRequest:
            {
                d_selectionId = SelectionId.SandboxRequest;
                d_selection = new GenericResult();
            }
            break;
            default:
            {
                // The method returns here before any field is written, so a rejected id leaves
                // both the id and the value as they were.
                return -1;
            }
            }
            return 0;
        }

        /// <summary>
        /// Set the selection of this choice to the the specified
        /// 'selectionId' if valid; otherwise throw an
        /// 'ArgumentException'.
        /// </summary>
        public void makeSelection(PrideMex.Hosting.Service.ScHostingService.Msg.Response.SelectionId selectionId)
        {
            if (makeSelection((int)selectionId) < 0)
            {
                throw new System.ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Invoke the specified 'manip' on the modifiable selection,
        /// supplying 'manip' with the corresponding selection
        /// information structure.  Return 0 if this object has a defined
        /// selection, and -1 otherwise.
        /// </summary>
        public int manipulateSelection(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {
            // The array index in each case must stay equal to the enum value of its case label.
            switch (d_selectionId)
            {
            case SelectionId.Initialize:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[0 /*Initialize*/]);
                break;
            case SelectionId.CreateSmartClientApplication:
                manip.manipulateAttribute((CreateSmartClientApplicationResponse)d_selection, SELECTION_INFO_ARRAY[1 /*CreateSmartClientApplication*/]);
                break;
            case SelectionId.CreateSmartClientWindowlessApplication:
                manip.manipulateAttribute((CreateSmartClientWindowlessApplicationResponse)d_selection, SELECTION_INFO_ARRAY[2 /*CreateSmartClientWindowlessApplication*/]);
                break;
            case SelectionId.CreateSmartClientApplicationOutOfPanel:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[3 /*CreateSmartClientApplicationOutOfPanel*/]);
                break;
            case SelectionId.CreateSmartClientApplicationInPanel:
                manip.manipulateAttribute((CreateSmartClientApplicationInPanelResponse)d_selection, SELECTION_INFO_ARRAY[4 /*CreateSmartClientApplicationInPanel*/]);
                break;
            case SelectionId.CreateSmartClientProperty:
                manip.manipulateAttribute((CreateSmartClientPropertyResponse)d_selection, SELECTION_INFO_ARRAY[5 /*CreateSmartClientProperty*/]);
                break;
            case SelectionId.GetSmartClientVersion:
                manip.manipulateAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[6 /*GetSmartClientVersion*/]);
                break;
            case SelectionId.GetSilverlightVersion:
                manip.manipulateAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[7 /*GetSilverlightVersion*/]);
                break;
            case SelectionId.CurrentApplicationVersion:
                manip.manipulateAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[8 /*CurrentApplicationVersion*/]);
                break;
            case SelectionId.LoadDevApps:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[9 /*LoadDevApps*/]);
                break;
            case SelectionId.RefreshApplicationMetadata:
                manip.manipulateAttribute((RefreshApplicationMetadataResponse)d_selection, SELECTION_INFO_ARRAY[10 /*RefreshApplicationMetadata*/]);
                break;
            case SelectionId.GatewayCommand:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[11 /*GatewayCommand*/]);
                break;
            case SelectionId.SetLogLevel:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[12 /*SetLogLevel*/]);
                break;
            case SelectionId.GenerateDebugDump:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[13 /*GenerateDebugDump*/]);
                break;
            case SelectionId.ProcessImageById:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[14 /*ProcessImageById*/]);
                break;
            case SelectionId.SandboxRequest:
                manip.manipulateAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[15 /*SandboxRequest*/]);
                break;
            default:
            {
                return -1;
            }
            }
            // The manipulator works on the stored reference, so changes it makes to the
            // selection's contents persist. The reference itself is not replaced.
            return 0;
        }

        /// <summary>
        /// Invoke the specified 'visitor' on the non-modifiable selection,
        /// supplying 'visitor' with the corresponding selection information
        /// structure.  Return 0 if this object has a defined selection,
        /// and -1 otherwise.
        /// </summary>
        public int accessSelection(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {
            // With no selection, the visitor is not called and -1 is returned, so callers must
            // check the result to tell an empty message from a visited one.
            switch (d_selectionId)
            {
            case SelectionId.Initialize:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[0 /*Initialize*/]);
                break;
            case SelectionId.CreateSmartClientApplication:
                visitor.visitAttribute((CreateSmartClientApplicationResponse)d_selection, SELECTION_INFO_ARRAY[1 /*CreateSmartClientApplication*/]);
                break;
            case SelectionId.CreateSmartClientWindowlessApplication:
                visitor.visitAttribute((CreateSmartClientWindowlessApplicationResponse)d_selection, SELECTION_INFO_ARRAY[2 /*CreateSmartClientWindowlessApplication*/]);
                break;
            case SelectionId.CreateSmartClientApplicationOutOfPanel:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[3 /*CreateSmartClientApplicationOutOfPanel*/]);
                break;
            case SelectionId.CreateSmartClientApplicationInPanel:
                visitor.visitAttribute((CreateSmartClientApplicationInPanelResponse)d_selection, SELECTION_INFO_ARRAY[4 /*CreateSmartClientApplicationInPanel*/]);
                break;
            case SelectionId.CreateSmartClientProperty:
                visitor.visitAttribute((CreateSmartClientPropertyResponse)d_selection, SELECTION_INFO_ARRAY[5 /*CreateSmartClientProperty*/]);
                break;
            case SelectionId.GetSmartClientVersion:
                visitor.visitAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[6 /*GetSmartClientVersion*/]);
                break;
            case SelectionId.GetSilverlightVersion:
                visitor.visitAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[7 /*GetSilverlightVersion*/]);
                break;
            case SelectionId.CurrentApplicationVersion:
                visitor.visitAttribute((GetVersionResponse)d_selection, SELECTION_INFO_ARRAY[8 /*CurrentApplicationVersion*/]);
                break;
            case SelectionId.LoadDevApps:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[9 /*LoadDevApps*/]);
                break;
            case SelectionId.RefreshApplicationMetadata:
                visitor.visitAttribute((RefreshApplicationMetadataResponse)d_selection, SELECTION_INFO_ARRAY[10 /*RefreshApplicationMetadata*/]);
                break;
            case SelectionId.GatewayCommand:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[11 /*GatewayCommand*/]);
                break;
            case SelectionId.SetLogLevel:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[12 /*SetLogLevel*/]);
                break;
            case SelectionId.GenerateDebugDump:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[13 /*GenerateDebugDump*/]);
                break;
            case SelectionId.ProcessImageById:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[14 /*ProcessImageById*/]);
                break;
            case SelectionId.SandboxRequest:
                visitor.visitAttribute((GenericResult)d_selection, SELECTION_INFO_ARRAY[15 /*SandboxRequest*/]);
                break;
            default:
            {
                return -1;
            }
            }
            return 0;
        }

        /// <summary>
        /// Return the current selection of this object, or null if there
        /// is none.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public object Selection
        {
            get
            {
                return d_selection;
            }
        }

        /// <summary>
        /// Get the Initialize selection of this object, throwing if it is
        /// not the current selection; setting it makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 0
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult Initialize
        {
            // This reads the value only when the id matches. Otherwise it throws SystemException,
            // not ArgumentException, so a catch for the latter does not catch it.
            get
            {
                if (d_selectionId == SelectionId.Initialize)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            // Every setter stores the given object as-is, without a copy and without rejecting
            // null. A null leaves the selection id set with a null value, which the matching
            // getter then returns.
            set
            {
                this.d_selectionId = SelectionId.Initialize;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CreateSmartClientApplication selection of this object,
        /// throwing if it is not the current selection; setting it makes it
        /// the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 1
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public CreateSmartClientApplicationResponse CreateSmartClientApplication
        {
            // A getter that does not match throws rather than returning null, so use
            // GetSelectionId or selectionId first when the current selection is not known.
            get
            {
                if (d_selectionId == SelectionId.CreateSmartClientApplication)
                {
                    return (CreateSmartClientApplicationResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CreateSmartClientApplication;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CreateSmartClientWindowlessApplication selection of this
        /// object, throwing if it is not the current selection; setting it
        /// makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 2
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public CreateSmartClientWindowlessApplicationResponse CreateSmartClientWindowlessApplication
        {
            get
            {
                if (d_selectionId == SelectionId.CreateSmartClientWindowlessApplication)
                {
                    return (CreateSmartClientWindowlessApplicationResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CreateSmartClientWindowlessApplication;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CreateSmartClientApplicationOutOfPanel selection of this
        /// object, throwing if it is not the current selection; setting it
        /// makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 3
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult CreateSmartClientApplicationOutOfPanel
        {
            get
            {
                if (d_selectionId == SelectionId.CreateSmartClientApplicationOutOfPanel)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CreateSmartClientApplicationOutOfPanel;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CreateSmartClientApplicationInPanel selection of this
        /// object, throwing if it is not the current selection; setting it
        /// makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 4
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public CreateSmartClientApplicationInPanelResponse CreateSmartClientApplicationInPanel
        {
            get
            {
                if (d_selectionId == SelectionId.CreateSmartClientApplicationInPanel)
                {
                    return (CreateSmartClientApplicationInPanelResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CreateSmartClientApplicationInPanel;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CreateSmartClientProperty selection of this object,
        /// throwing if it is not the current selection; setting it makes it
        /// the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 5
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public CreateSmartClientPropertyResponse CreateSmartClientProperty
        {
            get
            {
                if (d_selectionId == SelectionId.CreateSmartClientProperty)
                {
                    return (CreateSmartClientPropertyResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CreateSmartClientProperty;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the GetSmartClientVersion selection of this object, throwing
        /// if it is not the current selection; setting it makes it the
        /// selection.
        /// </summary>
        /// <remarks>
        /// Attribute 6
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GetVersionResponse GetSmartClientVersion
        {
            get
            {
                if (d_selectionId == SelectionId.GetSmartClientVersion)
                {
                    return (GetVersionResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.GetSmartClientVersion;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the GetSilverlightVersion selection of this object, throwing
        /// if it is not the current selection; setting it makes it the
        /// selection.
        /// </summary>
        /// <remarks>
        /// Attribute 7
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GetVersionResponse GetSilverlightVersion
        {
            get
            {
                if (d_selectionId == SelectionId.GetSilverlightVersion)
                {
                    return (GetVersionResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.GetSilverlightVersion;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the CurrentApplicationVersion selection of this object,
        /// throwing if it is not the current selection; setting it makes it
        /// the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 8
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GetVersionResponse CurrentApplicationVersion
        {
            get
            {
                if (d_selectionId == SelectionId.CurrentApplicationVersion)
                {
                    return (GetVersionResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.CurrentApplicationVersion;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the LoadDevApps selection of this object, throwing if it is
        /// not the current selection; setting it makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 9
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult LoadDevApps
        {
            get
            {
                if (d_selectionId == SelectionId.LoadDevApps)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.LoadDevApps;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the RefreshApplicationMetadata selection of this object,
        /// throwing if it is not the current selection; setting it makes it
        /// the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 10
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public RefreshApplicationMetadataResponse RefreshApplicationMetadata
        {
            get
            {
                if (d_selectionId == SelectionId.RefreshApplicationMetadata)
                {
                    return (RefreshApplicationMetadataResponse)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.RefreshApplicationMetadata;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the GatewayCommand selection of this object, throwing if it
        /// is not the current selection; setting it makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 11
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult GatewayCommand
        {
            get
            {
                if (d_selectionId == SelectionId.GatewayCommand)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.GatewayCommand;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the SetLogLevel selection of this object, throwing if it is
        /// not the current selection; setting it makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 12
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult SetLogLevel
        {
            get
            {
                if (d_selectionId == SelectionId.SetLogLevel)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.SetLogLevel;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the GenerateDebugDump selection of this object, throwing if
        /// it is not the current selection; setting it makes it the
        /// selection.
        /// </summary>
        /// <remarks>
        /// Attribute 13
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult GenerateDebugDump
        {
            get
            {
                if (d_selectionId == SelectionId.GenerateDebugDump)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.GenerateDebugDump;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the ProcessImageById selection of this object, throwing if
        /// it is not the current selection; setting it makes it the
        /// selection.
        /// </summary>
        /// <remarks>
        /// Attribute 14
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult ProcessImageById
        {
            get
            {
                if (d_selectionId == SelectionId.ProcessImageById)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.ProcessImageById;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Get the SandboxRequest selection of this object, throwing if it
        /// is not the current selection; setting it makes it the selection.
        /// </summary>
        /// <remarks>
        /// Attribute 15
        /// </remarks>
        [System.Xml.Serialization.XmlIgnore]
        public GenericResult SandboxRequest
        {
            get
            {
                if (d_selectionId == SelectionId.SandboxRequest)
                {
                    return (GenericResult)d_selection;
                }
                throw new System.SystemException("Invalid Selection");
            }
            set
            {
                this.d_selectionId = SelectionId.SandboxRequest;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Two messages are equal only when they have the same selection id and their selections
        /// are equal by the selection's own Equals. Two instances with nothing selected are equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is Response))
            {
                return false;
            }
            Response other = (Response)o;
            // The id check must come first. Several selections share one type, so two equal
            // GenericResult values under different ids are not equal messages.
            if (d_selectionId != other.d_selectionId)
            {
                return false;
            }
            // The null branch covers both the state with nothing selected and a selection set to
            // null through a setter.
            if (d_selection != null)
            {
                return d_selection.Equals(other.d_selection);
            }
            else
            {
                return other.d_selection == null;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    };
}
