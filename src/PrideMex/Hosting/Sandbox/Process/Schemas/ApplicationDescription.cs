using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
    /// <summary>
    /// Identifies the application version to create, and where its files are, for the process that hosts it.
    /// </summary>
    public class ApplicationDescription : EncodeableSequence, ICloneable
    {
        public ApplicationDescription()
        {
            init();
        }

        public object Clone()
        {
            ApplicationDescription ret = new ApplicationDescription();
            ret.d_progId = d_progId;
            ret.d_version = d_version;
            ret.d_name = d_name;
            ret.d_localDirectory = d_localDirectory;
            ret.d_isDevApp = d_isDevApp;
            return ret;
        }

        public void reset()
        {
            init();
        }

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

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            visitor.visitAttribute(d_localDirectory, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            visitor.visitAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    visitor.visitAttribute(d_localDirectory, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE5):
                {
                    visitor.visitAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
            d_localDirectory = manip.manipulateAttribute(d_localDirectory, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
            d_isDevApp = manip.manipulateAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE3):
                {
                    d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE4):
                {
                    d_localDirectory = manip.manipulateAttribute(d_localDirectory, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE5):
                {
                    d_isDevApp = manip.manipulateAttribute(d_isDevApp, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public string progId
        {
            get
            {
                return d_progId;
            }
            set
            {
                d_progId = value;
            }
        }
        public string version
        {
            get
            {
                return d_version;
            }
            set
            {
                d_version = value;
            }
        }
        public string name
        {
            get
            {
                return d_name;
            }
            set
            {
                d_name = value;
            }
        }
        public string localDirectory
        {
            get
            {
                return d_localDirectory;
            }
            set
            {
                d_localDirectory = value;
            }
        }
        public bool isDevApp
        {
            get
            {
                return d_isDevApp;
            }
            set
            {
                d_isDevApp = value;
            }
        }

        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "progId", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "version", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 4, "name", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 4, "localDirectory", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 0, "isDevApp", false),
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

        public override bool Equals(Object o)
        {
            if (o is ApplicationDescription) {
            ApplicationDescription obj = (ApplicationDescription)o;
            if (d_progId != null && !d_progId.Equals(obj.d_progId)) { return false; }
            if (d_version != null && !d_version.Equals(obj.d_version)) { return false; }
            if (d_name != null && !d_name.Equals(obj.d_name)) { return false; }
            if (d_localDirectory != null && !d_localDirectory.Equals(obj.d_localDirectory)) { return false; }
            if (d_isDevApp != obj.d_isDevApp) { return false; }
            return true;
            } 
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void init()
        {
            d_progId = "";
            d_version = "";
            d_name = "";
            d_localDirectory = "";
            d_isDevApp = false;
        }

        // DATA
        private string d_progId;
        private string d_version;
        private string d_name;
        private string d_localDirectory;
        private bool d_isDevApp;
        public const string CLASS_NAME = "ApplicationDescription";
    }
}
