/*
 * Models a tagged union of sixteen request kinds, holding one selection id and one untyped payload
 * whose runtime type depends on that id: a boxed int, a boxed double, a string, or a nested
 * encodeable request object. makeSelection installs a default payload for an id. After that,
 * accessSelection and manipulateSelection let a codec visit or rewrite the payload by casting it
 * to the type the id implies. The typed properties read the payload only when the id matches, and
 * their setters switch the id and payload together. A new or reset instance is Undefined with a
 * null payload, and for that state both codec methods return -1.
 */
using System;
using System.Xml.Serialization;

using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    public class Request: EncodeableChoice {
        /// <summary>
        /// Per-selection metadata whose array index equals the numeric SelectionId.
        /// lookupSelectionInfo and the codec switches index it that way, so entries must stay in
        /// enum order.
        /// </summary>
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = new AttributeInfo[]{new AttributeInfo(0, 1, "GetLogLevel", false), new AttributeInfo(1, 0, "SetLogLevel", false), new AttributeInfo(2, 0, "WriteLogEntry", false), new AttributeInfo(3, 1, "GetTime", false), new AttributeInfo(4, 0, "SetTime", false), new AttributeInfo(5, 1, "GetHttpProxyPort", false), new AttributeInfo(6, 0, "GetImageById", false), new AttributeInfo(7, 0, "GetImageByIdBulk", false), new AttributeInfo(8, 1, "GetHFNProxyPort", false), new AttributeInfo(9, 4, "DisplayMsg", false), new AttributeInfo(10, 1, "GetProxyInfo", false), new AttributeInfo(11, 1, "GetEnvironmentInfo", false), new AttributeInfo(12, 0, "NotifyCreateOutOfPanelCompletion", false), new AttributeInfo(13, 0, "NotifyLegacyCustomStudyLaunchStatus", false), new AttributeInfo(14, 1, "SubscribeUserLoginEvents", false), new AttributeInfo(15, 0, "NotifyUserLogin", false)};
        public const string CLASS_NAME = "Request";
        /// <summary>
        /// Must equal the length of SELECTION_INFO_ARRAY, because lookupSelectionInfo checks bounds
        /// against this value before indexing.
        /// </summary>
        public const int NUM_SELECTIONS = 16;

        /// <summary>
        /// Tag for d_selection. Every method that writes one of these two fields writes the other
        /// in the same step.
        /// </summary>
        private SelectionId d_selectionId;
        /// <summary>
        /// Holds a boxed int or double, or a string or nested request reference, depending on
        /// d_selectionId. It is null while Undefined, and also after a reference-typed setter is
        /// given null.
        /// </summary>
        private object d_selection;

        /// <summary>
        /// Undefined (-1) means no selection. Every other value doubles as the index into
        /// SELECTION_INFO_ARRAY.
        /// </summary>
        public enum SelectionId {
            Undefined = -1, GetLogLevel = 0, SetLogLevel = 1, WriteLogEntry = 2, GetTime = 3, SetTime = 4, GetHttpProxyPort = 5, GetImageById = 6, GetImageByIdBulk = 7, GetHFNProxyPort = 8, DisplayMsg = 9, GetProxyInfo = 10, GetEnvironmentInfo = 11, NotifyCreateOutOfPanelCompletion = 12, NotifyLegacyCustomStudyLaunchStatus = 13, SubscribeUserLoginEvents = 14, NotifyUserLogin = 15
        }

        public Request() {
            reset();
        }

        /// <summary>
        /// Copies the tag and the payload reference. Boxed numbers and strings cannot change, but a
        /// nested request object such as a LoginEvent is shared by both instances, so edits made
        /// through one are visible through the other.
        /// </summary>
        public object Clone() {
            Request other = new Request();
            other.d_selectionId = this.d_selectionId;
            other.d_selection = this.d_selection;

            return other;
        }

        /// <summary>
        /// Returns to the no-selection state. After this, the typed getters throw and the codec
        /// methods return -1.
        /// </summary>
        public void reset() {
            this.d_selectionId = SelectionId.Undefined;
            this.d_selection = null;
        }

        /// <summary>
        /// Numeric form of the tag, which is -1 when nothing is selected.
        /// </summary>
        public int selectionId() {
            return (int)this.d_selectionId;
        }

        public SelectionId GetSelectionId() {
            return this.d_selectionId;
        }

        /// <summary>
        /// Out-of-range ids, including -1 for Undefined and anything 16 or above, return null
        /// instead of throwing.
        /// </summary>
        public AttributeInfo lookupSelectionInfo(int id) {
            if (id < 0 || id >= NUM_SELECTIONS) {
                return null;
            }
            return SELECTION_INFO_ARRAY[id];
        }

        /// <summary>
        /// Replaces any existing payload with a fresh default for the kind: 0 for the int kinds,
        /// 0.0 for SetTime, an empty string for DisplayMsg, or a new request object. For example,
        /// makeSelection(15) stores a new LoginEvent with both fields 0. An unknown id returns -1
        /// and leaves the current tag and payload untouched.
        /// </summary>
        public int makeSelection(int selectionId) {
            switch ((SelectionId)selectionId) {
                case SelectionId.GetLogLevel:
                    this.d_selectionId = SelectionId.GetLogLevel;
                    // default(Int32) is boxed as an int, so the later (int) unboxing in the
                    // getters and codec switches succeeds. Boxing any other numeric type here
                    // would make those casts throw InvalidCastException.
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.SetLogLevel:
                    this.d_selectionId = SelectionId.SetLogLevel;
                    this.d_selection = new SetLogLevelRequest();
                    break;
                case SelectionId.WriteLogEntry:
                    this.d_selectionId = SelectionId.WriteLogEntry;
                    this.d_selection = new WriteLogEntryRequest();
                    break;
                case SelectionId.GetTime:
                    this.d_selectionId = SelectionId.GetTime;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.SetTime:
                    this.d_selectionId = SelectionId.SetTime;
                    // Boxed as a double to match the (double) unboxing used for SetTime elsewhere.
                    // A boxed int here would fail that cast.
                    this.d_selection = default(Double);
                    break;
                case SelectionId.GetHttpProxyPort:
                    this.d_selectionId = SelectionId.GetHttpProxyPort;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.GetImageById:
                    this.d_selectionId = SelectionId.GetImageById;
                    this.d_selection = new GetImageByIdRequest();
                    break;
                case SelectionId.GetImageByIdBulk:
                    this.d_selectionId = SelectionId.GetImageByIdBulk;
                    this.d_selection = new GetImageByIdBulkRequest();
                    break;
                case SelectionId.GetHFNProxyPort:
                    this.d_selectionId = SelectionId.GetHFNProxyPort;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.DisplayMsg:
                    this.d_selectionId = SelectionId.DisplayMsg;
                    // Starts DisplayMsg as an empty string rather than null.
                    this.d_selection = "";
                    break;
                case SelectionId.GetProxyInfo:
                    this.d_selectionId = SelectionId.GetProxyInfo;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.GetEnvironmentInfo:
                    this.d_selectionId = SelectionId.GetEnvironmentInfo;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.NotifyCreateOutOfPanelCompletion:
                    this.d_selectionId = SelectionId.NotifyCreateOutOfPanelCompletion;
                    this.d_selection = new NotifyCreateOutOfPanelCompletionRequest();
                    break;
                case SelectionId.NotifyLegacyCustomStudyLaunchStatus:
                    this.d_selectionId = SelectionId.NotifyLegacyCustomStudyLaunchStatus;
                    this.d_selection = new NotifyLegacyCustomStudyLaunchStatusRequest();
                    break;
                case SelectionId.SubscribeUserLoginEvents:
                    this.d_selectionId = SelectionId.SubscribeUserLoginEvents;
                    this.d_selection = default(Int32);
                    break;
                case SelectionId.NotifyUserLogin:
                    this.d_selectionId = SelectionId.NotifyUserLogin;
                    this.d_selection = new LoginEvent();
                    break;
                // Reached for -1 and for any number outside 0 to 15. Casting an int to SelectionId
                // does not reject values that have no enum member.
                default:
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Typed overload that turns the -1 result into an ArgumentException, so passing
        /// SelectionId.Undefined throws.
        /// </summary>
        public void makeSelection(SelectionId selectionId) {
            if (makeSelection((int)selectionId) < 0) {
                throw new ArgumentException("Invalid selectionId");
            }
        }

        /// <summary>
        /// Lets a codec write the payload. For int, double and string kinds, the manipulator's
        /// return value replaces d_selection. For request objects the return value is discarded, so
        /// any change must happen inside the object already stored, which makeSelection or a setter
        /// has to supply first.
        /// </summary>
        public int manipulateSelection(AttributeManipulator manip) {
            switch (d_selectionId) {
            case SelectionId.GetLogLevel : {
                // The cast assumes the stored payload has the type its tag implies. A payload of
                // any other type raises InvalidCastException.
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            }
            case SelectionId.SetLogLevel : {
                // The upcast to Encodeable makes the compiler pick the manipulator overload for
                // nested encodeables. d_selection keeps pointing at the same object.
                manip.manipulateAttribute(((Encodeable) (SetLogLevelRequest)d_selection), SELECTION_INFO_ARRAY[1]);
                break;
            }
            case SelectionId.WriteLogEntry : {
                manip.manipulateAttribute(((Encodeable) (WriteLogEntryRequest)d_selection), SELECTION_INFO_ARRAY[2]);
                break;
            }
            case SelectionId.GetTime : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[3]);
                break;
            }
            case SelectionId.SetTime : {
                d_selection = manip.manipulateAttribute((double)d_selection, SELECTION_INFO_ARRAY[4]);
                break;
            }
            case SelectionId.GetHttpProxyPort : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[5]);
                break;
            }
            case SelectionId.GetImageById : {
                manip.manipulateAttribute(((Encodeable) (GetImageByIdRequest)d_selection), SELECTION_INFO_ARRAY[6]);
                break;
            }
            case SelectionId.GetImageByIdBulk : {
                manip.manipulateAttribute(((Encodeable) (GetImageByIdBulkRequest)d_selection), SELECTION_INFO_ARRAY[7]);
                break;
            }
            case SelectionId.GetHFNProxyPort : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[8]);
                break;
            }
            case SelectionId.DisplayMsg : {
                d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[9]);
                break;
            }
            case SelectionId.GetProxyInfo : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[10]);
                break;
            }
            case SelectionId.GetEnvironmentInfo : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[11]);
                break;
            }
            case SelectionId.NotifyCreateOutOfPanelCompletion : {
                manip.manipulateAttribute(((Encodeable) (NotifyCreateOutOfPanelCompletionRequest)d_selection), SELECTION_INFO_ARRAY[12]);
                break;
            }
            case SelectionId.NotifyLegacyCustomStudyLaunchStatus : {
                manip.manipulateAttribute(((Encodeable) (NotifyLegacyCustomStudyLaunchStatusRequest)d_selection), SELECTION_INFO_ARRAY[13]);
                break;
            }
            case SelectionId.SubscribeUserLoginEvents : {
                d_selection = manip.manipulateAttribute((int)d_selection, SELECTION_INFO_ARRAY[14]);
                break;
            }
            case SelectionId.NotifyUserLogin : {
                manip.manipulateAttribute(((Encodeable) (LoginEvent)d_selection), SELECTION_INFO_ARRAY[15]);
                break;
            }
            // Undefined ends up here, and -1 tells the caller that nothing was manipulated.
            default :
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Read-only counterpart of manipulateSelection. It casts the payload according to the tag,
        /// passes it to the visitor with the matching metadata entry, and returns -1 when no
        /// selection has been made.
        /// </summary>
        public int accessSelection(AttributeVisitor visitor) {
            switch (d_selectionId) {
            case SelectionId.GetLogLevel : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[0]);
                break;
            }
            case SelectionId.SetLogLevel : {
                visitor.visitAttribute(((Encodeable) (SetLogLevelRequest)d_selection), SELECTION_INFO_ARRAY[1]);
                break;
            }
            case SelectionId.WriteLogEntry : {
                visitor.visitAttribute(((Encodeable) (WriteLogEntryRequest)d_selection), SELECTION_INFO_ARRAY[2]);
                break;
            }
            case SelectionId.GetTime : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[3]);
                break;
            }
            case SelectionId.SetTime : {
                visitor.visitAttribute((double)d_selection, SELECTION_INFO_ARRAY[4]);
                break;
            }
            case SelectionId.GetHttpProxyPort : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[5]);
                break;
            }
            case SelectionId.GetImageById : {
                visitor.visitAttribute(((Encodeable) (GetImageByIdRequest)d_selection), SELECTION_INFO_ARRAY[6]);
                break;
            }
            case SelectionId.GetImageByIdBulk : {
                visitor.visitAttribute(((Encodeable) (GetImageByIdBulkRequest)d_selection), SELECTION_INFO_ARRAY[7]);
                break;
            }
            case SelectionId.GetHFNProxyPort : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[8]);
                break;
            }
            case SelectionId.DisplayMsg : {
                visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[9]);
                break;
            }
            case SelectionId.GetProxyInfo : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[10]);
                break;
            }
            case SelectionId.GetEnvironmentInfo : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[11]);
                break;
            }
            case SelectionId.NotifyCreateOutOfPanelCompletion : {
                visitor.visitAttribute(((Encodeable) (NotifyCreateOutOfPanelCompletionRequest)d_selection), SELECTION_INFO_ARRAY[12]);
                break;
            }
            case SelectionId.NotifyLegacyCustomStudyLaunchStatus : {
                visitor.visitAttribute(((Encodeable) (NotifyLegacyCustomStudyLaunchStatusRequest)d_selection), SELECTION_INFO_ARRAY[13]);
                break;
            }
            case SelectionId.SubscribeUserLoginEvents : {
                visitor.visitAttribute((int)d_selection, SELECTION_INFO_ARRAY[14]);
                break;
            }
            case SelectionId.NotifyUserLogin : {
                visitor.visitAttribute(((Encodeable) (LoginEvent)d_selection), SELECTION_INFO_ARRAY[15]);
                break;
            }
            default :
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Raw payload with no tag check, so callers need GetSelectionId to know how to cast it.
        /// XmlIgnore keeps XmlSerializer from serializing this and the typed properties below.
        /// </summary>
        [XmlIgnore]
        public object Selection {
            get { return this.d_selection; }
        }

        /// <summary>
        /// Every typed property follows this pattern. The getter returns the payload only when the
        /// tag matches and otherwise throws SystemException. The setter retags and replaces the
        /// payload without needing makeSelection first. For example, after setting GetLogLevel to
        /// 3, reading GetLogLevel returns 3 but reading SetTime throws.
        /// </summary>
        [XmlIgnore]
        public int GetLogLevel {
            get { 
                if (SelectionId.GetLogLevel == this.d_selectionId) {
                    // makeSelection and this setter both store a boxed int for this tag, which is
                    // what this unboxing requires.
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetLogLevel;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public SetLogLevelRequest SetLogLevel {
            get { 
                if (SelectionId.SetLogLevel == this.d_selectionId) {
                    return (SetLogLevelRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.SetLogLevel;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public WriteLogEntryRequest WriteLogEntry {
            get { 
                if (SelectionId.WriteLogEntry == this.d_selectionId) {
                    return (WriteLogEntryRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.WriteLogEntry;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int GetTime {
            get { 
                if (SelectionId.GetTime == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetTime;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// The setter boxes a double, which is exactly the type the getter's unboxing needs.
        /// </summary>
        [XmlIgnore]
        public double SetTime {
            get { 
                if (SelectionId.SetTime == this.d_selectionId) {
                    return (double)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.SetTime;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int GetHttpProxyPort {
            get { 
                if (SelectionId.GetHttpProxyPort == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetHttpProxyPort;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public GetImageByIdRequest GetImageById {
            get { 
                if (SelectionId.GetImageById == this.d_selectionId) {
                    return (GetImageByIdRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetImageById;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public GetImageByIdBulkRequest GetImageByIdBulk {
            get { 
                if (SelectionId.GetImageByIdBulk == this.d_selectionId) {
                    return (GetImageByIdBulkRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetImageByIdBulk;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int GetHFNProxyPort {
            get { 
                if (SelectionId.GetHFNProxyPort == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetHFNProxyPort;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Unlike makeSelection, which stores an empty string, this setter accepts null, and the
        /// getter then returns null.
        /// </summary>
        [XmlIgnore]
        public string DisplayMsg {
            get { 
                if (SelectionId.DisplayMsg == this.d_selectionId) {
                    return (string)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.DisplayMsg;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int GetProxyInfo {
            get { 
                if (SelectionId.GetProxyInfo == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetProxyInfo;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int GetEnvironmentInfo {
            get { 
                if (SelectionId.GetEnvironmentInfo == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.GetEnvironmentInfo;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public NotifyCreateOutOfPanelCompletionRequest NotifyCreateOutOfPanelCompletion {
            get { 
                if (SelectionId.NotifyCreateOutOfPanelCompletion == this.d_selectionId) {
                    return (NotifyCreateOutOfPanelCompletionRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.NotifyCreateOutOfPanelCompletion;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public NotifyLegacyCustomStudyLaunchStatusRequest NotifyLegacyCustomStudyLaunchStatus {
            get { 
                if (SelectionId.NotifyLegacyCustomStudyLaunchStatus == this.d_selectionId) {
                    return (NotifyLegacyCustomStudyLaunchStatusRequest)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.NotifyLegacyCustomStudyLaunchStatus;
                this.d_selection = value;
            }
        }

        [XmlIgnore]
        public int SubscribeUserLoginEvents {
            get { 
                if (SelectionId.SubscribeUserLoginEvents == this.d_selectionId) {
                    return (int)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.SubscribeUserLoginEvents;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's LoginEvent itself rather than a copy, so later edits to
        /// that object show through this request.
        /// </summary>
        [XmlIgnore]
        public LoginEvent NotifyUserLogin {
            get { 
                if (SelectionId.NotifyUserLogin == this.d_selectionId) {
                    return (LoginEvent)this.d_selection;
                }
                else {
                    throw new System.SystemException("Invalid Selection");
                }
            }
            set { 
                this.d_selectionId = SelectionId.NotifyUserLogin;
                this.d_selection = value;
            }
        }

        /// <summary>
        /// Two requests are equal when their tags match and their payloads are equal by the
        /// payload's own Equals. Boxed ints compare by value, and a LoginEvent compares field by
        /// field. Two Undefined requests with null payloads are equal.
        /// </summary>
        public override bool Equals(object o) {
            if (this == o) {
                return true;
            }
            if (!(o is Request)) {
                return false;
            }
            
            Request rhs = (Request)o;
            if (this.d_selectionId != rhs.d_selectionId) {
                return false;
            }

            // Only this side's payload is checked for null. A null rhs payload reaches Equals,
            // which returns false for null with int, double, string and LoginEvent payloads.
            if (this.d_selection != null) {
                return this.d_selection.Equals(rhs.d_selection);
            }
            return rhs.d_selection == null;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
