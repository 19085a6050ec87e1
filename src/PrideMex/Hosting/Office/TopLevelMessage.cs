/*
 * Holds exactly one of seven message kinds as a tagged choice, pairing a SelectionId with the
 * object stored for it. makeSelection creates a fresh default object for a given id, and the typed
 * properties store a caller-supplied object and set the matching id. manipulateSelection and
 * accessSelection pass the current object and its AttributeInfo to an AttributeManipulator or
 * AttributeVisitor. reset returns both fields to Undefined and null, which is also the state of a
 * new instance.
 */
using System;
using System.Xml.Serialization;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using PrideMex.Hosting.Office;

namespace PrideMex.Hosting.Office
{
        public class TopLevelMessage : EncodeableChoice

        , ICloneable
        {
            /// <summary>
            /// Name of the type as a string, equal to the class name.
            /// </summary>
            public const string CLASS_NAME = "TopLevelMessage";

            // SelectionIds:
            public enum SelectionId
            {
                /// <summary>
                /// Not a real choice. It marks the empty state set by reset, and makeSelection and
                /// both dispatch methods reject it.
                /// </summary>
                Undefined = -1,
                /// <summary>
                /// Values 0 to 6 double as indexes into SELECTION_INFO_ARRAY, so their order must
                /// match the order of the array entries.
                /// </summary>
                SendMessage = 0,
                DestroyApplication = 1,
                CreateApplication = 2,
                /// <summary>
                /// This and CreateBlurApplication carry a CreateApplication object, the same type
                /// CreateApplication uses, so only the id tells the three apart.
                /// </summary>
                CreateAppPortalApplication = 3,
                CreateBlurApplication = 4,
                InitInfo = 5,
                AppCreationFailed = 6
            }

            // SelectionId array:
            public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = {
                new AttributeInfo(
                    (int)SelectionId.SendMessage,
                    0,
                    "SendMessage",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.DestroyApplication,
                    0,
                    "DestroyApplication",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.CreateApplication,
                    0,
                    "CreateApplication",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.CreateAppPortalApplication,
                    0,
                    "CreateAppPortalApplication",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.CreateBlurApplication,
                    0,
                    "CreateBlurApplication",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.InitInfo,
                    0,
                    "InitInfo",
                    false
                ),
                new AttributeInfo(
                    (int)SelectionId.AppCreationFailed,
                    0,
                    "AppCreationFailed",
                    false
                ),
            };
            /// <summary>
            /// Count of real choices. lookupSelectionInfo uses it as its upper bound, so it must
            /// stay equal to the array length and to the number of non-Undefined enum values.
            /// </summary>
            public const int NUM_SELECTIONS = 7;

            /// <summary>
            /// Which choice is active; every dispatch switch and typed getter reads it.
            /// </summary>
            private TopLevelMessage.SelectionId d_selectionId;
            /// <summary>
            /// Payload for d_selectionId, typed as Object. Its runtime type is fixed by
            /// makeSelection or a typed setter, and the dispatch methods cast it back.
            /// </summary>
            private Object d_selection;

            // CONSTRUCTORS
            public TopLevelMessage()
            {
                // Starts empty, Undefined with no payload, until a selection is made.
                reset();
            }

            // MANIPULATORS
            public Object Clone()
            {
                // Copies the id and the payload reference, so the clone and the original refer to
                // the same payload object, and changes made through one are visible through the
                // other.
                TopLevelMessage temp = new TopLevelMessage();
                temp.d_selectionId = d_selectionId;
                temp.d_selection = d_selection;
                return temp;
            }

            /// <summary>
            /// Clears both fields together, so no id is left naming a choice whose payload was
            /// dropped.
            /// </summary>
            public void reset()
            {
                d_selectionId =
                    TopLevelMessage.SelectionId.Undefined;
                d_selection = null;
            }

            /// <summary>
            /// Integer form of the id; returns -1 when nothing is selected.
            /// </summary>
            public int selectionId()
            {
                return (int)d_selectionId;
            }

            /// <summary>
            /// Same id, as the enum type.
            /// </summary>
            public TopLevelMessage.SelectionId GetSelectionId()
            {
                return d_selectionId;
            }

            /// <summary>
            /// Maps a selection id to its metadata; for example, 3 gives the
            /// CreateAppPortalApplication entry.
            /// </summary>
            public AttributeInfo lookupSelectionInfo(int id)
            {
                // Ids outside 0..6, such as Undefined's -1 or 7, yield null instead of an index
                // error.
                if (id < 0 || id >= NUM_SELECTIONS) return null;
                return SELECTION_INFO_ARRAY[id];
            }

            /// <summary>
            /// Replaces any current payload with a fresh default object for the id and returns 0,
            /// or returns -1 for an unknown id. For example, 4 sets CreateBlurApplication with a
            /// new CreateApplication.
            /// </summary>
            public int makeSelection(int selectionId)
            {
                switch ((SelectionId)selectionId) {
                    case SelectionId.SendMessage:
                        d_selectionId = TopLevelMessage.SelectionId.SendMessage;
                        d_selection = new SendMessage();
                        break;
                    case SelectionId.DestroyApplication:
                        d_selectionId = TopLevelMessage.SelectionId.DestroyApplication;
                        d_selection = new DestroyApplication();
                        break;
                    case SelectionId.CreateApplication:
                        d_selectionId = TopLevelMessage.SelectionId.CreateApplication;
                        d_selection = new CreateApplication();
                        break;
                    case SelectionId.CreateAppPortalApplication:
                        d_selectionId = TopLevelMessage.SelectionId.CreateAppPortalApplication;
                        d_selection = new CreateApplication();
                        break;
                    case SelectionId.CreateBlurApplication:
                        d_selectionId = TopLevelMessage.SelectionId.CreateBlurApplication;
                        d_selection = new CreateApplication();
                        break;
                    case SelectionId.InitInfo:
                        d_selectionId = TopLevelMessage.SelectionId.InitInfo;
                        d_selection = new InitInfo();
                        break;
                    case SelectionId.AppCreationFailed:
                        d_selectionId = TopLevelMessage.SelectionId.AppCreationFailed;
                        d_selection = new AppCreationFailed();
                        break;
                    // Unknown ids, including -1, return before any assignment, so the previous id
                    // and payload are kept.
                    default: return -1;
                }
                return 0;
            }

            /// <summary>
            /// Enum overload: turns the -1 result into an ArgumentException, so passing Undefined
            /// throws.
            /// </summary>
            public void makeSelection(TopLevelMessage.SelectionId selectionId)
            {
                if (makeSelection((int)selectionId) < 0)
                    throw new System.ArgumentException("Invalid selectionId");
            }

            /// <summary>
            /// Passes the live payload and its metadata to the manipulator, so changes it makes to
            /// that object land in this message; returns 0, or -1 when nothing is selected.
            /// </summary>
            public int manipulateSelection(AttributeManipulator manip)
            {
                switch (d_selectionId) {
                    case TopLevelMessage.SelectionId.SendMessage:
                        // The cast matches the type that makeSelection or the typed setter stored;
                        // a payload set to null through a setter is passed on as null.
                        manip.manipulateAttribute(((SendMessage)d_selection), SELECTION_INFO_ARRAY[0]);   
                        break;
                    case TopLevelMessage.SelectionId.DestroyApplication:
                        manip.manipulateAttribute(((DestroyApplication)d_selection), SELECTION_INFO_ARRAY[1]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateApplication:
                        manip.manipulateAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[2]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateAppPortalApplication:
                        manip.manipulateAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[3]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateBlurApplication:
                        manip.manipulateAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[4]);   
                        break;
                    case TopLevelMessage.SelectionId.InitInfo:
                        manip.manipulateAttribute(((InitInfo)d_selection), SELECTION_INFO_ARRAY[5]);   
                        break;
                    case TopLevelMessage.SelectionId.AppCreationFailed:
                        manip.manipulateAttribute(((AppCreationFailed)d_selection), SELECTION_INFO_ARRAY[6]);   
                        break;
                    // Undefined lands here, so a selection must be made before the manipulator is
                    // ever called.
                    default: return -1;
                }
                return 0;
            }

            // ACCESSORS
            public int accessSelection(AttributeVisitor visitor)
            {
                // Read-side twin of manipulateSelection with the same switch and indexes, calling
                // visitAttribute instead; returns -1 when nothing is selected.
                switch (d_selectionId) {
                    case TopLevelMessage.SelectionId.SendMessage:
                        visitor.visitAttribute(((SendMessage)d_selection), SELECTION_INFO_ARRAY[0]);   
                        break;
                    case TopLevelMessage.SelectionId.DestroyApplication:
                        visitor.visitAttribute(((DestroyApplication)d_selection), SELECTION_INFO_ARRAY[1]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateApplication:
                        visitor.visitAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[2]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateAppPortalApplication:
                        visitor.visitAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[3]);   
                        break;
                    case TopLevelMessage.SelectionId.CreateBlurApplication:
                        visitor.visitAttribute(((CreateApplication)d_selection), SELECTION_INFO_ARRAY[4]);   
                        break;
                    case TopLevelMessage.SelectionId.InitInfo:
                        visitor.visitAttribute(((InitInfo)d_selection), SELECTION_INFO_ARRAY[5]);   
                        break;
                    case TopLevelMessage.SelectionId.AppCreationFailed:
                        visitor.visitAttribute(((AppCreationFailed)d_selection), SELECTION_INFO_ARRAY[6]);   
                        break;
                    default: return -1;
                }
                return 0;
            }

            /// <summary>
            /// Untyped view of the payload, null when empty; XmlSerializer skips it and each typed
            /// property below.
            /// </summary>
            [XmlIgnore]
            public Object Selection
            {
                get { return d_selection; }
            }

            /// <summary>
            /// Each typed property works the same way: the setter switches the choice, and the
            /// getter throws unless that choice is active.
            /// </summary>
            [XmlIgnore]
            public SendMessage SendMessage
            {
                set
                {
                    // Sets the id and stores the given object as is, including null, dropping
                    // whatever payload was there before.
                    d_selectionId = 
                            TopLevelMessage.SelectionId.SendMessage;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.SendMessage)
                        return (SendMessage)d_selection;
                    // Reading a property for a choice that isn't active throws SystemException
                    // rather than returning null.
                    throw new System.SystemException("Invalid Selection");
                }
            }

