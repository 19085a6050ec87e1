/*
 * Message body types for setting a log level and writing a log entry, each described to the codec
 * library through attribute metadata. ATTRIBUTE_INFO_ARRAY lists each field by id. The Access
 * methods pass field values to a visitor, and the Manipulate methods store whatever the
 * manipulator returns back into the fields. The ids 0, 1 and 2 tie each array entry to one field,
 * so the switch cases, the array order and the field order must stay in step when a field is
 * added.
 */
namespace PrideMex.Hosting.Service.WintrvService.Msg {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>
/// Two integer fields, both 0 after construction or reset.
/// </summary>
public class SetLogLevelRequest : EncodeableSequence, Encodeable, ICloneable {
    public SetLogLevelRequest() {
        init();
    }

    public Object Clone() {
        return new SetLogLevelRequest();
    }

    /// <summary>
    /// Returns both fields to 0 through init, the same state as a new instance.
    /// </summary>
    public void reset() {
        init();
    }

    // ATTRIBUTE INFO
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
        new AttributeInfo(0,
                          1,
                          "category",
                          false),
        new AttributeInfo(1,
                          1,
                          "logLevel",
                          false)
    };

    /// <summary>
    /// The id equals the array index. An unknown id returns null here, whereas AccessAttribute and
    /// ManipulateAttribute throw for one.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch (id) {
            case (0) :
                return ATTRIBUTE_INFO_ARRAY[0];
            case (1) :
                return ATTRIBUTE_INFO_ARRAY[1];
            default :
                return null;
        }
    }

    /// <summary>
    /// Visits the fields in id order, category then logLevel, and always returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
        visitor.visitAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
        
        return 0;
    }
    
    /// <summary>
    /// Visits one field. Any id other than 0 or 1 throws ArgumentException.
    /// </summary>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch (attributeId) {
            case (0):
                visitor.visitAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case (1):
                visitor.visitAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    
    /// <summary>
    /// Each field is overwritten with the manipulator's return value, so a manipulator that only
    /// reads must hand back the value it was given.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_category =
                manip.manipulateAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
        d_logLevel =
                manip.manipulateAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
        return 0;
    }
    
    /// <summary>
    /// Single-field form of ManipulateAttributes, with the same ArgumentException for ids other
    /// than 0 and 1.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip,
                                  int attributeId) {
        switch (attributeId) {
            case (0):
                d_category = 
                    manip.manipulateAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case (1):
                d_logLevel = 
                    manip.manipulateAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    // ATTRIBUTE ACCESSORS
    public int category {
        get { return d_category; }
        set { d_category = value; }
    }

    public int logLevel {
        get { return d_logLevel; }
        set { d_logLevel = value; }
    }

    // ATTRIBUTE INDICES
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    /// <summary>
    /// Index and id are equal for each attribute, so either constant selects the same
    /// ATTRIBUTE_INFO_ARRAY entry.
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    // ATTRIBUTE IDS
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    // CONSTANTS
    public const int NUM_ATTRIBUTES = 2;
    public const String CLASS_NAME = "SetLogLevelRequest";

    /// <summary>
    /// Compares both integers by value. Any object of another type, including null, gives false.
    /// </summary>
    public override bool Equals(Object o) {
        if (o is SetLogLevelRequest) {
            var temp = (SetLogLevelRequest) o;
            if (d_category != temp.d_category) return false;
            if (d_logLevel != temp.d_logLevel) return false;
            return true;
        }
        return false;
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }

    // PRIVATE METHODS
    private void init() {
        // Defaults are 0 for both fields.
        d_category = 0;
        d_logLevel = 0;
    }
    // INSTANCE VARIABLES
    private int d_category;
    private int d_logLevel;
};

/// <summary>
/// Adds a string message as attribute 2 to the category and log level fields.
/// </summary>
public class WriteLogEntryRequest : EncodeableSequence, Encodeable, ICloneable {
    public WriteLogEntryRequest() {
        init();
    }

    public Object Clone() {
        return new WriteLogEntryRequest();
    }

    public void reset() {
        init();
    }

    // ATTRIBUTE INFO
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[] {
        new AttributeInfo(0,
                          1,
                          "category",
                          false),
        new AttributeInfo(1,
                          1,
                          "logLevel",
                          false),
        new AttributeInfo(2,
                          4,
                          "message",
                          false)
    };

    /// <summary>
    /// Ids 0 to 2 map to the same array index. Any other id returns null.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch (id) {
            case (0) :
                return ATTRIBUTE_INFO_ARRAY[0];
            case (1) :
                return ATTRIBUTE_INFO_ARRAY[1];
            case (2) :
                return ATTRIBUTE_INFO_ARRAY[2];
            default :
                return null;
        }
    }

    /// <summary>
    /// Visits category, logLevel and then message, always returning 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
        visitor.visitAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
        visitor.visitAttribute(d_message, ATTRIBUTE_INFO_ARRAY[2]);
        
        return 0;
    }
    
    /// <summary>
    /// Visits one field by id. Ids outside 0 to 2 throw ArgumentException.
    /// </summary>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch (attributeId) {
            case (0):
                visitor.visitAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case (1):
                visitor.visitAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case (2):
                visitor.visitAttribute(d_message, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            default:
                throw new ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }
    
    /// <summary>
    /// The message is replaced by the manipulator's result like the integer fields, so the
    /// manipulator decides whether it may become null.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_category =
                manip.manipulateAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
        d_logLevel =
                manip.manipulateAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
        d_message =
                manip.manipulateAttribute(d_message, ATTRIBUTE_INFO_ARRAY[2]);
        return 0;
    }
    
    /// <summary>
    /// Single-field form of ManipulateAttributes for ids 0 to 2. Other ids throw ArgumentException.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip,
                                  int attributeId) {
        switch (attributeId) {
            case (0):
                d_category = 
                    manip.manipulateAttribute(d_category, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case (1):
                d_logLevel = 
                    manip.manipulateAttribute(d_logLevel, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case (2):
                d_message = 
                    manip.manipulateAttribute(d_message, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            default:
                throw new ArgumentException("Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    // ATTRIBUTE ACCESSORS
    public int category {
        get { return d_category; }
        set { d_category = value; }
    }

    public int logLevel {
        get { return d_logLevel; }
        set { d_logLevel = value; }
    }

    /// <summary>
    /// The setter accepts any value, including null.
    /// </summary>
    public String message {
        get { return d_message; }
        set { d_message = value;}
    }

    // ATTRIBUTE INDICES
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;

    // ATTRIBUTE IDS
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

    // CONSTANTS
    public const int NUM_ATTRIBUTES = 3;
    public const String CLASS_NAME = "WriteLogEntryRequest";

    /// <summary>
    /// Compares category and log level by value and the message with string Equals. An object of
    /// another type gives false.
    /// </summary>
    public override bool Equals(Object o) {
        if (o is WriteLogEntryRequest) {
            var temp = (WriteLogEntryRequest) o;
            if (d_category != temp.d_category) return false;
            if (d_logLevel != temp.d_logLevel) return false;
            if (d_message != null && !d_message.Equals(temp.d_message)) return false;
            return true;
        }
        return false;
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }

    // PRIVATE METHODS
    private void init() {
        // The message starts as an empty string rather than null, so a new instance has a string
        // to encode.
        d_category = 0;
        d_logLevel = 0;
        d_message = "";
    }
    // INSTANCE VARIABLES
    private int d_category;
    private int d_logLevel;
    private String d_message;
};
}
