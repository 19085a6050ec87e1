/*
 * Defines two encodeable records for the codec: ProcessInfo, with four numeric fields, and
 * SpawnTargetResponse, an integer hresult plus a nested ProcessInfo. Both expose their fields
 * through visitor and manipulator callbacks whose attribute ids equal the entries' positions in
 * each class's ATTRIBUTE_INFO_ARRAY. When a SpawnTargetResponse is manipulated, its ProcessInfo is
 * handed over as an object and filled in place, and that object's own ManipulateAttributes stores
 * each returned value back into its fields. Each constructor and reset runs init, which zeroes
 * every number and, for the response, allocates a fresh ProcessInfo.
 */
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using Talrotrolp.Bravelor.impl.infr.codec;
using PrideMex.Hosting.Sandbox.Schemas;

namespace PrideMex.Hosting.Sandbox.Schemas
{
    public class ProcessInfo : EncodeableSequence, Encodeable, ICloneable
    {
        /// <summary>
        /// Kept equal to the table length and to the number of cases in each switch of this class.
        /// </summary>
        public const int NUM_ATTRIBUTES = 4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        /// <summary>
        /// Table order hProcess, hThread, dwProcessId, dwThreadId is the order whole-record visits
        /// and manipulations use; the first argument of each entry equals its index.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[4] {             new AttributeInfo(0, 0, @"hProcess", false),
            new AttributeInfo(1, 0, @"hThread", false),
            new AttributeInfo(2, 1, @"dwProcessId", false),
            new AttributeInfo(3, 1, @"dwThreadId", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        public const string CLASS_NAME = @"ProcessInfo";
        /// <summary>
        /// The first two fields are 64-bit long values and the last two 32-bit int values; changing
        /// a field's type changes what the visitor and manipulator receive.
        /// </summary>
        private long d_hProcess;
        private long d_hThread;
        private int d_dwProcessId;
        private int d_dwThreadId;
        public ProcessInfo ()
        {
            init();
        }
        public object Clone()
        {
            return new ProcessInfo();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Ids 0 to 3 select the matching entry; any other id, for instance 4, returns null,
        /// whereas the per-attribute access and manipulate methods throw ArgumentException.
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

        /// <summary>
        /// Visits fields in table order and always returns 0; the visitor gets each current value,
        /// so visiting does not change the record.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_hProcess, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_hThread, ATTRIBUTE_INFO_ARRAY[1]);
            visitor.visitAttribute(d_dwProcessId, ATTRIBUTE_INFO_ARRAY[2]);
            visitor.visitAttribute(d_dwThreadId, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_hProcess, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_hThread, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                visitor.visitAttribute(d_dwProcessId, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                visitor.visitAttribute(d_dwThreadId, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Every value goes in, comes back from the manipulator and is stored again in table order,
        /// so a decoder can fill a ProcessInfo that already exists, such as the one a
        /// SpawnTargetResponse owns.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_hProcess = manip.manipulateAttribute(d_hProcess, ATTRIBUTE_INFO_ARRAY[0]);
            d_hThread = manip.manipulateAttribute(d_hThread, ATTRIBUTE_INFO_ARRAY[1]);
            d_dwProcessId = manip.manipulateAttribute(d_dwProcessId, ATTRIBUTE_INFO_ARRAY[2]);
            d_dwThreadId = manip.manipulateAttribute(d_dwThreadId, ATTRIBUTE_INFO_ARRAY[3]);
            return 0;
        }

        /// <summary>
        /// Per-id form of ManipulateAttributes; ids outside 0 to 3 throw ArgumentException naming
        /// the id.
        /// </summary>
        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_hProcess = manip.manipulateAttribute(d_hProcess, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                d_hThread = manip.manipulateAttribute(d_hThread, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case 2:
                d_dwProcessId = manip.manipulateAttribute(d_dwProcessId, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case 3:
                d_dwThreadId = manip.manipulateAttribute(d_dwThreadId, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// Setters store the value unchecked, so any long, including a negative one, is kept as
        /// given.
        /// </summary>
        public long hProcess
        {
            get
            {
                return d_hProcess;
            }
            set
            {
                d_hProcess = value;
            }
        }
        public long hThread
        {
            get
            {
                return d_hThread;
            }
            set
            {
                d_hThread = value;
            }
        }
        public int dwProcessId
        {
            get
            {
                return d_dwProcessId;
            }
            set
            {
                d_dwProcessId = value;
            }
        }
        public int dwThreadId
        {
            get
            {
                return d_dwThreadId;
            }
            set
            {
                d_dwThreadId = value;
            }
        }
        /// <summary>
        /// Compares all four fields in order and returns at the first mismatch; for example equal
        /// handles with process ids 10 and 11 fail on the third check.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is ProcessInfo)
            {
                ProcessInfo retval = (ProcessInfo)o;
                if (!d_hProcess.Equals(retval.d_hProcess))
                    return false;
                if (!d_hThread.Equals(retval.d_hThread))
                    return false;
                if (!d_dwProcessId.Equals(retval.d_dwProcessId))
                    return false;
                if (!d_dwThreadId.Equals(retval.d_dwThreadId))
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
        /// Matches the runtime defaults, so a new ProcessInfo and one after reset compare equal.
        /// </summary>
        private void init()
        {
            d_hProcess = 0L;
            d_hThread = 0L;
            d_dwProcessId = 0;
            d_dwThreadId = 0;
        }
    }
}

namespace PrideMex.Hosting.Sandbox.Schemas
{
    /// <summary>
    /// Pairs an integer hresult with a ProcessInfo it allocates itself in init; ids 0 and 1 index
    /// its two-entry table.
    /// </summary>
    public class SpawnTargetResponse : EncodeableSequence, Encodeable, ICloneable
    {
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// hresult comes before Processinfo here, which sets the order of the whole-record visit
        /// and manipulation.
        /// </summary>
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[2] {             new AttributeInfo(0, 1, @"hresult", false),
            new AttributeInfo(1, 0, @"Processinfo", false) };
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        public const string CLASS_NAME = @"SpawnTargetResponse";
        private int d_hresult;
        private ProcessInfo d_Processinfo;
        public SpawnTargetResponse ()
        {
            init();
        }
        public object Clone()
        {
            return new SpawnTargetResponse();
        }

        public void reset()
        {
            init();
        }

        /// <summary>
        /// Unknown ids yield null here rather than an exception.
        /// </summary>
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id) {
            case ATTRIBUTE_ID_ATTRIBUTE1:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case ATTRIBUTE_ID_ATTRIBUTE2:
                return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            }
            return null;
        }

        /// <summary>
        /// Passes hresult and then the ProcessInfo object itself, in table order; the return is
        /// always 0.
        /// </summary>
        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            visitor.visitAttribute(d_Processinfo, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId) {
            case 0:
                visitor.visitAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                visitor.visitAttribute(d_Processinfo, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        /// <summary>
        /// hresult's new value must be assigned back, while the ProcessInfo call's return value is
        /// dropped, so the nested record must be updated on the instance passed in.
        /// </summary>
        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
            manip.manipulateAttribute(d_Processinfo, ATTRIBUTE_INFO_ARRAY[1]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId) {
            case 0:
                d_hresult = manip.manipulateAttribute(d_hresult, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case 1:
                // Allocates a ProcessInfo when a caller has set the property to null, so the
                // single-attribute path never hands the manipulator a null object.
                if( d_Processinfo == null)
                    d_Processinfo = new ProcessInfo();
                manip.manipulateAttribute(d_Processinfo, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            default:
                throw new ArgumentException(@"Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        public int hresult
        {
            get
            {
                return d_hresult;
            }
            set
            {
                d_hresult = value;
            }
        }
        public ProcessInfo Processinfo
        {
            get
            {
                return d_Processinfo;
            }
            set
            {
                d_Processinfo = value;
            }
        }
        /// <summary>
        /// hresult is compared first, then the nested record through ProcessInfo.Equals, which
        /// walks its four fields.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is SpawnTargetResponse)
            {
                SpawnTargetResponse retval = (SpawnTargetResponse)o;
                if (!d_hresult.Equals(retval.d_hresult))
                    return false;
                if ((d_Processinfo != null) &&
                    !(d_Processinfo.Equals(retval.d_Processinfo)))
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
        /// reset allocates a new ProcessInfo rather than zeroing the old one, so a reference taken
        /// earlier through Processinfo keeps its numbers.
        /// </summary>
        private void init()
        {
            d_hresult = 0;
            d_Processinfo = new ProcessInfo();
        }
    }
}
