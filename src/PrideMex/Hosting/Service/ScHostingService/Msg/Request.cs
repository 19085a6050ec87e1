/*
 * Models a request as a tagged union that holds at most one of eighteen payload kinds at a time.
 * The pair d_selectionId and d_selection tracks which kind is active. A caller either calls
 * makeSelection to install a default payload for a kind, or assigns one of the typed properties,
 * which sets the id and the value together. A codec then reads the active payload through
 * accessSelection or writes it through manipulateSelection. Each of these switches on the current
 * id and passes the payload with its SELECTION_INFO_ARRAY entry. The typed getters throw unless
 * their kind is active, and reset returns the object to Undefined with no payload.
 */
namespace PrideMex.Hosting.Service.ScHostingService.Msg {
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    public class Request : EncodeableChoice {
        public const String CLASS_NAME                       = "Request";
        /// <summary>
        /// Every value except Undefined is also an index into SELECTION_INFO_ARRAY. A new member
        /// must take the next number, get an array entry at the same position, and be counted in
        /// NUM_SELECTIONS. It also needs a case in makeSelection, manipulateSelection and
        /// accessSelection.
        /// </summary>
        public enum SelectionId : int {
            ///<summary>The undefined selection</summary> 
            Undefined = -1,
            ///<summary>Initialize</summary> 
            Initialize = 0,
            ///<summary>CreateSmartClientApplication</summary> 
            CreateSmartClientApplication = 1,
            ///<summary>CreateSmartClientWindowlessApplication</summary> 
            CreateSmartClientWindowlessApplication = 2,
            ///<summary>CreateSmartClientApplicationOutOfPanel</summary> 
            CreateSmartClientApplicationOutOfPanel = 3,
            ///<summary>CreateSmartClientApplicationInPanel</summary> 
            CreateSmartClientApplicationInPanel = 4,
            ///<summary>CreateSmartClientProperty</summary> 
            CreateSmartClientProperty = 5,
            ///<summary>DestroyApplication</summary> 
            DestroyApplication = 6,
            ///<summary>GetSmartClientVersion</summary> 
            GetSmartClientVersion = 7,
            ///<summary>GetSilverlightVersion</summary> 
            GetSilverlightVersion = 8,
            ///<summary>CurrentApplicationVersion</summary> 
            CurrentApplicationVersion = 9,
            ///<summary>LoadDevApps</summary> 
            LoadDevApps = 10,
            ///<summary>RefreshApplicationMetadata</summary> 
            RefreshApplicationMetadata = 11,
            ///<summary>GatewayCommand</summary> 
            GatewayCommand = 12,
            ///<summary>SetLogLevel</summary> 
            SetLogLevel = 13,
            ///<summary>GenerateDebugDump</summary> 
            GenerateDebugDump = 14,
            ///<summary>ProcessImageById</summary> 
            ProcessImageById = 15,
            ///<summary>ApplicationDestroyed</summary> 
            ApplicationDestroyed = 16,
            ///<summary>SandboxRequest</summary> 
            SandboxRequest = 17
        }
        /// <summary>
        /// Must equal the length of SELECTION_INFO_ARRAY, because lookupSelectionInfo uses it as
        /// the exclusive upper bound: id 17 is accepted and id 18 returns null.
        /// </summary>
        public const int NUM_SELECTIONS                    = 18;
        /// <summary>
        /// The first argument of each entry repeats both its array position and its SelectionId
        /// value. The third argument is the selection's name.
        /// </summary>
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY
            = new AttributeInfo[] {
                new AttributeInfo(0, 0, "Initialize", false),
                new AttributeInfo(1, 0, "CreateSmartClientApplication", false),
                new AttributeInfo(2, 0, "CreateSmartClientWindowlessApplication", false),
                new AttributeInfo(3, 0, "CreateSmartClientApplicationOutOfPanel", false),
                new AttributeInfo(4, 0, "CreateSmartClientApplicationInPanel", false),
                new AttributeInfo(5, 0, "CreateSmartClientProperty", false),
                new AttributeInfo(6, 4, "DestroyApplication", false),
                new AttributeInfo(7, 1, "GetSmartClientVersion", false),
                new AttributeInfo(8, 1, "GetSilverlightVersion", false),
                new AttributeInfo(9, 0, "CurrentApplicationVersion", false),
                new AttributeInfo(10, 1, "LoadDevApps", false),
                new AttributeInfo(11, 0, "RefreshApplicationMetadata", false),
                new AttributeInfo(12, 0, "GatewayCommand", false),
                new AttributeInfo(13, 4, "SetLogLevel", false),
                new AttributeInfo(14, 0, "GenerateDebugDump", false),
                new AttributeInfo(15, 0, "ProcessImageById", false),
                new AttributeInfo(16, 0, "ApplicationDestroyed", false),
                new AttributeInfo(17, 0, "SandboxRequest", false)
            };

        // DATA
        private SelectionId            d_selectionId;
        /// <summary>
        /// Holds the active payload, which is a request object, a string or a boxed int depending
        /// on d_selectionId. reset leaves it null alongside the Undefined id.
        /// </summary>
        private Object                 d_selection;

        // CREATORS
        public Request() {
            // Starts as Undefined, so accessSelection and manipulateSelection return -1 until a
            // selection is made.
            this.reset();
        }

        public Object Clone() {
            Request ret = new Request();
            // Copies the payload reference, not the payload. For request objects both instances
            // share one object, so a change made through the clone also shows in this request.
            ret.d_selectionId = this.d_selectionId;
            ret.d_selection   = this.d_selection;
            return ret;
        }

        // MANIPULATORS
        public void reset() {
            // Undefined is -1, which matches no switch case and falls outside
            // lookupSelectionInfo's range.
            d_selectionId = SelectionId.Undefined;
            d_selection   = null;
        }

        /// <summary>
        /// Returns the raw enum value, which is -1 while nothing is selected.
        /// </summary>
        public int selectionId() {
            return (int)d_selectionId;
        }

        /// <summary>
        /// Typed counterpart of selectionId, for callers that switch on the enum directly.
        /// </summary>
        public SelectionId GetSelectionId() {
            return d_selectionId;
        }

        #pragma warning disable 0162
        public AttributeInfo lookupSelectionInfo(int id) {
            // Undefined (-1) and any id from NUM_SELECTIONS upward return null instead of indexing
            // past the array.
            if (id < 0 || id >= NUM_SELECTIONS) {
                return null;
            }

            // Relies on each entry's position equalling its SelectionId value.
            return SELECTION_INFO_ARRAY[id];
        }
        #pragma warning restore 0162

        /// <summary>
        /// Installs a fresh default payload for the given id and discards any previous selection,
        /// returning 0. For an id outside 0 to 17, Undefined included, it returns -1 and leaves the
        /// current selection as it was.
        /// </summary>
        public int makeSelection(int selectionId) {
            switch (selectionId) {
              case (int)SelectionId.Initialize: {
                  d_selectionId = SelectionId.Initialize;
                  // Each case sets the id and a payload of the matching type together. Keeping the
                  // two in step is what lets the casts in the accessors succeed later.
                  d_selection   = new InititializeRequest();
              } break;
              case (int)SelectionId.CreateSmartClientApplication: {
                  d_selectionId = SelectionId.CreateSmartClientApplication;
                  d_selection   = new CreateSmartClientApplicationRequest();
              } break;
              case (int)SelectionId.CreateSmartClientWindowlessApplication: {
                  d_selectionId = SelectionId.CreateSmartClientWindowlessApplication;
                  d_selection   = new CreateSmartClientWindowlessApplicationRequest();
              } break;
              case (int)SelectionId.CreateSmartClientApplicationOutOfPanel: {
                  d_selectionId = SelectionId.CreateSmartClientApplicationOutOfPanel;
                  d_selection   = new CreateSmartClientApplicationOutOfPanelRequest();
              } break;
              case (int)SelectionId.CreateSmartClientApplicationInPanel: {
                  d_selectionId = SelectionId.CreateSmartClientApplicationInPanel;
                  d_selection   = new CreateSmartClientApplicationInPanelRequest();
              } break;
              case (int)SelectionId.CreateSmartClientProperty: {
                  d_selectionId = SelectionId.CreateSmartClientProperty;
                  d_selection   = new CreateSmartClientPropertyRequest();
              } break;
              case (int)SelectionId.DestroyApplication: {
                  d_selectionId = SelectionId.DestroyApplication;
                  // String-valued kinds start as an empty string and int-valued kinds as a boxed
                  // 0. This way the casts in accessSelection and manipulateSelection succeed right
                  // after makeSelection.
                  d_selection   = "";
              } break;
              case (int)SelectionId.GetSmartClientVersion: {
                  d_selectionId = SelectionId.GetSmartClientVersion;
                  d_selection   = 0;
              } break;
              case (int)SelectionId.GetSilverlightVersion: {
                  d_selectionId = SelectionId.GetSilverlightVersion;
                  d_selection   = 0;
              } break;
              case (int)SelectionId.CurrentApplicationVersion: {
                  d_selectionId = SelectionId.CurrentApplicationVersion;
                  d_selection   = new CurrentApplicationVersionRequest();
              } break;
              case (int)SelectionId.LoadDevApps: {
                  d_selectionId = SelectionId.LoadDevApps;
                  d_selection   = 0;
              } break;
              case (int)SelectionId.RefreshApplicationMetadata: {
                  d_selectionId = SelectionId.RefreshApplicationMetadata;
                  d_selection   = new RefreshApplicationMetadataRequest();
              } break;
              case (int)SelectionId.GatewayCommand: {
                  d_selectionId = SelectionId.GatewayCommand;
                  d_selection   = new GatewayCommandRequest();
              } break;
              case (int)SelectionId.SetLogLevel: {
                  d_selectionId = SelectionId.SetLogLevel;
                  d_selection   = "";
              } break;
              case (int)SelectionId.GenerateDebugDump: {
                  d_selectionId = SelectionId.GenerateDebugDump;
                  d_selection   = new GenerateDebugDumpRequest();
              } break;
              case (int)SelectionId.ProcessImageById: {
                  d_selectionId = SelectionId.ProcessImageById;
                  d_selection   = new ProcessImageByIdRequest();
              } break;
              case (int)SelectionId.ApplicationDestroyed: {
                  d_selectionId = SelectionId.ApplicationDestroyed;
                  d_selection   = new ApplicationDestroyed();
              } break;
              case (int)SelectionId.SandboxRequest: {
                  d_selectionId = SelectionId.SandboxRequest;
                  d_selection   = new SandboxRequest();
              } break;
              default: {
                return -1;
              }
            }

            return 0;
        }

        /// <summary>
        /// Turns a -1 result into an ArgumentException. For example,
        /// makeSelection(SelectionId.Undefined) throws, and the current selection stays unchanged.
        /// </summary>
        public void makeSelection(SelectionId selectionId) {
            if (this.makeSelection((int)selectionId) < 0) {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Hands the active payload to the manipulator together with its metadata entry. Returns -1
        /// when nothing is selected.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip) {
            switch (d_selectionId) {
              case SelectionId.Initialize: {
                // Object payloads are passed by reference, so the manipulator fills them in place
                // and its return value is not stored.
                manip.manipulateAttribute((InititializeRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.Initialize]);
              }
              break;
              case SelectionId.CreateSmartClientApplication: {
                manip.manipulateAttribute((CreateSmartClientApplicationRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplication]);
              }
              break;
              case SelectionId.CreateSmartClientWindowlessApplication: {
                manip.manipulateAttribute((CreateSmartClientWindowlessApplicationRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientWindowlessApplication]);
              }
              break;
              case SelectionId.CreateSmartClientApplicationOutOfPanel: {
                manip.manipulateAttribute((CreateSmartClientApplicationOutOfPanelRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplicationOutOfPanel]);
              }
              break;
              case SelectionId.CreateSmartClientApplicationInPanel: {
                manip.manipulateAttribute((CreateSmartClientApplicationInPanelRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplicationInPanel]);
              }
              break;
              case SelectionId.CreateSmartClientProperty: {
                manip.manipulateAttribute((CreateSmartClientPropertyRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientProperty]);
              }
              break;
              case SelectionId.DestroyApplication: {
                // Strings cannot be changed in place, so the payload is replaced by the string the
                // manipulator returns.
                d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.DestroyApplication]);
              }
              break;
              case SelectionId.GetSmartClientVersion: {
                // The boxed int is unboxed and passed by value, and the manipulator's result is
                // boxed back into d_selection. Without that assignment a decoded value would be
                // lost.
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GetSmartClientVersion]);
              }
              break;
              case SelectionId.GetSilverlightVersion: {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GetSilverlightVersion]);
              }
              break;
              case SelectionId.CurrentApplicationVersion: {
                manip.manipulateAttribute((CurrentApplicationVersionRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CurrentApplicationVersion]);
              }
              break;
              case SelectionId.LoadDevApps: {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.LoadDevApps]);
              }
              break;
              case SelectionId.RefreshApplicationMetadata: {
                manip.manipulateAttribute((RefreshApplicationMetadataRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.RefreshApplicationMetadata]);
              }
              break;
              case SelectionId.GatewayCommand: {
                manip.manipulateAttribute((GatewayCommandRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GatewayCommand]);
              }
              break;
              case SelectionId.SetLogLevel: {
                d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SetLogLevel]);
              }
              break;
              case SelectionId.GenerateDebugDump: {
                manip.manipulateAttribute((GenerateDebugDumpRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GenerateDebugDump]);
              }
              break;
              case SelectionId.ProcessImageById: {
                manip.manipulateAttribute((ProcessImageByIdRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.ProcessImageById]);
              }
              break;
              case SelectionId.ApplicationDestroyed: {
                manip.manipulateAttribute((ApplicationDestroyed)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.ApplicationDestroyed]);
              }
              break;
              case SelectionId.SandboxRequest: {
                manip.manipulateAttribute((SandboxRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SandboxRequest]);
              }
              break;
              default: {
                return -1;
              }
            }

            // A 0 here only means that a payload was handed over. For object payloads the
            // manipulator's result is not examined.
            return 0;
        }

        // ACCESSORS
        public int accessSelection(AttributeVisitor visitor) {
            // Works like manipulateSelection but only reads. The payload is cast to its kind's
            // type and visited with that kind's metadata entry. Undefined falls to the default and
            // returns -1.
            switch (d_selectionId) {
              case SelectionId.Initialize: {
                visitor.visitAttribute((InititializeRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.Initialize]);
              }
              break;
              case SelectionId.CreateSmartClientApplication: {
                visitor.visitAttribute((CreateSmartClientApplicationRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplication]);
              }
              break;
              case SelectionId.CreateSmartClientWindowlessApplication: {
                visitor.visitAttribute((CreateSmartClientWindowlessApplicationRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientWindowlessApplication]);
              }
              break;
              case SelectionId.CreateSmartClientApplicationOutOfPanel: {
                visitor.visitAttribute((CreateSmartClientApplicationOutOfPanelRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplicationOutOfPanel]);
              }
              break;
              case SelectionId.CreateSmartClientApplicationInPanel: {
                visitor.visitAttribute((CreateSmartClientApplicationInPanelRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientApplicationInPanel]);
              }
              break;
              case SelectionId.CreateSmartClientProperty: {
                visitor.visitAttribute((CreateSmartClientPropertyRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CreateSmartClientProperty]);
              }
              break;
              case SelectionId.DestroyApplication: {
                visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.DestroyApplication]);
              }
              break;
              case SelectionId.GetSmartClientVersion: {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GetSmartClientVersion]);
              }
              break;
              case SelectionId.GetSilverlightVersion: {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GetSilverlightVersion]);
              }
              break;
              case SelectionId.CurrentApplicationVersion: {
                visitor.visitAttribute((CurrentApplicationVersionRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.CurrentApplicationVersion]);
              }
              break;
              case SelectionId.LoadDevApps: {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.LoadDevApps]);
              }
              break;
              case SelectionId.RefreshApplicationMetadata: {
                visitor.visitAttribute((RefreshApplicationMetadataRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.RefreshApplicationMetadata]);
              }
              break;
              case SelectionId.GatewayCommand: {
                visitor.visitAttribute((GatewayCommandRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GatewayCommand]);
              }
              break;
              case SelectionId.SetLogLevel: {
                visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SetLogLevel]);
              }
              break;
              case SelectionId.GenerateDebugDump: {
                visitor.visitAttribute((GenerateDebugDumpRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.GenerateDebugDump]);
              }
              break;
              case SelectionId.ProcessImageById: {
                visitor.visitAttribute((ProcessImageByIdRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.ProcessImageById]);
              }
              break;
              case SelectionId.ApplicationDestroyed: {
                visitor.visitAttribute((ApplicationDestroyed)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.ApplicationDestroyed]);
              }
              break;
              case SelectionId.SandboxRequest: {
                visitor.visitAttribute((SandboxRequest)d_selection, SELECTION_INFO_ARRAY[(int)SelectionId.SandboxRequest]);
              }
              break;

              default: {
                return -1;
              }
            }
            return 0;
        }

        // ACCESSORS
        [XmlIgnore]
        public Object Selection {
            // Returns the payload without a type and without checking the id. It is null when
            // nothing is selected.
            get {
                return d_selection;
            }
        }

        /// <summary>
        /// XmlSerializer skips each of these typed views. Each getter throws SystemException unless
        /// its own kind is active. Each setter makes its kind active and stores the given value as
        /// is, including null.
        /// </summary>
        [XmlIgnore]
        public InititializeRequest Initialize {
            get {
                // Only the stored id is checked, so a null payload assigned through the setter
                // comes back as null without error.
                if (SelectionId.Initialize == d_selectionId) {
                    return ((InititializeRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                // Assigning any typed property discards the previous payload of whatever kind. It
                // acts like makeSelection with a value supplied by the caller.
                d_selectionId = SelectionId.Initialize;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CreateSmartClientApplicationRequest CreateSmartClientApplication {
            get {
                if (SelectionId.CreateSmartClientApplication == d_selectionId) {
                    return ((CreateSmartClientApplicationRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateSmartClientApplication;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CreateSmartClientWindowlessApplicationRequest CreateSmartClientWindowlessApplication {
            get {
                if (SelectionId.CreateSmartClientWindowlessApplication == d_selectionId) {
                    return ((CreateSmartClientWindowlessApplicationRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateSmartClientWindowlessApplication;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CreateSmartClientApplicationOutOfPanelRequest CreateSmartClientApplicationOutOfPanel {
            get {
                if (SelectionId.CreateSmartClientApplicationOutOfPanel == d_selectionId) {
                    return ((CreateSmartClientApplicationOutOfPanelRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateSmartClientApplicationOutOfPanel;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CreateSmartClientApplicationInPanelRequest CreateSmartClientApplicationInPanel {
            get {
                if (SelectionId.CreateSmartClientApplicationInPanel == d_selectionId) {
                    return ((CreateSmartClientApplicationInPanelRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateSmartClientApplicationInPanel;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CreateSmartClientPropertyRequest CreateSmartClientProperty {
            get {
                if (SelectionId.CreateSmartClientProperty == d_selectionId) {
                    return ((CreateSmartClientPropertyRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CreateSmartClientProperty;
                d_selection   = value;
            }
        }

        /// <summary>
        /// DestroyApplication and SetLogLevel carry a plain string as their payload rather than a
        /// request object.
        /// </summary>
        [XmlIgnore]
        public string DestroyApplication {
            get {
                if (SelectionId.DestroyApplication == d_selectionId) {
                    return ((string)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.DestroyApplication;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public int GetSmartClientVersion {
            get {
                if (SelectionId.GetSmartClientVersion == d_selectionId) {
                    // For the int kinds the setter boxes the value into d_selection and this
                    // getter unboxes it.
                    return ((int)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.GetSmartClientVersion;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public int GetSilverlightVersion {
            get {
                if (SelectionId.GetSilverlightVersion == d_selectionId) {
                    return ((int)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.GetSilverlightVersion;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public CurrentApplicationVersionRequest CurrentApplicationVersion {
            get {
                if (SelectionId.CurrentApplicationVersion == d_selectionId) {
                    return ((CurrentApplicationVersionRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.CurrentApplicationVersion;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public int LoadDevApps {
            get {
                if (SelectionId.LoadDevApps == d_selectionId) {
                    return ((int)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.LoadDevApps;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public RefreshApplicationMetadataRequest RefreshApplicationMetadata {
            get {
                if (SelectionId.RefreshApplicationMetadata == d_selectionId) {
                    return ((RefreshApplicationMetadataRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.RefreshApplicationMetadata;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public GatewayCommandRequest GatewayCommand {
            get {
                if (SelectionId.GatewayCommand == d_selectionId) {
                    return ((GatewayCommandRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.GatewayCommand;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public string SetLogLevel {
            get {
                if (SelectionId.SetLogLevel == d_selectionId) {
                    return ((string)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.SetLogLevel;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public GenerateDebugDumpRequest GenerateDebugDump {
            get {
                if (SelectionId.GenerateDebugDump == d_selectionId) {
                    return ((GenerateDebugDumpRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.GenerateDebugDump;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public ProcessImageByIdRequest ProcessImageById {
            get {
                if (SelectionId.ProcessImageById == d_selectionId) {
                    return ((ProcessImageByIdRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.ProcessImageById;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public ApplicationDestroyed ApplicationDestroyed {
            get {
                if (SelectionId.ApplicationDestroyed == d_selectionId) {
                    return ((ApplicationDestroyed)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.ApplicationDestroyed;
                d_selection   = value;
            }
        }

        [XmlIgnore]
        public SandboxRequest SandboxRequest {
            get {
                if (SelectionId.SandboxRequest == d_selectionId) {
                    return ((SandboxRequest)d_selection);
                }
                throw new System.SystemException("Invalid Selection");
            }
            set {
                d_selectionId = SelectionId.SandboxRequest;
                d_selection   = value;
            }
        }

        /// <summary>
        /// Two requests are equal only when the same kind is selected and their payloads are equal
        /// by the payload's own Equals, or both payloads are null. For example, two LoadDevApps
        /// requests holding 3 and 3 are equal, while 3 and 4 are not.
        /// </summary>
        public override bool Equals(object o) {
            if (!(o is Request)) { return false; }
            Request lhs = this;
            Request rhs = (Request)o;
            // Different kinds are unequal even when the payloads would match, such as the boxed 0
            // that makeSelection gives both GetSmartClientVersion and LoadDevApps.
            if (lhs.d_selectionId != rhs.d_selectionId) { return false; }
            if (null != lhs.d_selection) {
                // Equality goes to the payload type's own Equals, so for request objects it is
                // only as deep as that type makes it.
                return lhs.d_selection.Equals(rhs.d_selection);
            } else {
                return null == rhs.d_selection;
            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    } // class
} // namespace
