/*
 * Holds a request made of a string applicationCookie and a nested CreateAppArgs as an
 * EncodeableSequence. A codec reads the fields through an AttributeVisitor and fills them through
 * an AttributeManipulator. Each per-attribute method maps an attribute ID to its field with a
 * switch, and takes the field's metadata from ATTRIBUTE_INFO_ARRAY at the matching index. The
 * constructor and reset both run init, so a new or reset instance starts with an empty cookie and
 * a fresh CreateAppArgs instead of nulls.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas {
public class    CreateAppCommunicationComponentRequest
    : EncodeableSequence {
    /// <summary>
    /// IDs and indices have equal values here, but every lookup goes through the ID switches, so
    /// changing an ID means updating each switch.
    /// </summary>
    public const int   NUM_ATTRIBUTES = 2;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>
    /// Entry order must match the ATTRIBUTE_INDEX constants, because every method indexes this
    /// array by them: entry 0 describes applicationCookie and entry 1 describes appArgs.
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
                    0,
                    "appArgs",
                    false)
        };

    public const string CLASS_NAME = "CreateAppCommunicationComponentRequest";

    private string    d_applicationCookie;
    private CreateAppArgs    d_appArgs;

    public CreateAppCommunicationComponentRequest(
    ) {
        init();
    }

    /// <summary>
    /// Builds a new default instance through the constructor, so the copy holds an empty cookie and
    /// a fresh CreateAppArgs rather than this instance's values.
    /// </summary>
    public object Clone(
    ) {
        return new CreateAppCommunicationComponentRequest();
    }

    public void reset(
    ) {
        init();
    }

    /// <summary>
    /// Unknown IDs give null here rather than an exception; for example, id 2 returns null, while
    /// AccessAttribute with id 2 throws ArgumentException.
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
    /// Visits the cookie and then appArgs, in array order, ignores what the visitor returns, and
    /// returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_applicationCookie,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_appArgs,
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
                visitor.visitAttribute(d_appArgs,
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
    /// The cookie is replaced by the manipulator's return value, but appArgs is passed as an object
    /// and not reassigned, so the manipulator works on the existing instance. Unlike
    /// ManipulateAttribute, this method does not create appArgs first when it is null.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_applicationCookie = manip.manipulateAttribute(
                                        d_applicationCookie,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
        manip.manipulateAttribute(d_appArgs,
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
            case ATTRIBUTE_ID_ATTRIBUTE2: {
                // A setter may have stored null, so an object is created here to give the
                // manipulator something to fill.
                if (d_appArgs == null) {
                    d_appArgs = new CreateAppArgs();
                }
                manip.manipulateAttribute(
                                       d_appArgs,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            }
            default:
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

    public CreateAppArgs appArgs {
        set {
            d_appArgs = value;
        }
        get {
            return d_appArgs;
        }
    }

    public override bool Equals(
    Object o) {
        // A field that is null on this instance is not compared and matches any value on rhs; a
        // non-null field must match rhs through its own Equals.
        if (o is CreateAppCommunicationComponentRequest) {
            CreateAppCommunicationComponentRequest rhs =
                                    (CreateAppCommunicationComponentRequest)o;

            if (this.d_applicationCookie != null &&
                !this.d_applicationCookie.Equals(rhs.d_applicationCookie)) {
                return false;
            }
            if (this.d_appArgs != null &&
                !this.d_appArgs.Equals(rhs.d_appArgs)) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the base class hash, not one computed from the cookie or appArgs.
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode();
    }

    private void init(
    ) {
        // Each call creates a new CreateAppArgs, so a reset instance holds no nested object from
        // earlier use.
        d_applicationCookie = "";
        d_appArgs = new CreateAppArgs();
    }
}
}
