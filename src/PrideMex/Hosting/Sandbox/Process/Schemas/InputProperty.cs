using System;

using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
    /// <summary>
    /// One named input property of an application, as its text. CreateAppArgs carries a list of them.
    /// </summary>
    public class InputProperty : EncodeableSequence, ICloneable
    {
        public InputProperty()
        {
            init();
        }

        public object Clone()
        {
            InputProperty ret = new InputProperty();
            ret.d_name = d_name;
            ret.d_value = d_value;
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
                default:
                    return null;
            }
        }

        public int AccessAttributes(AttributeVisitor visitor)
        {
            visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            visitor.visitAttribute(d_value, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    visitor.visitAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    visitor.visitAttribute(d_value, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {
            d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
            d_value = manip.manipulateAttribute(d_value, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
            return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
                case (ATTRIBUTE_ID_ATTRIBUTE1):
                {
                    d_name = manip.manipulateAttribute(d_name, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
                    break;
                }
                case (ATTRIBUTE_ID_ATTRIBUTE2):
                {
                    d_value = manip.manipulateAttribute(d_value, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
                    break;
                }
                default:
                    throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

            return 0;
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
        public string value
        {
            get
            {
                return d_value;
            }
            set
            {
                d_value = value;
            }
        }

        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY =
            new AttributeInfo[] {
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "name", false),
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "value", false),
        };
        public const int NUM_ATTRIBUTES = 2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

        public override bool Equals(Object o)
        {
            if (o is InputProperty) {
            InputProperty obj = (InputProperty)o;
            if (d_name != null && !d_name.Equals(obj.d_name)) { return false; }
            if (d_value != null && !d_value.Equals(obj.d_value)) { return false; }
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
            d_name = "";
            d_value = "";
        }

        // DATA
        private string d_name;
        private string d_value;
        public const string CLASS_NAME = "InputProperty";
    }
}
