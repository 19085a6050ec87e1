/*
 * Defines five message types that a codec library reads and writes field by field: CreateRequest,
 * Message, SetAppInitArgsRequest, CreateApplicationRequest and DisplayErrorRequest. Each class
 * follows one pattern. init sets every field to a default in the constructor and in reset. A
 * static ATTRIBUTE_INFO_ARRAY holds one descriptor per field, and the id and index constants point
 * into it. The visitor and manipulator methods walk the fields in that table order, passing each
 * field together with its descriptor. CreateRequest, CreateApplicationRequest and
 * DisplayErrorRequest nest ApplicationDescription or CreateAppArgs objects, and
 * SetAppInitArgsRequest carries a list of Message objects.
 */
using System;
using System.Collections.Generic;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
    /// <summary>
    /// Request holding a string cookie plus two nested objects, CreateAppArgs and
    /// ApplicationDescription, exposed to the codec as attributes with ids 0, 1 and 2 in that
    /// order.
    /// </summary>
    public class CreateRequest : EncodeableSequence, ICloneable
    {
        /// <summary>
        /// Runs init so that no field starts out null: the cookie is an empty string and both
        /// nested objects are fresh default instances.
        /// </summary>
        public CreateRequest()
        {
            init();
        }

        /// <summary>
        /// Builds a new CreateRequest through the constructor, so the result holds the defaults
        /// from init rather than this instance's cookie or nested objects.
        /// </summary>
        public object Clone()
        {
            return new CreateRequest();
        }

        /// <summary>
        /// Restores every field to the init defaults and drops the current nested objects in favour
        /// of new ones, so a caller can reuse one instance for the next decode.
        /// </summary>
        public void reset()
        {
            init();
        }

        /// <summary>
        /// Maps an attribute id to its descriptor by going through the matching index constant, for
        /// example id 2 gives ATTRIBUTE_INFO_ARRAY[2], the "description" entry; any other id falls
        /// to the default branch.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
                }
                // An unknown id yields null instead of an exception, so callers must check the
                // result, unlike AccessAttribute and ManipulateAttribute, which throw for the same
                // id.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Hands all three fields to the visitor in table order, cookie then appArgs then
        /// description, each paired with its descriptor; the return value of 0 is fixed and the
        /// visitor's results are not checked.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_appArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_description, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            return 0;
        }

        /// <summary>
        /// Visits only the field named by attributeId, using the same field-to-descriptor pairing
        /// as AccessAttributes, so a visit of all ids 0 to 2 one by one matches a single
        /// AccessAttributes call.
        /// </summary>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_appArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    visitor.visitAttribute(d_description, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                // Ids outside 0 to 2 throw ArgumentException whose message carries the bad id, for
                // example "Invalid attributeid: 7".
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Only the cookie is reassigned from the manipulator's return value; for appArgs and
        /// description the return value is discarded, so any change has to be made inside the
        /// object passed in. No null guard is applied here, so a field set to null through its
        /// property reaches the manipulator as null.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            manip.manipulateAttribute(d_appArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            manip.manipulateAttribute(d_description, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            return 0;
        }

        /// <summary>
        /// Single-attribute form of ManipulateAttributes; unlike the bulk form, the nested-object
        /// cases first replace a null field with a default instance before calling the manipulator.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    // A caller may have stored null through the appArgs setter; creating a default
                    // CreateAppArgs here gives the manipulator a live object to fill, since its
                    // return value is not stored.
                    if (d_appArgs == null)
                    {
                        d_appArgs = new PrideMex.Hosting.Sandbox.Process.Schemas.CreateAppArgs();
                    }

                    manip.manipulateAttribute(d_appArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    // Same guard as for appArgs: a null description is replaced by a fresh
                    // ApplicationDescription before the manipulator works on it in place.
                    if (d_description == null)
                    {
                        d_description = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
                    }

                    manip.manipulateAttribute(d_description, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string applicationCookie
        {
            get
            {
                return d_applicationCookie;
            }
            set
            {
                d_applicationCookie = value;
            }
        }
        public CreateAppArgs appArgs
        {
            get
            {
                return d_appArgs;
            }
            set
            {
                d_appArgs = value;
            }
        }
        public ApplicationDescription description
        {
            get
            {
                return d_description;
            }
            set
            {
                d_description = value;
            }
        }

        /// <summary>
        /// Entries must stay in index order, because every method reads this array through the
        /// ATTRIBUTE_INDEX constants; each entry also carries its own id and the field name used by
        /// the codec.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationCookie", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "appArgs", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 0, "description", false),
        };
        /// <summary>
        /// Must equal the length of ATTRIBUTE_INFO_ARRAY; adding a field means updating this count,
        /// the array, both constant groups and every switch in the class.
        /// </summary>
        public const int NUM_ATTRIBUTES = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        /// <summary>
        /// Ids are numbered the same as indexes here, so id n selects array slot n; the switches
        /// still translate id to index explicitly, which keeps them correct if the two numberings
        /// ever differ.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

        /// <summary>
        /// Returns false for any object that is not a CreateRequest, then compares field by field
        /// with early exit on the first mismatch.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is CreateRequest) {
            CreateRequest obj = (CreateRequest)o;
            // Each check runs only when this side's field is non-null, so a null field on this
            // instance matches anything on the other side; for example, this.cookie null and
            // other.cookie "abc" still passes this line.
            if (d_applicationCookie != null && !d_applicationCookie.Equals(obj.d_applicationCookie)) { return false; }
            if (d_appArgs != null && !d_appArgs.Equals((Object)obj.d_appArgs)) { return false; }
            if (d_description != null && !d_description.Equals((Object)obj.d_description)) { return false; }
            return true;
            } 
            return false;
        }

        /// <summary>
        /// Uses the base hash, which is not derived from the fields compared in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Called from both the constructor and reset, so these are the values every new or reset
        /// instance starts with.
        /// </summary>
        private void init()
        {
            // Initialization
            d_applicationCookie = "";
            d_appArgs = new PrideMex.Hosting.Sandbox.Process.Schemas.CreateAppArgs();
            d_description = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
        }

        // DATA
        private string d_applicationCookie;
        /// <summary>
        /// Nested arguments object; accessed through appArgs and created on demand by
        /// ManipulateAttribute when null.
        /// </summary>
        private PrideMex.Hosting.Sandbox.Process.Schemas.CreateAppArgs d_appArgs;
        private PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription d_description;
        /// <summary>
        /// Class name exposed as a public constant, kept alongside the other public constants in
        /// the class.
        /// </summary>
        public const string CLASS_NAME = "CreateRequest";
    }

    /// <summary>
    /// Pair of raw byte arrays, header and body, registered as attributes 0 and 1;
    /// SetAppInitArgsRequest carries a list of these.
    /// </summary>
    public class Message : EncodeableSequence, ICloneable
    {
        public Message()
        {
            init();
        }

        /// <summary>
        /// Returns a new Message with two empty arrays from init; neither the header nor the body
        /// of this instance is carried over.
        /// </summary>
        public object Clone()
        {
            return new Message();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Id 0 gives the "header" descriptor and id 1 the "body" descriptor; any other id, such as
        /// 2, returns null.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits header before body, matching their order in ATTRIBUTE_INFO_ARRAY.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Visits one array by id and throws ArgumentException for any id other than 0 or 1.
        /// </summary>
        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// The return values replace d_header and d_body, as in ManipulateAttribute, so any new
        /// array the manipulator returns takes the place of the old one on this path.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_header = manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_body = manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        /// <summary>
        /// Reassigns the chosen array from the manipulator's result; no null guard is needed
        /// because the result replaces the field outright.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_header = manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    d_body = manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Getter and setter pass the array reference straight through, so the caller and this
        /// instance share one buffer and a later change to it shows up here.
        /// </summary>
        public byte[] header
        {
            get
            {
                return d_header;
            }
            set
            {
                d_header = value;
            }
        }
        public byte[] body
        {
            get
            {
                return d_body;
            }
            set
            {
                d_body = value;
            }
        }

        /// <summary>
        /// Both descriptors take an extra byte argument of 0 that the other classes' string and
        /// object entries do not pass.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "header", false, (byte)0),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "body", false, (byte)0),
        };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        /// <summary>
        /// Compares the array references held in each field with !=, not the bytes inside them.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is Message) {
            Message obj = (Message)o;
            if (d_header != obj.d_header) { return false; }
            if (d_body != obj.d_body) { return false; }
            return true;
            } 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Starts both arrays at length 0 rather than null, so code reading header or body right
        /// after construction gets an empty array.
        /// </summary>
        private void init()
        {
            // Initialization
            d_header = new byte[0];
            d_body = new byte[0];
        }

        // DATA
        private byte[] d_header;
        private byte[] d_body;
        public const string CLASS_NAME = "Message";
    }

    /// <summary>
    /// Request carrying a cookie and a list of Message entries, attributes 0 and 1.
    /// </summary>
    public class SetAppInitArgsRequest : EncodeableSequence, ICloneable
    {
        public SetAppInitArgsRequest()
        {
            init();
        }

        /// <summary>
        /// Returns a new instance with an empty cookie and a new empty list; the current list and
        /// its messages are not carried over.
        /// </summary>
        public object Clone()
        {
            return new SetAppInitArgsRequest();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Id 0 gives the cookie descriptor and id 1 the additionalArgs descriptor; other ids
        /// return null.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Passes the whole list to the visitor as one attribute together with its descriptor,
        /// rather than one call per Message.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_additionalArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_additionalArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// The cookie is reassigned from the manipulator's result; the list's result is dropped, so
        /// the manipulator has to change the existing list in place.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            manip.manipulateAttribute(d_additionalArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                // Unlike the nested-object cases in the other classes, there is no null check
                // here, so a list set to null through the property is passed on as null.
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    manip.manipulateAttribute(d_additionalArgs, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string applicationCookie
        {
            get
            {
                return d_applicationCookie;
            }
            set
            {
                d_applicationCookie = value;
            }
        }
        /// <summary>
        /// The setter stores the caller's list as given; later additions to that list by the caller
        /// show up in this request.
        /// </summary>
        public IList<Message> additionalArgs
        {
            get
            {
                return d_additionalArgs;
            }
            set
            {
                d_additionalArgs = value;
            }
        }

        /// <summary>
        /// The additionalArgs entry is built with a new Message instance as an extra argument; the
        /// array is static, so that one instance is shared by every SetAppInitArgsRequest.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationCookie", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "additionalArgs", false, (new Message())),
        };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        /// <summary>
        /// For a non-null list, the comparison is delegated to the list's own Equals; a null cookie
        /// or list on this instance skips its check.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is SetAppInitArgsRequest) {
            SetAppInitArgsRequest obj = (SetAppInitArgsRequest)o;
            if (d_applicationCookie != null && !d_applicationCookie.Equals(obj.d_applicationCookie)) { return false; }
            if (d_additionalArgs != null && !d_additionalArgs.Equals((Object)obj.d_additionalArgs)) { return false; }
            return true;
            } 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The list starts empty as a List&lt;Message&gt;, so calls that go through the IList
        /// interface work right after construction.
        /// </summary>
        private void init()
        {
            // Initialization
            d_applicationCookie = "";
            d_additionalArgs = new List<Message>();
        }

        // DATA
        private string d_applicationCookie;
        private IList<Message> d_additionalArgs;
        public const string CLASS_NAME = "SetAppInitArgsRequest";
    }

    /// <summary>
    /// Request describing an application to create: cookie, ApplicationDescription, a streaming
    /// flag, a timeout and a userTime value, attributes 0 through 4.
    /// </summary>
    public class CreateApplicationRequest : EncodeableSequence, ICloneable
    {
        public CreateApplicationRequest()
        {
            init();
        }

        /// <summary>
        /// Returns a new instance with the defaults from init: empty cookie, new description,
        /// false, 0 and 0.
        /// </summary>
        public object Clone()
        {
            return new CreateApplicationRequest();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Ids 0 to 4 map to the five descriptors in order; for example, id 3 returns the "timeout"
        /// entry, and id 5 or any negative id returns null.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE5):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits all five fields in descriptor order, with the description passed as a nested
        /// object and the three value fields passed by value.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_streaming, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_timeout, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    visitor.visitAttribute(d_streaming, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    visitor.visitAttribute(d_timeout, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE5):
                {
                    visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// Every field except appDescription is reassigned from the manipulator's result; the bool,
        /// int and long fields depend on that assignment, since a value-type copy cannot be changed
        /// in place.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            manip.manipulateAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_streaming = manip.manipulateAttribute(d_streaming, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_timeout = manip.manipulateAttribute(d_timeout, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            return 0;
        }

        /// <summary>
        /// Dispatches on attributeId to update one field, with the same assignments as
        /// ManipulateAttributes plus a null guard for the description.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    // Replaces a null description with a default one so that the manipulator,
                    // whose return value is not kept here, has an object to fill.
                    if (d_appDescription == null)
                    {
                        d_appDescription = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
                    }

                    manip.manipulateAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    d_streaming = manip.manipulateAttribute(d_streaming, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    d_timeout = manip.manipulateAttribute(d_timeout, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE5):
                {
                    d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string applicationCookie
        {
            get
            {
                return d_applicationCookie;
            }
            set
            {
                d_applicationCookie = value;
            }
        }
        public ApplicationDescription appDescription
        {
            get
            {
                return d_appDescription;
            }
            set
            {
                d_appDescription = value;
            }
        }
        public bool streaming
        {
            get
            {
                return d_streaming;
            }
            set
            {
                d_streaming = value;
            }
        }
        /// <summary>
        /// Timeout value handed to the codec through the descriptor with id 3; it starts at 0 and
        /// no range is checked here.
        /// </summary>
        public int timeout
        {
            get
            {
                return d_timeout;
            }
            set
            {
                d_timeout = value;
            }
        }
        public long userTime
        {
            get
            {
                return d_userTime;
            }
            set
            {
                d_userTime = value;
            }
        }

        /// <summary>
        /// Five descriptors whose order must match the index constants 0 to 4 and the field order
        /// used in the visitor and manipulator methods.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationCookie", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "appDescription", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 0, "streaming", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 1, "timeout", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 0, "userTime", false),
        };
        public const int NUM_ATTRIBUTES = 5;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;

        /// <summary>
        /// Rejects non-CreateApplicationRequest objects, then checks the cookie and description
        /// only when non-null on this side, while streaming, timeout and userTime are always
        /// compared directly.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is CreateApplicationRequest) {
            CreateApplicationRequest obj = (CreateApplicationRequest)o;
            if (d_applicationCookie != null && !d_applicationCookie.Equals(obj.d_applicationCookie)) { return false; }
            if (d_appDescription != null && !d_appDescription.Equals((Object)obj.d_appDescription)) { return false; }
            // Value fields need no null check; for example, timeout 30 on this instance and 0 on
            // the other returns false here.
            if (d_streaming != obj.d_streaming) { return false; }
            if (d_timeout != obj.d_timeout) { return false; }
            if (d_userTime != obj.d_userTime) { return false; }
            return true;
            } 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives a new or reset request an empty cookie, a new description, streaming off and both
        /// numbers at zero.
        /// </summary>
        private void init()
        {
            // Initialization
            d_applicationCookie = "";
            d_appDescription = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
            d_streaming = false;
            d_timeout = 0;
            d_userTime = 0;
        }

        // DATA
        private string d_applicationCookie;
        /// <summary>
        /// Nested description, visited as attribute 1 and created again on demand by
        /// ManipulateAttribute when null.
        /// </summary>
        private PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription d_appDescription;
        private bool d_streaming;
        private int d_timeout;
        private long d_userTime;
        public const string CLASS_NAME = "CreateApplicationRequest";
    }

    /// <summary>
    /// Error report carrying a cookie, an ApplicationDescription and two strings, innerException
    /// and errorMsg, as attributes 0 through 3.
    /// </summary>
    public class DisplayErrorRequest : EncodeableSequence, ICloneable
    {
        public DisplayErrorRequest()
        {
            init();
        }

        /// <summary>
        /// Returns a new instance with empty strings and a fresh description; the current error
        /// text is not carried over.
        /// </summary>
        public object Clone()
        {
            return new DisplayErrorRequest();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Ids 0 to 3 map to the four descriptors in order; for example, id 3 gives "errorMsg", and
        /// id 4 returns null.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Visits cookie, description, innerException and errorMsg in that order, matching the
        /// array.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_innerException, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_errorMsg, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    visitor.visitAttribute(d_innerException, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    visitor.visitAttribute(d_errorMsg, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        /// <summary>
        /// The three string fields are reassigned from the manipulator's result, while the
        /// description's result is dropped and has to be changed in place.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            manip.manipulateAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_innerException = manip.manipulateAttribute(d_innerException, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_errorMsg = manip.manipulateAttribute(d_errorMsg, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            return 0;
        }

        /// <summary>
        /// Updates one field by id and throws ArgumentException for any id outside 0 to 3.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_applicationCookie = manip.manipulateAttribute(d_applicationCookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    // A null description is replaced before the manipulator runs, so an instance
                    // whose description was cleared through the setter can still be filled.
                    if (d_appDescription == null)
                    {
                        d_appDescription = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
                    }

                    manip.manipulateAttribute(d_appDescription, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    d_innerException = manip.manipulateAttribute(d_innerException, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    d_errorMsg = manip.manipulateAttribute(d_errorMsg, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string applicationCookie
        {
            get
            {
                return d_applicationCookie;
            }
            set
            {
                d_applicationCookie = value;
            }
        }
        public ApplicationDescription appDescription
        {
            get
            {
                return d_appDescription;
            }
            set
            {
                d_appDescription = value;
            }
        }
        /// <summary>
        /// Held as a string, not an Exception object, so it is passed to the codec like the other
        /// text fields.
        /// </summary>
        public string innerException
        {
            get
            {
                return d_innerException;
            }
            set
            {
                d_innerException = value;
            }
        }
        public string errorMsg
        {
            get
            {
                return d_errorMsg;
            }
            set
            {
                d_errorMsg = value;
            }
        }

        /// <summary>
        /// The three string entries take the same second argument as the string cookies in the
        /// other classes, and the description entry takes the same 0 as the nested objects.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "applicationCookie", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "appDescription", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 4, "innerException", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 4, "errorMsg", false),
        };
        public const int NUM_ATTRIBUTES = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;

        /// <summary>
        /// Returns false for other types, then checks each reference field only when it is non-null
        /// on this instance, stopping at the first mismatch.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is DisplayErrorRequest) {
            DisplayErrorRequest obj = (DisplayErrorRequest)o;
            if (d_applicationCookie != null && !d_applicationCookie.Equals(obj.d_applicationCookie)) { return false; }
            if (d_appDescription != null && !d_appDescription.Equals((Object)obj.d_appDescription)) { return false; }
            if (d_innerException != null && !d_innerException.Equals(obj.d_innerException)) { return false; }
            if (d_errorMsg != null && !d_errorMsg.Equals(obj.d_errorMsg)) { return false; }
            return true;
            } 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// All three strings start empty and the description starts as a new default instance, so
        /// no field is null after construction or reset.
        /// </summary>
        private void init()
        {
            // Initialization
            d_applicationCookie = "";
            d_appDescription = new PrideMex.Hosting.Sandbox.Process.Schemas.ApplicationDescription();
            d_innerException = "";
            d_errorMsg = "";
        }

        // DATA
        private string d_applicationCookie;
        private ApplicationDescription d_appDescription;
        private string d_innerException;
        private string d_errorMsg;
        public const string CLASS_NAME = "DisplayErrorRequest";
    }
}
