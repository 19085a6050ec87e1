/*
 * Holds a request made of a string appCookie and two byte arrays, header and data, as an
 * EncodeableSequence. A codec visits the three fields through an AttributeVisitor and replaces
 * them through an AttributeManipulator. The per-ID switches map IDs 0, 1 and 2 to the cookie,
 * header and data, with metadata from ATTRIBUTE_INFO_ARRAY at the matching index. The constructor
 * and reset run init, which sets an empty cookie and empty arrays. Clone copies the arrays, while
 * Equals and GetHashCode work on array references rather than contents.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas {
public class    ProcessSCMessageRequest
    : EncodeableSequence {
    /// <summary>
    /// Must match the length of ATTRIBUTE_INFO_ARRAY and the cases in each switch: three fields
    /// with IDs and indices 0 to 2.
    /// </summary>
    public const int   NUM_ATTRIBUTES = 3;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;

    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

    /// <summary>
    /// Order must match the ATTRIBUTE_INDEX constants: 0 appCookie, 1 header, 2 data. The two array
    /// entries take an extra (byte)0 argument that the string entry does not.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        new AttributeInfo[] {
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE1,
                    4,
                    "appCookie",
                    false),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE2,
                    0,
                    "header",
                    false,
                    (byte)0),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE3,
                    0,
                    "data",
                    false,
                    (byte)0)
        };

    public const string CLASS_NAME = "ProcessSCMessageRequest";

    private string    d_appCookie;
    /// <summary>
    /// The setters and manipulators store the caller's array reference, so later writes to that
    /// array show through this request.
    /// </summary>
    private byte[]    d_header;
    private byte[]    d_data;

    public ProcessSCMessageRequest(
    ) {
        init();
    }

    /// <summary>
    /// Returns a copy holding this one's cookie and copies of its header and data bytes.
    /// </summary>
    public object Clone(
    ) {
        // MemberwiseClone already copies the cookie reference, which is safe to share as an
        // immutable string. The arrays are then replaced by their own copies; for example, setting
        // copy.header[0] to 9 leaves this instance's header[0] as it was.
        ProcessSCMessageRequest copy = (ProcessSCMessageRequest)this.MemberwiseClone();
        copy.d_header = d_header == null ? null : (byte[])d_header.Clone();
        copy.d_data = d_data == null ? null : (byte[])d_data.Clone();
        return copy;
    }

    public void reset(
    ) {
        init();
    }

    /// <summary>
    /// Returns null for IDs outside 0..2, while the Access and Manipulate methods throw
    /// ArgumentException for the same IDs.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case ATTRIBUTE_ID_ATTRIBUTE3:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            default:
                return null;
        }
    }

    /// <summary>
    /// Visits the cookie, header and data in index order, passing the arrays themselves rather than
    /// copies, and returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_appCookie,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_header,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE2]);
        visitor.visitAttribute(d_data,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE3]);
        return 0;
    }

    /// <summary>
    /// A visitor that receives header or data gets the live array, so any change it makes to the
    /// bytes affects this request.
    /// </summary>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(d_appCookie,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(d_header,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute(d_data,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            default:
                throw new ArgumentException(
                            "Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    /// <summary>
    /// As in ManipulateAttribute, the returned arrays replace header and data after this call.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_appCookie = manip.manipulateAttribute(
                                        d_appCookie,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
        d_header = manip.manipulateAttribute(d_header,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
        d_data = manip.manipulateAttribute(d_data,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
        return 0;
    }

    public int ManipulateAttribute(AttributeManipulator manip,
                                   int                  attributeId) {
        // Each case replaces one field with the manipulator's result and leaves the other two
        // alone.
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1: {
                d_appCookie = manip.manipulateAttribute(
                                      d_appCookie,
                                      ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE2: {
                d_header = manip.manipulateAttribute(
                                       d_header,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE3: {
                d_data = manip.manipulateAttribute(
                                       d_data,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            }
            default:
                // IDs other than 0, 1 or 2 throw, with the ID in the message, such as "Invalid
                // attributeid: 3".
                throw new System.ArgumentException(
                     "Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    public string appCookie {
        set {
            d_appCookie = value;
        }
        get {
            return d_appCookie;
        }
    }

    public byte[] header {
        set {
            d_header = value;
        }
        get {
            return d_header;
        }
    }

    public byte[] data {
        set {
            d_data = value;
        }
        get {
            return d_data;
        }
    }

    public override bool Equals(
    Object o) {
        // Anything that is not a ProcessSCMessageRequest, including null, gives false.
        if (o is ProcessSCMessageRequest) {
            ProcessSCMessageRequest rhs =
                                    (ProcessSCMessageRequest)o;

            // A null appCookie on this instance is not compared and matches any cookie on rhs.
            if (this.d_appCookie != null &&
                !this.d_appCookie.Equals(rhs.d_appCookie)) {
                return false;
            }
            // != on byte[] compares references, so rhs must hold the same array objects; arrays
            // with matching bytes but separate instances count as different.
            if (this.d_header != rhs.d_header) {
                return false;
            }
            if (this.d_data != rhs.d_data) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hash of the header and data array references, consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
        // Worked case: with header null and data null the result is 0 * 31 + 0 = 0. With only data
        // non-null, it is data's reference hash.
        int h = (d_header == null) ? 0 : d_header.GetHashCode();
        return h * 31 + ((d_data == null) ? 0 : d_data.GetHashCode());
    }

    private void init(
    ) {
        d_appCookie = "";
        // Empty arrays rather than null, so header and data are non-null after construction or
        // reset until a setter or manipulator stores null.
        d_header = new byte[0];
        d_data = new byte[0];
    }
}
}
