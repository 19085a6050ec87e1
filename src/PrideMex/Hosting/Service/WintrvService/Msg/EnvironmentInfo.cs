namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    #if _NETCORE_
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl;
    #endif
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
    #if !_NETCORE_
    using System;
    using System.Xml.Serialization;
    using Talrotrolp.Bravelor.impl;
    #endif

    //=============================================================================
    //            CLASS      : EnvironmentInfo
    //=============================================================================
    public class EnvironmentInfo : EncodeableSequence, ICloneable
    {
        //
        //            Fields
        //
        // ATTRIBUTES
    	private ProxyInfo d_proxyInfo;       // The attribute 'proxyInfo'
    	private string d_downloadDirectory;       // The attribute 'downloadDirectory'
        private System.Nullable<bool> d_isBBACitrix;  	// OPTIONAL (nullable)
        private System.Nullable<int> d_language;  	// OPTIONAL (nullable)
        private string d_scVersion;  	// OPTIONAL (nullable)
        private System.Nullable<bool> d_isLoggedIn;  	// OPTIONAL (nullable)
        private System.Nullable<int> d_loginUUID;  	// OPTIONAL (nullable)

		// ATTRIBUTES
        public const int NUM_ATTRIBUTES = 7;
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
        public const int ATTRIBUTE_ID_ATTRIBUTE7 = 0x6;
        public const int ATTRIBUTE_INDEX_ATTRIBUTE7 = 0x6;


		// CONSTANTS
		public const string CLASS_NAME = "EnvironmentInfo"; // Class name

        //
        //            Constructors
        //
        #region Constructors

        public EnvironmentInfo ()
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
            EnvironmentInfo copy = (EnvironmentInfo)this.MemberwiseClone();
            copy.d_proxyInfo = d_proxyInfo == null ? null : (ProxyInfo)d_proxyInfo.Clone();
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
            case     ATTRIBUTE_ID_ATTRIBUTE7:
             return    ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE7];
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
        	visitor.visitAttribute (d_proxyInfo, ATTRIBUTE_INFO_ARRAY[0]);
        	visitor.visitAttribute (d_downloadDirectory, ATTRIBUTE_INFO_ARRAY[1]);
        	visitor.visitAttribute (d_isBBACitrix, ATTRIBUTE_INFO_ARRAY[2]);
        	visitor.visitAttribute (d_language, ATTRIBUTE_INFO_ARRAY[3]);
        	visitor.visitAttribute (d_scVersion, ATTRIBUTE_INFO_ARRAY[4]);
        	visitor.visitAttribute (d_isLoggedIn, ATTRIBUTE_INFO_ARRAY[5]);
        	visitor.visitAttribute (d_loginUUID, ATTRIBUTE_INFO_ARRAY[6]);
            return 0;
        }

        // Access Selection using Visitor
        public int AccessAttribute (AttributeVisitor visitor, int attributeId)
        {
            switch (attributeId)
            {
            case     ATTRIBUTE_ID_ATTRIBUTE1:
                visitor.visitAttribute (d_proxyInfo, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE2:
                visitor.visitAttribute (d_downloadDirectory, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE3:
                visitor.visitAttribute (d_isBBACitrix, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE4:
                visitor.visitAttribute (d_language, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE5:
                visitor.visitAttribute (d_scVersion, ATTRIBUTE_INFO_ARRAY[4]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE6:
                visitor.visitAttribute (d_isLoggedIn, ATTRIBUTE_INFO_ARRAY[5]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE7:
                visitor.visitAttribute (d_loginUUID, ATTRIBUTE_INFO_ARRAY[6]);
                break;
            default:
                throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }
            return 0;
        }

        // Manipulate ATTRIBUTES using Manipulator
        public int ManipulateAttributes (AttributeManipulator manip)
        {
        	manip.manipulateAttribute (d_proxyInfo, ATTRIBUTE_INFO_ARRAY[0]);
        	d_downloadDirectory = manip.manipulateAttribute (d_downloadDirectory, ATTRIBUTE_INFO_ARRAY[1]);
        	d_isBBACitrix = manip.manipulateAttribute (d_isBBACitrix, ATTRIBUTE_INFO_ARRAY[2]);
        	d_language = manip.manipulateAttribute (d_language, ATTRIBUTE_INFO_ARRAY[3]);
        	d_scVersion = manip.manipulateAttribute (d_scVersion, ATTRIBUTE_INFO_ARRAY[4]);
        	d_isLoggedIn = manip.manipulateAttribute (d_isLoggedIn, ATTRIBUTE_INFO_ARRAY[5]);
        	d_loginUUID = manip.manipulateAttribute (d_loginUUID, ATTRIBUTE_INFO_ARRAY[6]);
            return 0;
        }

        // Manipulate Selection using Manipulator
        public int ManipulateAttribute (AttributeManipulator manip, int attributeId)
        {
            switch (attributeId)
            {
            case     ATTRIBUTE_ID_ATTRIBUTE1:
                if (d_proxyInfo == null)
                {
                    d_proxyInfo = new ProxyInfo();
                }
                manip.manipulateAttribute (d_proxyInfo, ATTRIBUTE_INFO_ARRAY[0]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE2:
                d_downloadDirectory = manip.manipulateAttribute (d_downloadDirectory, ATTRIBUTE_INFO_ARRAY[1]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE3:
                d_isBBACitrix = manip.manipulateAttribute (d_isBBACitrix, ATTRIBUTE_INFO_ARRAY[2]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE4:
                d_language = manip.manipulateAttribute (d_language, ATTRIBUTE_INFO_ARRAY[3]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE5:
                d_scVersion = manip.manipulateAttribute (d_scVersion, ATTRIBUTE_INFO_ARRAY[4]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE6:
                d_isLoggedIn = manip.manipulateAttribute (d_isLoggedIn, ATTRIBUTE_INFO_ARRAY[5]);
                break;
            case     ATTRIBUTE_ID_ATTRIBUTE7:
                d_loginUUID = manip.manipulateAttribute (d_loginUUID, ATTRIBUTE_INFO_ARRAY[6]);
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

        // The attribute 'proxyInfo'd
        public ProxyInfo proxyInfo
        {
        	set {
        	   d_proxyInfo = value;
        	}
        	get {
        	    return d_proxyInfo;
            }
        }

        // The attribute 'downloadDirectory'd
        public string downloadDirectory
        {
        	set {
        	    d_downloadDirectory = value;
        	}
        	get {
        	    return d_downloadDirectory;
            }
        }

        // OPTIONAL ATTRIBUTE 'isBBACitrix'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<bool> isBBACitrix
        {
        	set {
        	    d_isBBACitrix = value;
        	}
        	get {
        	    return d_isBBACitrix;
            }
        }

        // OPTIONAL ATTRIBUTE 'language'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<int> language
        {
        	set {
        	    d_language = value;
        	}
        	get {
        	    return d_language;
            }
        }

        // OPTIONAL ATTRIBUTE 'scVersion'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public string scVersion
        {
        	set {
        	    d_scVersion = value;
        	}
        	get {
        	    return d_scVersion;
            }
        }

        // OPTIONAL ATTRIBUTE 'isLoggedIn'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<bool> isLoggedIn
        {
        	set {
        	    d_isLoggedIn = value;
        	}
        	get {
        	    return d_isLoggedIn;
            }
        }

        // OPTIONAL ATTRIBUTE 'loginUUID'd (nullable)
        // For nullable types we can set a nil value by passing a null value
        public System.Nullable<int> loginUUID
        {
        	set {
        	    d_loginUUID = value;
        	}
        	get {
        	    return d_loginUUID;
            }
        }
        #endregion
        #region Equals, GetHashCode
        public override bool Equals(Object o) { 
            if (o is EnvironmentInfo)
            {
               EnvironmentInfo p = (EnvironmentInfo ) o;
            
               if (!Object.Equals(this.d_proxyInfo, p.d_proxyInfo))
               {
                   return false;
               }
               if (!Object.Equals(this.d_downloadDirectory, p.d_downloadDirectory))
               {
                   return false;
               }
               if (this.d_isBBACitrix != p.d_isBBACitrix)
               {
                   return false;
               }
               if (this.d_language != p.d_language)
               {
                   return false;
               }
               if (!Object.Equals(this.d_scVersion, p.d_scVersion))
               {
                   return false;
               }
               if (this.d_isLoggedIn != p.d_isLoggedIn)
               {
                   return false;
               }
               if (this.d_loginUUID != p.d_loginUUID)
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
        		0,
            	"proxyInfo",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE2,
        		4,
            	"downloadDirectory",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE3,
        		0,
            	"isBBACitrix",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE4,
        		1,
            	"language",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE5,
        		4,
            	"scVersion",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE6,
        		0,
            	"isLoggedIn",
            	false),
        	new AttributeInfo(
        		ATTRIBUTE_ID_ATTRIBUTE7,
        		1,
            	"loginUUID",
            	false)
        };

        // INITIALIZATION

        private void init ()
        {
			    d_proxyInfo = new ProxyInfo();
			    d_downloadDirectory = "";
                d_isBBACitrix = null;
                d_language = null;
                d_scVersion = null;
                d_isLoggedIn = null;
                d_loginUUID = null;
        }
        #endregion
    }
}
