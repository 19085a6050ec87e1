using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor;
using PrideMex.Hosting.Service.ScHostingService.Msg;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
    /// EncodeableSequence class for the Service element: {
    ///   name: InititializeRequest
    ///   version: 1.0
    ///   schema: xsd//mktdata/ScHostingService.xsd
    ///   resource-name: 
    ///   namespace: 
    ///   package name: 
    /// }
    /// </summary>
    public class InititializeRequest: EncodeableSequence, ICloneable {
    /// <summary>
    /// Number of attributes in this sequence
    /// </summary>
    public const int NUM_ATTRIBUTES = 11;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE1 – index for attribute object: secureProxyPort
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE2 – index for attribute object: term_sn
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE3 – index for attribute object: term_sid
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE4 – index for attribute object: term_sidInstance
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE5 – index for attribute object: term_firmId
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE6 – index for attribute object: user_uuid
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE7 – index for attribute object: user_firmId
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 6;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE8 – index for attribute object: user_sid
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE8 = 7;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE9 – index for attribute object: user_sidInstance
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE9 = 8;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE10 – index for attribute object: wintrv_pid
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE10 = 9;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE11 – index for attribute object: useHfnProxy
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE11 = 10;
    /// <summary>
    /// Array of SequenceAttributeInfo for each element of this EncodeableSequence
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
		new AttributeInfo(0, 1, "secureProxyPort", false),
		new AttributeInfo(1, 1, "term_sn", false),
		new AttributeInfo(2, 1, "term_sid", false),
		new AttributeInfo(3, 1, "term_sidInstance", false),
		new AttributeInfo(4, 1, "term_firmId", false),
		new AttributeInfo(5, 1, "user_uuid", false),
		new AttributeInfo(6, 1, "user_firmId", false),
		new AttributeInfo(7, 1, "user_sid", false),
		new AttributeInfo(8, 1, "user_sidInstance", false),
		new AttributeInfo(9, 1, "wintrv_pid", false),
		new AttributeInfo(10, 0, "useHfnProxy", false)};
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE1 – AttributeID for attribute object: secureProxyPort
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE2 – AttributeID for attribute object: term_sn
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE3 – AttributeID for attribute object: term_sid
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE4 – AttributeID for attribute object: term_sidInstance
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE5 – AttributeID for attribute object: term_firmId
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE6 – AttributeID for attribute object: user_uuid
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE7 – AttributeID for attribute object: user_firmId
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE7 = 6;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE8 – AttributeID for attribute object: user_sid
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE8 = 7;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE9 – AttributeID for attribute object: user_sidInstance
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE9 = 8;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE10 – AttributeID for attribute object: wintrv_pid
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE10 = 9;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE11 – AttributeID for attribute object: useHfnProxy
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE11 = 10;
    /// <summary>
    /// The name of the class, for reference
    /// </summary>
    public const string CLASS_NAME = "InititializeRequest";
    private int d_secureProxyPort;
    private int d_term_sn;
    private int d_term_sid;
    private int d_term_sidInstance;
    private int d_term_firmId;
    private int d_user_uuid;
    private int d_user_firmId;
    private int d_user_sid;
    private int d_user_sidInstance;
    private int d_wintrv_pid;
    private bool d_useHfnProxy;
    /// <summary>
    /// Construct and initialize an empty EncodeableSequence object.
    /// </summary>
    public InititializeRequest() {
        init();
    }
    /// <summary>
    /// Create a new, empty EncodeableSequence object of this type.
    /// </summary>
    public object Clone() {
        // Field values are not carried over; the returned instance goes through the constructor
        // and so holds only the values init sets.
        return new InititializeRequest();
    }
    /// <summary>
    /// reset this EncodeableSequence for re-use
    /// </summary>
    public void reset() {
        // Calling init again gives a reused instance the same state as a freshly constructed one,
        // so no value from an earlier message survives a reset.
        init();
    }
    /// <summary>
    /// lookup an Attribute by id
    /// </summary>
    /// <param name="id"> id of Attribute to look for. </param>
    public AttributeInfo LookupAttributeInfo(int id) {
        // Ids and indices happen to share the values 0 to 10, but lookups still go through this
        // switch so the two numbering schemes can differ without touching callers.
        switch(id) {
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
        }
        // An unknown id, including a negative one or 11 and above, yields null here, whereas
        // AccessAttribute and ManipulateAttribute throw for the same id.
        return null;
    }
    /// <summary>
    ///  Invoke the given visitor on all attributes in the correct order 
    /// </summary>
    /// <param name="visitor"> visitor to call back on for each Attribute. </param>
    /// <returns> status code (0 for success) </returns>
    public int AccessAttributes(AttributeVisitor visitor) {
        // Attributes are visited in index order 0 to 10; ManipulateAttributes walks the same
        // order, and the two must stay aligned.
        visitor.visitAttribute(d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_term_sn, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
        visitor.visitAttribute(d_term_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
        visitor.visitAttribute(d_term_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
        visitor.visitAttribute(d_term_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
        visitor.visitAttribute(d_user_uuid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
        visitor.visitAttribute(d_user_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
        visitor.visitAttribute(d_user_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
        visitor.visitAttribute(d_user_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
        visitor.visitAttribute(d_wintrv_pid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
        visitor.visitAttribute(d_useHfnProxy, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
        // Always 0; an exception from the visitor propagates and leaves the remaining attributes
        // unvisited.
        return 0;
    }
    /// <summary>
    ///  Invoke the given visitor on the specified attribute 
    /// </summary>
    /// <param name="visitor"> visitor to call back on. </param>
    /// <param name="attributeId"> id of attribute to search for. </param>
    /// <returns>  status code (0 for success) </returns>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        // An id outside 0 to 10 reaches the default branch and throws before the visitor is
        // called.
        switch(attributeId) {
            case (ATTRIBUTE_ID_ATTRIBUTE1):
                visitor.visitAttribute(d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE2):
                visitor.visitAttribute(d_term_sn, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE3):
                visitor.visitAttribute(d_term_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE4):
                visitor.visitAttribute(d_term_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE5):
                visitor.visitAttribute(d_term_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE6):
                visitor.visitAttribute(d_user_uuid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE7):
                visitor.visitAttribute(d_user_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE8):
                visitor.visitAttribute(d_user_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE9):
                visitor.visitAttribute(d_user_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE10):
                visitor.visitAttribute(d_wintrv_pid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE11):
                visitor.visitAttribute(d_useHfnProxy, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                break;
            default:
                // The message carries the rejected id so the failing caller can be traced.
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    /// <summary>
    /// Invoke the supplied manipulator on all attributes
    /// </summary>
    /// <param name="manip"> the manipulator to invoke for each Attribute. </param>
    /// <returns> status code (0 for success) </returns>
    public int ManipulateAttributes(AttributeManipulator manip) {
        // Each field is overwritten with whatever the manipulator returns, so a manipulator that
        // only reads must hand back the value it was given. If a call throws, the fields before it
        // already hold their new values and the rest keep their old ones.
        d_secureProxyPort=manip.manipulateAttribute(d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
        d_term_sn=manip.manipulateAttribute(d_term_sn, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
        d_term_sid=manip.manipulateAttribute(d_term_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
        d_term_sidInstance=manip.manipulateAttribute(d_term_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
        d_term_firmId=manip.manipulateAttribute(d_term_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
        d_user_uuid=manip.manipulateAttribute(d_user_uuid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
        d_user_firmId=manip.manipulateAttribute(d_user_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
        d_user_sid=manip.manipulateAttribute(d_user_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
        d_user_sidInstance=manip.manipulateAttribute(d_user_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
        d_wintrv_pid=manip.manipulateAttribute(d_wintrv_pid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
        d_useHfnProxy=manip.manipulateAttribute(d_useHfnProxy, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
        // Always 0; failure is signalled only by an exception from the manipulator.
        return 0;
    }
    /// <summary>
    /// Manipulate the given index
    /// </summary>
    /// <param name="manip"> manipulator to call back on. </param>
    /// <param name="attributeId"> ID of the to Attribute to manipulate. </param>
    /// <returns> status code (0 for success) </returns>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId) {
        // An unknown id throws in the default branch before any field is touched.
        switch(attributeId) {
            case (ATTRIBUTE_ID_ATTRIBUTE1):
                d_secureProxyPort=manip.manipulateAttribute(d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE2):
                d_term_sn=manip.manipulateAttribute(d_term_sn, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE3):
                d_term_sid=manip.manipulateAttribute(d_term_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE4):
                d_term_sidInstance=manip.manipulateAttribute(d_term_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE5):
                d_term_firmId=manip.manipulateAttribute(d_term_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE6):
                d_user_uuid=manip.manipulateAttribute(d_user_uuid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE7):
                d_user_firmId=manip.manipulateAttribute(d_user_firmId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE8):
                d_user_sid=manip.manipulateAttribute(d_user_sid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE8]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE9):
                d_user_sidInstance=manip.manipulateAttribute(d_user_sidInstance, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE9]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE10):
                d_wintrv_pid=manip.manipulateAttribute(d_wintrv_pid, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE10]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE11):
                d_useHfnProxy=manip.manipulateAttribute(d_useHfnProxy, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE11]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    /// <summary>
    /// Access secureProxyPort - object of class int
    /// </summary>
    public int secureProxyPort{
        get{
            return d_secureProxyPort;
        }
        set{
            // Stored as given, with no range check; the same holds for every int setter below.
            d_secureProxyPort=value;
        }
    }
    /// <summary>
    /// Access term_sn - object of class int
    /// </summary>
    public int term_sn{
        get{
            return d_term_sn;
        }
        set{
            d_term_sn=value;
        }
    }
    /// <summary>
    /// Access term_sid - object of class int
    /// </summary>
    public int term_sid{
        get{
            return d_term_sid;
        }
        set{
            d_term_sid=value;
        }
    }
    /// <summary>
    /// Access term_sidInstance - object of class int
    /// </summary>
    public int term_sidInstance{
        get{
            return d_term_sidInstance;
        }
        set{
            d_term_sidInstance=value;
        }
    }
    /// <summary>
    /// Access term_firmId - object of class int
    /// </summary>
    public int term_firmId{
        get{
            return d_term_firmId;
        }
        set{
            d_term_firmId=value;
        }
    }
    /// <summary>
    /// Access user_uuid - object of class int
    /// </summary>
    public int user_uuid{
        get{
            return d_user_uuid;
        }
        set{
            d_user_uuid=value;
        }
    }
    /// <summary>
    /// Access user_firmId - object of class int
    /// </summary>
    public int user_firmId{
        get{
            return d_user_firmId;
        }
        set{
            d_user_firmId=value;
        }
    }
    /// <summary>
    /// Access user_sid - object of class int
    /// </summary>
    public int user_sid{
        get{
            return d_user_sid;
        }
        set{
            d_user_sid=value;
        }
    }
    /// <summary>
    /// Access user_sidInstance - object of class int
    /// </summary>
    public int user_sidInstance{
        get{
            return d_user_sidInstance;
        }
        set{
            d_user_sidInstance=value;
        }
    }
    /// <summary>
    /// Access wintrv_pid - object of class int
    /// </summary>
    public int wintrv_pid{
        get{
            return d_wintrv_pid;
        }
        set{
            d_wintrv_pid=value;
        }
    }
    /// <summary>
    /// Access useHfnProxy - object of class bool
    /// </summary>
    public bool useHfnProxy{
        get{
            return d_useHfnProxy;
        }
        set{
            d_useHfnProxy=value;
        }
    }
    /// <summary>
    /// Override equals so that objects will compare using values.
    /// </summary>
    public override bool Equals (object o) {
        // A null argument fails the type test, so Equals(null) is false; an instance of a derived
        // type passes it and is compared on these fields alone.
        if(o is InititializeRequest) {
            InititializeRequest other =(InititializeRequest) o;
            // Every one of the eleven fields takes part; a field added to the class must also be
            // compared here or equal-looking messages will differ only in unchecked data.
            if (d_secureProxyPort!=other.d_secureProxyPort) 
                return false;
            if (d_term_sn!=other.d_term_sn) 
                return false;
            if (d_term_sid!=other.d_term_sid) 
                return false;
            if (d_term_sidInstance!=other.d_term_sidInstance) 
                return false;
            if (d_term_firmId!=other.d_term_firmId) 
                return false;
            if (d_user_uuid!=other.d_user_uuid) 
                return false;
            if (d_user_firmId!=other.d_user_firmId) 
                return false;
            if (d_user_sid!=other.d_user_sid) 
                return false;
            if (d_user_sidInstance!=other.d_user_sidInstance) 
                return false;
            if (d_wintrv_pid!=other.d_wintrv_pid) 
                return false;
            if (d_useHfnProxy!=other.d_useHfnProxy) 
                return false;
            // Reached only when all fields, including the bool, match.
            return true;
        }
        return false;
    }
    /// <summary>
    /// Pass back the default hashcode.
    /// </summary>
    public override int GetHashCode () {
        return base.GetHashCode();
    }
    private void init () {
        // A new instance would already hold these defaults; the explicit assignments matter for
        // reset, which must wipe values left from earlier use.
        d_secureProxyPort=0;
        d_term_sn=0;
        d_term_sid=0;
        d_term_sidInstance=0;
        d_term_firmId=0;
        d_user_uuid=0;
        d_user_firmId=0;
        d_user_sid=0;
        d_user_sidInstance=0;
        d_wintrv_pid=0;
        // False is the reset value for the only non-int attribute.
        d_useHfnProxy=false;
    }
    }
    /// <summary>
    /// EncodeableSequence class for the Service element: {
    ///   name: Message
    ///   version: 1.0
    ///   schema: xsd//mktdata/ScHostingService.xsd
    ///   resource-name: 
    ///   namespace: 
    ///   package name: 
    /// }
    /// </summary>
    public class Message: EncodeableSequence, ICloneable {
    /// <summary>
    /// Number of attributes in this sequence
    /// </summary>
    public const int NUM_ATTRIBUTES = 2;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE1 – index for attribute object: header
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    /// <summary>
    /// ATTRIBUTE_INDEX_ATTRIBUTE2 – index for attribute object: body
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    /// <summary>
    /// Array of SequenceAttributeInfo for each element of this EncodeableSequence
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
		new AttributeInfo(0, 0, "header", false, (byte)0),
		new AttributeInfo(1, 0, "body", false, (byte)0)};
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE1 – AttributeID for attribute object: header
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    /// <summary>
    /// ATTRIBUTE_ID_ATTRIBUTE2 – AttributeID for attribute object: body
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    /// <summary>
    /// The name of the class, for reference
    /// </summary>
    public const string CLASS_NAME = "Message";
    /// <summary>
    /// Construction and reset leave this non-null, but the setter may store null.
    /// </summary>
    private byte[] d_header;
    private byte[] d_body;
    /// <summary>
    /// Construct and initialize an empty EncodeableSequence object.
    /// </summary>
    public Message() {
        // Both arrays start empty rather than null, so a fresh message can be visited without a
        // null check.
        init();
    }
    /// <summary>
    /// Create a new, empty EncodeableSequence object of this type.
    /// </summary>
    public object Clone() {
        return new Message();
    }
    /// <summary>
    /// reset this EncodeableSequence for re-use
    /// </summary>
    public void reset() {
        init();
    }
    /// <summary>
    /// lookup an Attribute by id
    /// </summary>
    /// <param name="id"> id of Attribute to look for. </param>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch(id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
        }
        return null;
    }
    /// <summary>
    ///  Invoke the given visitor on all attributes in the correct order 
    /// </summary>
    /// <param name="visitor"> visitor to call back on for each Attribute. </param>
    /// <returns> status code (0 for success) </returns>
    public int AccessAttributes(AttributeVisitor visitor) {
        // Header is visited before body; ManipulateAttributes uses the same order.
        visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
        return 0;
    }
    /// <summary>
    ///  Invoke the given visitor on the specified attribute 
    /// </summary>
    /// <param name="visitor"> visitor to call back on. </param>
    /// <param name="attributeId"> id of attribute to search for. </param>
    /// <returns>  status code (0 for success) </returns>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch(attributeId) {
            case (ATTRIBUTE_ID_ATTRIBUTE1):
                visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE2):
                visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    /// <summary>
    /// Invoke the supplied manipulator on all attributes
    /// </summary>
    /// <param name="manip"> the manipulator to invoke for each Attribute. </param>
    /// <returns> status code (0 for success) </returns>
    public int ManipulateAttributes(AttributeManipulator manip) {
        // The returned array replaces the stored reference, so a manipulator may return a new
        // array of any length, or the same one to leave the field unchanged. If the header call
        // throws, the body is not processed.
        d_header=manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
        d_body=manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
        return 0;
    }
    /// <summary>
    /// Manipulate the given index
    /// </summary>
    /// <param name="manip"> manipulator to call back on. </param>
    /// <param name="attributeId"> ID of the to Attribute to manipulate. </param>
    /// <returns> status code (0 for success) </returns>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId) {
        // An id other than 0 or 1 throws before either array is touched.
        switch(attributeId) {
            case (ATTRIBUTE_ID_ATTRIBUTE1):
                d_header=manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case (ATTRIBUTE_ID_ATTRIBUTE2):
                d_body=manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    /// <summary>
    /// Access header - object of class byte[]
    /// </summary>
    public byte[] header{
        get{
            // This is the stored array itself, not a copy; writing into it changes this message
            // and the result of Equals.
            return d_header;
        }
        set{
            // Only the reference is kept, so later changes the caller makes to the array show up
            // in this message. Null is accepted and kept as is.
            d_header=value;
        }
    }
    /// <summary>
    /// Access body - object of class byte[]
    /// </summary>
    public byte[] body{
        get{
            return d_body;
        }
        set{
            d_body=value;
        }
    }
    /// <summary>
    /// Override equals so that objects will compare using values.
    /// </summary>
    public override bool Equals (object o) {
        if(o is Message) {
            Message other =(Message) o;
            // The structural comparer compares the arrays element by element, so two distinct
            // arrays with the same bytes are equal. Two nulls are equal, but null and an empty
            // array are not.
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(d_header, other.d_header)) 
                return false;
            // Checked only after the headers match; a header mismatch returns before the bodies
            // are read.
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(d_body, other.d_body)) 
                return false;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Pass back the default hashcode.
    /// </summary>
    public override int GetHashCode () {
        return base.GetHashCode();
    }
    private void init () {
        // Fresh arrays are allocated instead of clearing the old ones, so an array obtained from
        // the header or body getter before a reset keeps its contents.
        d_header=new byte[0];
        d_body=new byte[0];
    }
    }
}
