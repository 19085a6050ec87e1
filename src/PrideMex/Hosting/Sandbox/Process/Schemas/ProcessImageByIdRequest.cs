/*
 * Holds a five-field request as an EncodeableSequence: a string appCookie, integer imageId and
 * cookie, and string imagePath and errorMessage. A codec walks the fields through an
 * AttributeVisitor and writes them back through an AttributeManipulator. Each per-ID switch maps
 * IDs 0 to 4 to the fields in that order and takes the metadata from ATTRIBUTE_INFO_ARRAY at the
 * matching index. The constructor and reset both run init, which sets every string to empty and
 * every integer to 0. Equals compares the fields in declaration order and returns false at the
 * first mismatch.
 */
using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas {
public class    ProcessImageByIdRequest
    : EncodeableSequence {
    /// <summary>
    /// Must equal the length of ATTRIBUTE_INFO_ARRAY and the number of cases in each switch; adding
    /// a field means extending all of them together.
    /// </summary>
    public const int   NUM_ATTRIBUTES = 5;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
    public const int   ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;

    /// <summary>
    /// IDs share their values with the index constants, but callers pass IDs, and the switches turn
    /// them into indices.
    /// </summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
    public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
    public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;

    /// <summary>
    /// Entry positions must match the ATTRIBUTE_INDEX constants: 0 appCookie, 1 imageId, 2 cookie,
    /// 3 imagePath, 4 errorMessage. The names are the ones visitors and manipulators receive in the
    /// metadata.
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
                    1,
                    "imageId",
                    false),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE3,
                    1,
                    "cookie",
                    false),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE4,
                    4,
                    "imagePath",
                    false),
            new AttributeInfo(
                    ATTRIBUTE_ID_ATTRIBUTE5,
                    4,
                    "errorMessage",
                    false)
        };

    public const string CLASS_NAME = "ProcessImageByIdRequest";

    /// <summary>
    /// appCookie is a string and cookie is a separate int; the two are independent fields with
    /// their own IDs, 0 and 2.
    /// </summary>
    private string    d_appCookie;
    private int       d_imageId;
    private int       d_cookie;
    private string    d_imagePath;
    private string    d_errorMessage;

    public ProcessImageByIdRequest(
    ) {
        init();
    }

    /// <summary>
    /// Returns a new instance built by the constructor, so the result holds init's defaults, not
    /// this instance's five values.
    /// </summary>
    public object Clone(
    ) {
        return new ProcessImageByIdRequest();
    }

    public void reset(
    ) {
        init();
    }

    /// <summary>
    /// Returns null for an ID outside 0..4; for example, id 5 gives null here, while
    /// AccessAttribute and ManipulateAttribute throw ArgumentException for it.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id) {
        switch (id) {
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
            default:
                return null;
        }
    }

    /// <summary>
    /// Visits all five fields in index order, ignores the visitor's return values, and returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor) {
        visitor.visitAttribute(d_appCookie,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE1]);
        visitor.visitAttribute(d_imageId,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE2]);
        visitor.visitAttribute(d_cookie,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE3]);
        visitor.visitAttribute(d_imagePath,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE4]);
        visitor.visitAttribute(d_errorMessage,
                               ATTRIBUTE_INFO_ARRAY[
                                        ATTRIBUTE_INDEX_ATTRIBUTE5]);
        return 0;
    }

    /// <summary>
    /// Visits only the field selected by attributeId; for example, id 3 passes imagePath with the
    /// metadata at index 3.
    /// </summary>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId) {
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute(d_appCookie,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute(d_imageId,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute(d_cookie,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute(d_imagePath,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            case ATTRIBUTE_ID_ATTRIBUTE5:
                visitor.visitAttribute(d_errorMessage,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            // Reached for any ID other than 0 to 4, which makes the error path stricter than
            // LookupAttributeInfo.
            default:
                throw new ArgumentException(
                            "Invalid attributeid: " + attributeId);
        }
        return 0;
    }

    /// <summary>
    /// Every field is reassigned from the manipulator's result, in index order, so each one holds
    /// whatever value the manipulator returns for it.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip) {
        d_appCookie = manip.manipulateAttribute(
                                        d_appCookie,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
        d_imageId = manip.manipulateAttribute(
                                        d_imageId,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
        d_cookie = manip.manipulateAttribute(
                                        d_cookie,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
        d_imagePath = manip.manipulateAttribute(
                                        d_imagePath,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE4]);
        d_errorMessage = manip.manipulateAttribute(
                                        d_errorMessage,
                                        ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE5]);
        return 0;
    }

    /// <summary>
    /// Applies the same reassignment as ManipulateAttributes, but only to the field chosen by
    /// attributeId; the other four keep their values.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip,
                                   int                  attributeId) {
        switch (attributeId) {
            case ATTRIBUTE_ID_ATTRIBUTE1: {
                d_appCookie = manip.manipulateAttribute(
                                      d_appCookie,
                                      ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE1]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE2: {
                d_imageId = manip.manipulateAttribute(
                                       d_imageId,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE2]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE3: {
                d_cookie = manip.manipulateAttribute(
                                       d_cookie,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE3]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE4: {
                d_imagePath = manip.manipulateAttribute(
                                       d_imagePath,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE4]);
                break;
            }
            case ATTRIBUTE_ID_ATTRIBUTE5: {
                d_errorMessage = manip.manipulateAttribute(
                                       d_errorMessage,
                                       ATTRIBUTE_INFO_ARRAY[
                                            ATTRIBUTE_INDEX_ATTRIBUTE5]);
                break;
            }
            // Any ID outside 0..4 throws here, and no field has been changed by then.
            default:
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

    public int imageId {
        set {
            d_imageId = value;
        }
        get {
            return d_imageId;
        }
    }

    public int cookie {
        set {
            d_cookie = value;
        }
        get {
            return d_cookie;
        }
    }

    public string imagePath {
        set {
            d_imagePath = value;
        }
        get {
            return d_imagePath;
        }
    }

    public string errorMessage {
        set {
            d_errorMessage = value;
        }
        get {
            return d_errorMessage;
        }
    }

    /// <summary>
    /// Any object that is not a ProcessImageByIdRequest, including null, fails the type test and
    /// gives false.
    /// </summary>
    public override bool Equals(
    Object o) {
        if (o is ProcessImageByIdRequest) {
            ProcessImageByIdRequest rhs =
                                    (ProcessImageByIdRequest)o;

            // String fields that are null on this instance are not compared and match anything on
            // rhs; the same rule applies to imagePath and errorMessage below.
            if (this.d_appCookie != null &&
                !this.d_appCookie.Equals(rhs.d_appCookie)) {
                return false;
            }
            // The integer fields are compared by value; for example, imageId 7 against 8 returns
            // false before cookie is checked.
            if (this.d_imageId != rhs.d_imageId) {
                return false;
            }
            if (this.d_cookie != rhs.d_cookie) {
                return false;
            }
            if (this.d_imagePath != null &&
                !this.d_imagePath.Equals(rhs.d_imagePath)) {
                return false;
            }
            // errorMessage is part of equality, so two requests that differ only in this text
            // compare unequal.
            if (this.d_errorMessage != null &&
                !this.d_errorMessage.Equals(rhs.d_errorMessage)) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the base class hash, not one computed from the five fields.
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode();
    }

    /// <summary>
    /// Empty strings rather than null, so after construction or reset each string field takes part
    /// in the Equals comparison.
    /// </summary>
    private void init(
    ) {
        d_appCookie = "";
        d_imageId = 0;
        d_cookie = 0;
        d_imagePath = "";
        d_errorMessage = "";
    }
}
}
