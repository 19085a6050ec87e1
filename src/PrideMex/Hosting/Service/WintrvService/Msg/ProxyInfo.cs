namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    #if _NETCORE_
    using System;
    using System.Xml.Serialization;
    #endif
    using Talrotrolp.Bravelor.impl;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
    #if !_NETCORE_
    using System;
    using System.Xml.Serialization;
    #endif

    //=============================================================================
    //            CLASS      : ProxyInfo
    //=============================================================================
    public class ProxyInfo : EncodeableSequence, ICloneable
    {
        //
        //            Fields
        //
        // ATTRIBUTES
    	private int d_httpProxyPort;       // The attribute 'httpProxyPort'.
    	private int d_hfnProxyPort;       // The attribute 'hfnProxyPort'.
    	private int d_secureProxyPort;       // The attribute 'secureProxyPort'.
    	private int d_webSocketPort;       // The attribute 'webSocketPort'.
        private System.Nullable<int> d_publicBundlePort;  	// OPTIONAL (nullable)
        private System.Nullable<int> d_tcServerPort;  	// OPTIONAL (nullable)

		// ATTRIBUTES
        public const int NUM_ATTRIBUTES = 6;
        public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0x0;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0x0;
        public const int ATTRIBUTE_ID_ATTRIBUTE2 = 0x1;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 0x1;
        public const int ATTRIBUTE_ID_ATTRIBUTE3 = 0x2;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 0x2;
        public const int ATTRIBUTE_ID_ATTRIBUTE4 = 0x3;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 0x3;
        public const int ATTRIBUTE_ID_ATTRIBUTE5 = 0x4;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 0x4;
        public const int ATTRIBUTE_ID_ATTRIBUTE6 = 0x5;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 0x5;


		// CONSTANTS
		public const string CLASS_NAME = "ProxyInfo"; // Class name

        //
        //            Constructors
        //
        #region Constructors

        public ProxyInfo ()
        {
            init ();
        }
        #endregion
        //
        //            Methods
        //
        #region Methods
			#region Class ICloneable methods

        // CLASS CLONING
        public object Clone ()
        {
            ProxyInfo copy = new ProxyInfo();
            copy.d_httpProxyPort = d_httpProxyPort;
            copy.d_hfnProxyPort = d_hfnProxyPort;
            copy.d_secureProxyPort = d_secureProxyPort;
            copy.d_webSocketPort = d_webSocketPort;
            copy.d_publicBundlePort = d_publicBundlePort;
            copy.d_tcServerPort = d_tcServerPort;
            return copy;
        }
			#endregion
			#region Class EncodeableSequence methods


        // INITIALIZATION
        public void reset ()
        {
            init ();
        }

        // LOOKUP SELECTION BY ID (Null means that the ID is invalid)
        public AttributeInfo LookupAttributeInfo(int id)
        {
            switch (id)
            {
            case     ATTRIBUTE_ID_ATTRIBUTE1:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
            case     ATTRIBUTE_ID_ATTRIBUTE2:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
            case     ATTRIBUTE_ID_ATTRIBUTE3:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
            case     ATTRIBUTE_ID_ATTRIBUTE4:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
            case     ATTRIBUTE_ID_ATTRIBUTE5:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
            case     ATTRIBUTE_ID_ATTRIBUTE6:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
            default:
                return null;
            }
        }

        //
        //            External API
        //

        //            ATTRIBUTE SUPPORT
        //
        // Access ATTRIBUTES using Visitor
        public int AccessAttributes (AttributeVisitor visitor)
        {
        	visitor.visitAttribute (d_httpProxyPort, ATTRIBUTE_INFO_ARRAY[0]);
        	visitor.visitAttribute (d_hfnProxyPort, ATTRIBUTE_INFO_ARRAY[1]);
        	visitor.visitAttribute (d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[2]);
        	visitor.visitAttribute (d_webSocketPort, ATTRIBUTE_INFO_ARRAY[3]);
        	visitor.visitAttribute (d_publicBundlePort, ATTRIBUTE_INFO_ARRAY[4]);
        	visitor.visitAttribute (d_tcServerPort, ATTRIBUTE_INFO_ARRAY[5]);
            return 0;
        }

        // Access Selection using Visitor
        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
            case     ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute (d_httpProxyPort, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute (d_hfnProxyPort, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute (d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute (d_webSocketPort, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE5:
                visitor.visitAttribute (d_publicBundlePort, ATTRIBUTE_INFO_ARRAY[4]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE6:
                visitor.visitAttribute (d_tcServerPort, ATTRIBUTE_INFO_ARRAY[5]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // Manipulate ATTRIBUTES using Manipulator
        public int ManipulateAttributes (AttributeManipulator manip)
        {
        	d_httpProxyPort = manip.manipulateAttribute (d_httpProxyPort, ATTRIBUTE_INFO_ARRAY[0]);
        	d_hfnProxyPort = manip.manipulateAttribute (d_hfnProxyPort, ATTRIBUTE_INFO_ARRAY[1]);
        	d_secureProxyPort = manip.manipulateAttribute (d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[2]);
        	d_webSocketPort = manip.manipulateAttribute (d_webSocketPort, ATTRIBUTE_INFO_ARRAY[3]);
        	d_publicBundlePort = manip.manipulateAttribute (d_publicBundlePort, ATTRIBUTE_INFO_ARRAY[4]);
        	d_tcServerPort = manip.manipulateAttribute (d_tcServerPort, ATTRIBUTE_INFO_ARRAY[5]);
            return 0;
        }

        // Manipulate Selection using Manipulator
        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
            case     ATTRIBUTE_ID_ATTRIBUTE1:
                d_httpProxyPort = manip.manipulateAttribute (d_httpProxyPort, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE2:
                d_hfnProxyPort = manip.manipulateAttribute (d_hfnProxyPort, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE3:
                d_secureProxyPort = manip.manipulateAttribute (d_secureProxyPort, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE4:
                d_webSocketPort = manip.manipulateAttribute (d_webSocketPort, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE5:
                d_publicBundlePort = manip.manipulateAttribute (d_publicBundlePort, ATTRIBUTE_INFO_ARRAY[4]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE6:
                d_tcServerPort = manip.manipulateAttribute (d_tcServerPort, ATTRIBUTE_INFO_ARRAY[5]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        //
        //            Properties
        //
        // detailed information embedded in the subclassed types

        //            Class Properties
        //
        // ATTRIBUTES
        #region properties

        // The attribute 'httpProxyPort'd
        public int httpProxyPort
        {
        	set {
        	    d_httpProxyPort = value;
        	}
        	get {
        	    return d_httpProxyPort;
            }
        }

        // The attribute 'hfnProxyPort'd
        public int hfnProxyPort
        {
        	set {
        	    d_hfnProxyPort = value;
        	}
        	get {
        	    return d_hfnProxyPort;
            }
        }

        // The attribute 'secureProxyPort'd
        public int secureProxyPort
        {
        	set {
        	    d_secureProxyPort = value;
        	}
        	get {
        	    return d_secureProxyPort;
            }
        }

        // The attribute 'webSocketPort'd
        public int webSocketPort
        {
        	set {
        	    d_webSocketPort = value;
        	}
        	get {
        	    return d_webSocketPort;
            }
        }

        // OPTIONAL ATTRIBUTE 'publicBundlePort'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<int> publicBundlePort
        {
        	set {
        	    d_publicBundlePort = value;
        	}
        	get {
        	    return d_publicBundlePort;
            }
        }

        // OPTIONAL ATTRIBUTE 'tcServerPort'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<int> tcServerPort
        {
        	set {
        	    d_tcServerPort = value;
        	}
        	get {
        	    return d_tcServerPort;
            }
        }
        #endregion
        #region Equals, GetHashCode
        public override bool Equals(Object o) { 
            if (o is ProxyInfo)
            {
               ProxyInfo p = (ProxyInfo ) o;
            
               if (this.d_httpProxyPort != p.d_httpProxyPort)
               {
                   return false;
               }
               if (this.d_hfnProxyPort != p.d_hfnProxyPort)
               {
                   return false;
               }
               if (this.d_secureProxyPort != p.d_secureProxyPort)
               {
                   return false;
               }
               if (this.d_webSocketPort != p.d_webSocketPort)
               {
                   return false;
               }
               if (this.d_publicBundlePort != p.d_publicBundlePort)
               {
                   return false;
               }
               if (this.d_tcServerPort != p.d_tcServerPort)
               {
                   return false;
               }

               return true;
            }
            return false;
        }
        public override int GetHashCode() { 
            return base.GetHashCode(); 
        }
        #endregion
        #endregion
        #endregion
        #region Implementation
        //     CLASS IMPLEMENTATION
        // ATTRIBUTE INFORMATION ARRAY
        public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = 
        {
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE1,
        		1,
            	"httpProxyPort",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE2,
        		1,
            	"hfnProxyPort",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE3,
        		1,
            	"secureProxyPort",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE4,
        		1,
            	"webSocketPort",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE5,
        		1,
            	"publicBundlePort",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE6,
        		1,
            	"tcServerPort",
            	false)
        };

        // INITIALIZATION

        private void init ()
        {
			    d_httpProxyPort = 0;
			    d_hfnProxyPort = 0;
			    d_secureProxyPort = 0;
			    d_webSocketPort = 0;
                d_publicBundlePort = null;
                d_tcServerPort = null;
        }
        #endregion
    }
}
