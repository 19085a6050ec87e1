using System;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
	/// CreateSmartClientPropertyRequest is a Talrotrolp.Blpapi.impl.infr.codec.encodeable.EncodeableSequence that represents 
	/// a request to create the property view of an application
    /// </summary>
    public class CreateSmartClientPropertyRequest : EncodeableSequence, Encodeable, ICloneable
    {
        #region Constructor & maintenance methods
        ///<summary>
        /// Constructor for CreateSmartClientPropertyRequest
        ///</summary>
        public CreateSmartClientPropertyRequest()
        {
            // The starting values come from init(): applicationId is "" and hWndParent is 0.
            init();
        }

        ///<summary>
        /// See Cloneable interface
        ///</summary>
        public object Clone()
        {
            CreateSmartClientPropertyRequest e = new CreateSmartClientPropertyRequest();
            e.d_applicationId = d_applicationId;
            e.d_hWndParent = d_hWndParent;
            return e;
        }

        ///<summary>
        /// Reset value to its initial state
        ///</summary>
        public void reset()
        {
            // This reuses init(), so a reset instance matches a newly built one.
            init();
        }
        #endregion

        #region Attribute Support
        ///<summary>
        ///Constant for the number of attributes.
        ///</summary>
        public const int NUM_ATTRIBUTES = 2;
        ///<summary>
        ///Constant for the index of element attribute1.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        ///<summary>
        ///Constant for the index of element attribute2.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// Constant to indicate an attribute with an ID of ATTRIBUTE1
        /// which appears in the ATTRIBUTE_INFO_ARRAY at index
        /// ATTRIBUTE_INDEX_ATTRIBUTE1.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
        /// <summary>
        /// Constant to indicate an attribute with an ID of ATTRIBUTE2
        /// which appears in the ATTRIBUTE_INFO_ARRAY at index
        /// ATTRIBUTE_INDEX_ATTRIBUTE2.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
        /// <summary>
        /// Descriptions of the attributes of this sequence
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY = 
        {
            new AttributeInfo( 0,
            4,
            "applicationId",
              false )
            ,
            new AttributeInfo( 1,
            1,
            "hWndParent",
              false )
        };

        ///<summary>
        /// Return the Element AttributeInfo object represented by the input index
        ///</summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            // Ids 0 and 1 map directly to array indexes 0 and 1. Any other id returns null instead
            // of throwing.
            switch (id)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[0];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[1];
                default:
                    return null;
            }
        }

        private string d_applicationId = null; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public string applicationId
        {
            get
            {
                return d_applicationId;
            }
            set
            {
                this.d_applicationId = value;


            }
        }

        private int d_hWndParent = 0; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public int hWndParent
        {
            get
            {
                return d_hWndParent;
            }
            set
            {
                this.d_hWndParent = value;


            }
        }


        ///<summary>
        /// Visit the values of all attributes.
        ///</summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {

            //Visit attribute 0
            visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[0]);

            //Visit attribute 1
            visitor.visitAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[1]);

            // The visit order is applicationId, then hWndParent, matching ATTRIBUTE_INFO_ARRAY.
            // The return value is always 0.
            return (0);
        }

        ///<summary>
        /// Visit the value of the attribute specified.
        ///</summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            // Keep these cases in step with the info array and AccessAttributes when adding
            // attributes.
            switch (attributeId)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                default:
                    // Only ids 0 and 1 (below NUM_ATTRIBUTES) are accepted.
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return (0);
        }


        ///<summary>
        /// Let the manipulator set the values of all attributes.
        ///</summary>
        public int ManipulateAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip)
        {

            //Manipulate attribute 0
            d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[0]);

            //Manipulate attribute 1
            d_hWndParent = manip.manipulateAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[1]);

            // Each field is overwritten with the manipulator's result, in array order. The return
            // value is always 0.
            return (0);
        }

        ///<summary>
        /// Let the manipulator set the value of the attribute specified.
        ///</summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            // The field order and indexes here must match ManipulateAttributes.
            switch (attributeId)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_hWndParent = manip.manipulateAttribute(d_hWndParent, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                default:
                    throw new ArgumentException("Invalid attributeid: " + attributeId);
            }
            return (0);
        }
        #endregion
        #region equality, hash support
        /// <summary>
        /// Equals for object oriented comparison.  See object 
        /// </summary>
        /// <param name="o"> object to compare</param>
        public override bool Equals(object o)
        {
            if (o is CreateSmartClientPropertyRequest)
            {
                CreateSmartClientPropertyRequest temp = o as CreateSmartClientPropertyRequest;

                //Check value of applicationId
                if (d_applicationId != null && !d_applicationId.Equals(temp.d_applicationId))
                {
                    return false;
                }
                //Check value of hWndParent
                if (d_hWndParent != temp.d_hWndParent)
                {
                    return false;
                }


                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
        #region member
        private void init()
        {
            // applicationId starts as "", not as the null given by its field initializer.
            d_applicationId = "";
            d_hWndParent = 0;
        }
        #endregion
        #region constant
        /// <summary>
        /// The class name for this class.
        /// </summary>
        public const string CLASS_NAME = "CreateSmartClientPropertyRequest";
        #endregion

    }
}