            [XmlIgnore]
            public DestroyApplication DestroyApplication
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.DestroyApplication;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.DestroyApplication)
                        return (DestroyApplication)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            [XmlIgnore]
            public CreateApplication CreateApplication
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.CreateApplication;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.CreateApplication)
                        return (CreateApplication)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            /// <summary>
            /// Shares the CreateApplication type with the CreateApplication property, yet reading
            /// CreateApplication after setting this one throws, because the ids differ.
            /// </summary>
            [XmlIgnore]
            public CreateApplication CreateAppPortalApplication
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.CreateAppPortalApplication;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.CreateAppPortalApplication)
                        return (CreateApplication)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            [XmlIgnore]
            public CreateApplication CreateBlurApplication
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.CreateBlurApplication;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.CreateBlurApplication)
                        return (CreateApplication)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            [XmlIgnore]
            public InitInfo InitInfo
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.InitInfo;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.InitInfo)
                        return (InitInfo)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            [XmlIgnore]
            public AppCreationFailed AppCreationFailed
            {
                set
                {
                    d_selectionId = 
                            TopLevelMessage.SelectionId.AppCreationFailed;
                    d_selection = value;
                }

                get
                {
                    if (d_selectionId ==
                            TopLevelMessage.SelectionId.AppCreationFailed)
                        return (AppCreationFailed)d_selection;
                    throw new System.SystemException("Invalid Selection");
                }
            }

            /// <summary>
            /// Equal when the other object is a TopLevelMessage with the same id and a payload that
            /// compares equal through the payload's own Equals.
            /// </summary>
            public override bool Equals(Object o)
            {
                if (!(o is TopLevelMessage)) return false;
                TopLevelMessage temp = (TopLevelMessage)o;
                // The id is compared first, so two equal CreateApplication payloads still differ
                // when one is stored under CreateBlurApplication.
                if (d_selectionId != temp.d_selectionId) return false;
                if (d_selection != null) {
                    return d_selection.Equals(temp.d_selection);
                }

                // With no payload here, only another null payload matches, so two reset instances
                // compare equal.
                return (null == temp.d_selection);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        };
}
