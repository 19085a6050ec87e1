/*
 * Carries a request made of a string applicationCookie and an integer parentHandle as an
 * EncodeableSequence. A codec reads and writes both fields through AttributeVisitor and
 * AttributeManipulator calls keyed by attribute ID. Every switch maps ID 0 to the cookie and ID 1
 * to the handle, and takes the metadata from ATTRIBUTE_INFO_ARRAY at the matching index. The
 * constructor and reset share init, which sets an empty cookie and a handle of 0. Clone, Equals
 * and GetHashCode all work on these same two fields.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas {
public class    CreatePropertiesWindowRequest
    : EncodeableSequence {
    public const int   NUM_ATTRIBUTES = 2;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>
    /// Order must match the ATTRIBUTE_INDEX constants: index 0 describes applicationCookie and
    /// index 1 describes parentHandle.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
        new AttributeInfo[] {
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE1,
                    4,
                    "applicationCookie",
                    false),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE2,
                    1,
                    "parentHandle",
                    false)
        };

    public const string CLASS_NAME = "CreatePropertiesWindowRequest";

    private string    d_applicationCookie;
    private int       d_parentHandle;

    public CreatePropertiesWindowRequest(
    ) {
        init();
    }

    /// <summary>
    /// Returns a new instance carrying the same applicationCookie and parentHandle.
    /// </summary>
    public object Clone(
    ) {
        // Strings are immutable in .NET, so sharing the cookie reference still gives the copy a
        // value that cannot change under it.
        CreatePropertiesWindowRequest copy = new CreatePropertiesWindowRequest();
        copy.d_applicationCookie = d_applicationCookie;
        copy.d_parentHandle = d_parentHandle;
        return copy;
    }

    public void reset(
    ) {
        init();
    }

    /// <summary>
    /// Returns null for any ID outside 0..1, such as 5, where the Access and Manipulate methods
    /// throw ArgumentException instead.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            default:
                return null;
        }
    }

    /// <summary>
    /// Visits the cookie and then the handle, which is passed by value as an int, and returns 0
    /// once both calls complete.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_applicationCookie,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_parentHandle,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE2]);
        return 0;
    }

    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(d_applicationCookie,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(d_parentHandle,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            default:
                throw new ArgumentException(
                            "Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    /// <summary>
    /// Both fields are reassigned from the manipulator's return values, because neither an int nor
    /// an immutable string can be filled in place.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_applicationCookie = manip.manipulateAttribute(
                                        d_applicationCookie,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
        d_parentHandle = manip.manipulateAttribute(
                                        d_parentHandle,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
        return 0;
    }

    public int ManipulateAttribute(AttributeManipulator manip,
                                   int                  attributeId) {
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1: {
                d_applicationCookie = manip.manipulateAttribute(
                                      d_applicationCookie,
                                      ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            }
            // Same reassignment as in ManipulateAttributes, limited to the handle.
            case ATTRIBUTE_ID_ATTRIBUTE2: {
                d_parentHandle = manip.manipulateAttribute(
                                       d_parentHandle,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            }
            default:
                // Any ID other than 0 or 1 ends here, with the ID in the message; for example, 7
                // gives "Invalid attributeid: 7".
                throw new System.ArgumentException(
                     "Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    public string applicationCookie {
        set {
            d_applicationCookie = value;
        }
        get {
            return d_applicationCookie;
        }
    }

    public int parentHandle {
        set {
            d_parentHandle = value;
        }
        get {
            return d_parentHandle;
        }
    }

    public override bool Equals(
    Object o) {
        if (o is CreatePropertiesWindowRequest) {
            CreatePropertiesWindowRequest rhs =
                                    (CreatePropertiesWindowRequest)o;

            // When this instance's cookie is null, the cookie check is skipped and only the
            // handles decide. A non-null cookie must equal rhs's cookie through string.Equals,
            // which returns false for a null argument.
            if (this.d_applicationCookie != null &&
                !this.d_applicationCookie.Equals(rhs.d_applicationCookie)) {
                return false;
            }
            if (this.d_parentHandle != rhs.d_parentHandle) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses parentHandle only, since Equals may ignore the cookie, so Equal instances hash alike.
    /// </summary>
    public override int GetHashCode() {
        return d_parentHandle.GetHashCode();
    }

    private void init(
    ) {
        // Shared by the constructor and reset, so reset drops both earlier values.
        d_applicationCookie = "";
        d_parentHandle = 0;
    }
}
}
