using System;
using System.Collections.Generic;
using Talrotrolp.Bravelor.impl.infr.util;
using Talrotrolp.Bravelor.impl.infr;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScHostingService.Msg
{
    /// <summary>
	/// CreateSmartClientApplicationOutOfPanelRequest is a Talrotrolp.Blpapi.impl.infr.codec.encodeable.EncodeableSequence that represents 
	/// a request to create an application outside of a panel
    /// </summary>
    public class CreateSmartClientApplicationOutOfPanelRequest : EncodeableSequence, Encodeable, ICloneable
    {
        #region Constructor & maintenance methods
        ///<summary>
        /// Constructor for CreateSmartClientApplicationOutOfPanelRequest
        ///</summary>
        public CreateSmartClientApplicationOutOfPanelRequest()
        {
            // All fields get their starting values from init(), which overrides the field
            // initializers. For example, xml starts as "" rather than null.
            init();
        }

        ///<summary>
        /// See Cloneable interface
        ///</summary>
        public object Clone()
        {
            CreateSmartClientApplicationOutOfPanelRequest e = new CreateSmartClientApplicationOutOfPanelRequest();
            e.d_xml = d_xml;
            e.d_userTime = d_userTime;
            e.d_uiThreadId = d_uiThreadId;
            e.d_hWndSplash = d_hWndSplash;
            e.d_applicationId = d_applicationId;
            return e;
        }

        ///<summary>
        /// Reset value to its initial state
        ///</summary>
        public void reset()
        {
            // This reuses init(), so a reset instance holds the same values as a newly built one.
            init();
        }
        #endregion

        #region Attribute Support
        ///<summary>
        ///Constant for the number of attributes.
        ///</summary>
        public const int NUM_ATTRIBUTES = 5;
        ///<summary>
        ///Constant for the index of element attribute1.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        ///<summary>
        ///Constant for the index of element attribute2.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        ///<summary>
        ///Constant for the index of element attribute3.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
        ///<summary>
        ///Constant for the index of element attribute4.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
        ///<summary>
        ///Constant for the index of element attribute5.
        ///</summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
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
        /// Constant to indicate an attribute with an ID of ATTRIBUTE3
        /// which appears in the ATTRIBUTE_INFO_ARRAY at index
        /// ATTRIBUTE_INDEX_ATTRIBUTE3.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
        /// <summary>
        /// Constant to indicate an attribute with an ID of ATTRIBUTE4
        /// which appears in the ATTRIBUTE_INFO_ARRAY at index
        /// ATTRIBUTE_INDEX_ATTRIBUTE4.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
        /// <summary>
        /// Constant to indicate an attribute with an ID of ATTRIBUTE5
        /// which appears in the ATTRIBUTE_INFO_ARRAY at index
        /// ATTRIBUTE_INDEX_ATTRIBUTE5.
        /// </summary>
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
        /// <summary>
        /// Descriptions of the attributes of this sequence
        /// </summary>
        public static readonly Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo[] ATTRIBUTE_INFO_ARRAY = 
        {
            new AttributeInfo( 0,
            4,
            "xml",
              false )
            ,
            new AttributeInfo( 1,
            0,
            "userTime",
              false )
            ,
            new AttributeInfo( 2,
            1,
            "uiThreadId",
              false )
            ,
            new AttributeInfo( 3,
            1,
            "hWndSplash",
              false )
            ,
            new AttributeInfo( 4,
            4,
            "applicationId",
              false )
        };

        ///<summary>
        /// Return the Element AttributeInfo object represented by the input index
        ///</summary>
        public Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeInfo LookupAttributeInfo(int id)
        {
            // Attribute ids equal their positions in ATTRIBUTE_INFO_ARRAY, so id 2 maps to index 2
            // ("uiThreadId").
            switch (id)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    return ATTRIBUTE_INFO_ARRAY[0];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    return ATTRIBUTE_INFO_ARRAY[1];
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    return ATTRIBUTE_INFO_ARRAY[2];
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    return ATTRIBUTE_INFO_ARRAY[3];
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    return ATTRIBUTE_INFO_ARRAY[4];
                // An unknown id returns null here, while AccessAttribute and ManipulateAttribute
                // throw ArgumentException for the same id.
                default:
                    return null;
            }
        }

        private string d_xml = null; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public string xml
        {
            get
            {
                return d_xml;
            }
            set
            {
                this.d_xml = value;


            }
        }

        private double d_userTime = 0.0; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public double userTime
        {
            get
            {
                return d_userTime;
            }
            set
            {
                this.d_userTime = value;


            }
        }

        private int d_uiThreadId = 0; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public int uiThreadId
        {
            get
            {
                return d_uiThreadId;
            }
            set
            {
                this.d_uiThreadId = value;


            }
        }

        /// <summary>
        /// This is the only nullable attribute in this message, so "no splash handle" is kept
        /// distinct from a handle of 0.
        /// </summary>
        private System.Nullable<int> d_hWndSplash = null; //Initialize to default
        ///<summary>
        /// Setter method
        ///</summary>
        public System.Nullable<int> hWndSplash
        {
            get
            {
                return d_hWndSplash;
            }
            set
            {
                this.d_hWndSplash = value;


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


        ///<summary>
        /// Visit the values of all attributes.
        ///</summary>
        public int AccessAttributes(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor)
        {

            //Visit attribute 0
            visitor.visitAttribute(d_xml, ATTRIBUTE_INFO_ARRAY[0]);

            //Visit attribute 1
            visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[1]);

            //Visit attribute 2
            visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[2]);

            //Visit attribute 3
            visitor.visitAttribute(d_hWndSplash, ATTRIBUTE_INFO_ARRAY[3]);

            //Visit attribute 4
            visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[4]);

            // The return value is always 0, and no attribute is skipped. The visit order follows
            // ATTRIBUTE_INFO_ARRAY, so reordering these calls or the array changes the sequence
            // the codec sees.
            return (0);
        }

        ///<summary>
        /// Visit the value of the attribute specified.
        ///</summary>
        public int AccessAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeVisitor visitor, int attributeId)
        {
            // Each case pairs a field with the array entry of the same index. Keep this switch in
            // step with AccessAttributes and ManipulateAttribute whenever an attribute is added or
            // moved.
            switch (attributeId)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    visitor.visitAttribute(d_xml, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    visitor.visitAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    visitor.visitAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    visitor.visitAttribute(d_hWndSplash, ATTRIBUTE_INFO_ARRAY[3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    visitor.visitAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[4]);
                    break;
                // Ids outside 0 to 4 (that is, NUM_ATTRIBUTES - 1) are rejected rather than
                // ignored.
                default:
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
            d_xml = manip.manipulateAttribute(d_xml, ATTRIBUTE_INFO_ARRAY[0]);

            //Manipulate attribute 1
            d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[1]);

            //Manipulate attribute 2
            d_uiThreadId = manip.manipulateAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[2]);

            //Manipulate attribute 3
            d_hWndSplash = manip.manipulateAttribute(d_hWndSplash, ATTRIBUTE_INFO_ARRAY[3]);

            //Manipulate attribute 4
            d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[4]);

            // Each field is replaced by whatever the manipulator returns, so a decoder fills the
            // message through these assignments. The return value is always 0.
            return (0);
        }

        ///<summary>
        /// Let the manipulator set the value of the attribute specified.
        ///</summary>
        public int ManipulateAttribute(Talrotrolp.Bravelor.impl.infr.codec.encodeable.AttributeManipulator manip, int attributeId)
        {
            // The field order and array indexes here must match ManipulateAttributes.
            switch (attributeId)
            {

                case ATTRIBUTE_ID_ATTRIBUTE1:
                    d_xml = manip.manipulateAttribute(d_xml, ATTRIBUTE_INFO_ARRAY[0]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE2:
                    d_userTime = manip.manipulateAttribute(d_userTime, ATTRIBUTE_INFO_ARRAY[1]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE3:
                    d_uiThreadId = manip.manipulateAttribute(d_uiThreadId, ATTRIBUTE_INFO_ARRAY[2]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE4:
                    d_hWndSplash = manip.manipulateAttribute(d_hWndSplash, ATTRIBUTE_INFO_ARRAY[3]);
                    break;
                case ATTRIBUTE_ID_ATTRIBUTE5:
                    d_applicationId = manip.manipulateAttribute(d_applicationId, ATTRIBUTE_INFO_ARRAY[4]);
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
            if (o is CreateSmartClientApplicationOutOfPanelRequest)
            {
                CreateSmartClientApplicationOutOfPanelRequest temp = o as CreateSmartClientApplicationOutOfPanelRequest;

                //Check value of XML
                if (d_xml != null && !d_xml.Equals(temp.d_xml))
                {
                    return false;
                }
                //Check value of UserTime
                if (d_userTime != temp.d_userTime)
                {
                    return false;
                }
                //Check value of UiThreadId
                if (d_uiThreadId != temp.d_uiThreadId)
                {
                    return false;
                }

                // Both the value and HasValue must match. A null and a 0 count as different, even
                // though GetValueOrDefault gives 0 for both.
                if (!(d_hWndSplash.GetValueOrDefault() == temp.d_hWndSplash.GetValueOrDefault()
                    && d_hWndSplash.HasValue == temp.d_hWndSplash.HasValue))
                {
                    return false;
                }

                //Check value of ApplicationId
                if (!string.Equals(d_applicationId, temp.d_applicationId))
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
        /// <summary>
        /// applicationId starts as null here, while xml starts as "". The other request types start
        /// their string fields as "".
        /// </summary>
        private void init()
        {
            d_xml = "";
            d_userTime = 0.0;
            d_uiThreadId = 0;
            d_hWndSplash = null;
            d_applicationId = null;
        }
        #endregion
        #region constant
        /// <summary>
        /// The class name for this class.
        /// </summary>
        public const string CLASS_NAME = "CreateSmartClientApplicationOutOfPanelRequest";
        #endregion

    }
}
