using System;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
	/// RefreshApplicationMetadataRequest is a Talrotrolp.Blpapi.impl.infr.codec.encodeable.EncodeableSequence that represents 
	/// a request to refresh the metadata of an application
    /// </summary>
    public class RefreshApplicationMetadataRequest : EncodeableSequence, Encodeable, ICloneable
    {
        #region Constructor & maintenance methods
        ///<summary>
        /// Constructor for RefreshApplicationMetadataRequest
        ///</summary>
        public RefreshApplicationMetadataRequest()
        {
            // The starting values come from init(): progId and metadataResult are both "".
            init();
        }

        ///<summary>
        /// See Cloneable interface
        ///</summary>
        public object Clone()
        {
            RefreshApplicationMetadataRequest e = new RefreshApplicationMetadataRequest();
            e.d_progId = d_progId;
            e.d_metadataResult = d_metadataResult;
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
            "progId",
              false )
            ,
            new AttributeInfo( 1,
            4,
            "metadataResult",
              false )
        };

        ///<summary>
        /// Return the Element AttributeInfo object represented by the input index
        ///</summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            // Ids 0 and 1 equal the array indexes for progId and metadataResult. Any other id
            // returns null.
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

        private string d_progId = null; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public string progId
        {
            get
            {
                return d_progId;
            }
            set
            {
                this.d_progId = value;


            }
        }

        private string d_metadataResult = null; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public string metadataResult
        {
            get
            {
                return d_metadataResult;
            }
            set
            {
                this.d_metadataResult = value;


            }
        }


        ///<summary>
        /// Visit the values of all attributes.
        ///</summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {

            //Visit attribute 0
            visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[0]);

            //Visit attribute 1
            visitor.visitAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[1]);

            // The visit order is progId, then metadataResult, matching ATTRIBUTE_INFO_ARRAY. The
            // return value is always 0.
            return (0);
        }

        ///<summary>
        /// Visit the value of the attribute specified.
        ///</summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            // Keep these cases in step with AccessAttributes and the info array.
            switch (attributeId)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                default:
                    // Only ids 0 and 1 are accepted, and anything else throws.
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
            d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[0]);

            //Manipulate attribute 1
            d_metadataResult = manip.manipulateAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[1]);

            // Both fields take the manipulator's returned values, in array order. The return value
            // is always 0.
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
                    d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_metadataResult = manip.manipulateAttribute(d_metadataResult, ATTRIBUTE_INFO_ARRAY[1]);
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
            if (o is RefreshApplicationMetadataRequest)
            {
                RefreshApplicationMetadataRequest temp = o as RefreshApplicationMetadataRequest;

                //Check value of progId
                if (d_progId != null && !d_progId.Equals(temp.d_progId))
                {
                    return false;
                }
                //Check value of metadataResult
                if (d_metadataResult != null && !d_metadataResult.Equals(temp.d_metadataResult))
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
            // Both strings start as "", which overrides the null field initializers.
            d_progId = "";
            d_metadataResult = "";
        }
        #endregion
        #region constant
        /// <summary>
        /// The class name for this class.
        /// </summary>
        public const string CLASS_NAME = "RefreshApplicationMetadataRequest";
        #endregion

    }
}
