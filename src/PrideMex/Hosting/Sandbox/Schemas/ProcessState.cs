/*
 * Holds a flat encodeable record of three boolean flags and an integer process_state, all value
 * types, which the codec reads and writes through visitor and manipulator callbacks. Attribute ids
 * 0 to 3 equal the positions of their entries in ATTRIBUTE_INFO_ARRAY, and whole-record visits
 * follow that order: Kernel32Loaded, InitCalled, RevertedToSelf, process_state. Every manipulation
 * returns the new value, which is stored straight back into its field, so the record has no nested
 * objects to allocate. The constructor and reset share init, which sets every flag to false and
 * process_state to 0.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.codec;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class ProcessState : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// Must match the length of ATTRIBUTE_INFO_ARRAY and the number of cases in each switch;
        /// adding a field means updating all of them together.
        /// </summary>
        public const int NUM_ATTRIBUTES = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        /// <summary>
        /// The first constructor argument of each entry equals its array index, which the id
        /// constants and switches below rely on.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[4] {
            new AttributeInfo(0, 0, @"Kernel32Loaded", false),
new AttributeInfo(1, 0, @"InitCalled", false),
            new AttributeInfo(2, 0, @"RevertedToSelf", false),
            new AttributeInfo(3, 1, @"process_state", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const string CLASS_NAME = @"ProcessState";
        /// <summary>
        /// Each field mirrors one entry of the table and is reached through the public property of
        /// the same name without the d_ prefix.
        /// </summary>
        private bool d_Kernel32Loaded;
        private bool d_InitCalled;
        private bool d_RevertedToSelf;
        private int d_process_state;
        public ProcessState ()
        {
            init();
        }
        /// <summary>
        /// Returns an instance with the same flags and process_state as this one.
        /// </summary>
        public object Clone()
        {
            // All four fields are value types, so copying them gives an instance independent of
            // this one; a later reset or setter call on either leaves the other unchanged.
            ProcessState copy = new ProcessState();
            copy.d_Kernel32Loaded = d_Kernel32Loaded;
            copy.d_InitCalled = d_InitCalled;
            copy.d_RevertedToSelf = d_RevertedToSelf;
            copy.d_process_state = d_process_state;
            return copy;
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Ids 0 to 3 map to the matching entries; anything else, such as 4 or -1, returns null
        /// rather than throwing as AccessAttribute does.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case ATTRIBUTE_ID_ATTRIBUTE3:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            case ATTRIBUTE_ID_ATTRIBUTE4:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
            }
            return null;
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_Kernel32Loaded, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_InitCalled, ATTRIBUTE_INFO_ARRAY[1]);
            visitor.visitAttribute(d_RevertedToSelf, ATTRIBUTE_INFO_ARRAY[2]);
            visitor.visitAttribute(d_process_state, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_Kernel32Loaded, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_InitCalled, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                visitor.visitAttribute(d_RevertedToSelf, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                visitor.visitAttribute(d_process_state, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Each value is passed in, replaced by whatever the manipulator returns and written back,
        /// in table order; dropping an assignment would leave that field at its previous value
        /// after decoding.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_Kernel32Loaded = manip.manipulateAttribute(d_Kernel32Loaded, ATTRIBUTE_INFO_ARRAY[0]);
            d_InitCalled = manip.manipulateAttribute(d_InitCalled, ATTRIBUTE_INFO_ARRAY[1]);
            d_RevertedToSelf = manip.manipulateAttribute(d_RevertedToSelf, ATTRIBUTE_INFO_ARRAY[2]);
            d_process_state = manip.manipulateAttribute(d_process_state, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }

        /// <summary>
        /// Same per-field handling as ManipulateAttributes for a single id; ids beyond 3 throw
        /// ArgumentException with the id in the message.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_Kernel32Loaded = manip.manipulateAttribute(d_Kernel32Loaded, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_InitCalled = manip.manipulateAttribute(d_InitCalled, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                d_RevertedToSelf = manip.manipulateAttribute(d_RevertedToSelf, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                d_process_state = manip.manipulateAttribute(d_process_state, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public bool Kernel32Loaded
        {
            get
            {
                return d_Kernel32Loaded;
            }
            set
            {
                d_Kernel32Loaded = value;
            }
        }
        public bool InitCalled
        {
            get
            {
                return d_InitCalled;
            }
            set
            {
                d_InitCalled = value;
            }
        }
        public bool RevertedToSelf
        {
            get
            {
                return d_RevertedToSelf;
            }
            set
            {
                d_RevertedToSelf = value;
            }
        }
        public int process_state
        {
            get
            {
                return d_process_state;
            }
            set
            {
                d_process_state = value;
            }
        }
        /// <summary>
        /// Compares the four fields in table order and stops at the first difference; for example
        /// two states that match except process_state 3 versus 0 pass the three flag checks and
        /// fail on the last.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is ProcessState)
            {
                ProcessState retval = (ProcessState)o;
                if (!d_Kernel32Loaded.Equals(retval.d_Kernel32Loaded))
                    return false;
                if (!d_InitCalled.Equals(retval.d_InitCalled))
                    return false;
                if (!d_RevertedToSelf.Equals(retval.d_RevertedToSelf))
                    return false;
                if (!d_process_state.Equals(retval.d_process_state))
                    return false;
                return true;
            }

            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// These are the same values the runtime assigns to unset fields, so a fresh instance and a
        /// reset one are equal under Equals.
        /// </summary>
        private void init()
        {
            d_Kernel32Loaded = false;
            d_InitCalled = false;
            d_RevertedToSelf = false;
            d_process_state = 0;
        }
    }
}
