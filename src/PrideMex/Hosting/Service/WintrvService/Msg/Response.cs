namespace PrideMex.Hosting.Service.WintrvService.Msg
{
    #if _NETCORE_
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    #endif
    using Talrotrolp.Bravelor.impl;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
    #if !_NETCORE_
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    #endif

    //=============================================================================
    //            CLASS      : Response
    //=============================================================================
    public class Response : EncodeableChoice, ICloneable
    {
        //
        //            Fields
        //
        // SELECTION

        public enum SelectionId
        {
            Undefined = -1,
            GetLogLevel = 0,
            GetTime = 1,
            GetHttpProxyPort = 2,
            GetHFNProxyPort = 3,
            GetProxyInfo = 4,
            GetEnvironmentInfo = 5,
        };
        private SelectionId d_selectionId;
        private object      d_selection;

		// SELECTIONS
		public const string CLASS_NAME = "Response";       // Class name
        public const int NUM_SELECTIONS = 6;	// Number of selections that this choice has
        public static readonly AttributeInfo[] SELECTION_INFO_ARRAY = 
        {
        	new AttributeInfo(
        		(int) SelectionId.GetLogLevel,
        		1,
            	"GetLogLevel",
            	false),
        	new AttributeInfo(
        		(int) SelectionId.GetTime,
        		0,
            	"GetTime",
            	false),
        	new AttributeInfo(
        		(int) SelectionId.GetHttpProxyPort,
        		1,
            	"GetHttpProxyPort",
            	false),
        	new AttributeInfo(
        		(int) SelectionId.GetHFNProxyPort,
        		1,
            	"GetHFNProxyPort",
            	false),
        	new AttributeInfo(
        		(int) SelectionId.GetProxyInfo,
        		0,
            	"GetProxyInfo",
            	false),
        	new AttributeInfo(
        		(int) SelectionId.GetEnvironmentInfo,
        		0,
            	"GetEnvironmentInfo",
            	false)
        };

        //
        //            Constructors
        //
        #region Constructors

        public Response ()
        {
            reset ();
        }
        #endregion
        //
        //            Methods
        //
        #region Methods
			#region Class ICloneable methods

        public object Clone () 
        {
            Response answer = new Response ();
            answer.d_selectionId = d_selectionId;
            answer.d_selection   = d_selection;
            return answer;
        }

			#endregion
			#region Class EncodeableChoice methods

        // INITIALIZATION
        public void reset ()
        {
            d_selectionId = Response.SelectionId.Undefined;
            d_selection = null;
        }

        // ACCESS
        public int selectionId ()
        {
            return (int) d_selectionId;
        }

        public SelectionId GetSelectionId()
        {
            return d_selectionId;
        }

        // SELECTION CREATORS
        // LOOKUP SELECTION BY ID (Null means that the ID is invalid)
        public AttributeInfo lookupSelectionInfo (int id) 
        {
            if (id < 0 || id >= NUM_SELECTIONS)
                return null;
            return SELECTION_INFO_ARRAY[id];
        }

        // MAKE SELECTION   BY ID (-1 means that the ID is invalid)
        public int makeSelection (int selectionId)
        {
            switch ((SelectionId) selectionId)
            {
                case SelectionId.GetLogLevel:
                    d_selectionId = SelectionId.GetLogLevel;
                    d_selection = 0;
                    break;
                case SelectionId.GetTime:
                    d_selectionId = SelectionId.GetTime;
                    d_selection = (double) 0;
                    break;
                case SelectionId.GetHttpProxyPort:
                    d_selectionId = SelectionId.GetHttpProxyPort;
                    d_selection = 0;
                    break;
                case SelectionId.GetHFNProxyPort:
                    d_selectionId = SelectionId.GetHFNProxyPort;
                    d_selection = 0;
                    break;
                case SelectionId.GetProxyInfo:
                    d_selectionId = SelectionId.GetProxyInfo;
                    d_selection = new ProxyInfo ();
                    break;
                case SelectionId.GetEnvironmentInfo:
                    d_selectionId = SelectionId.GetEnvironmentInfo;
                    d_selection = new EnvironmentInfo ();
                    break;
                default :
                    return -1; // ERROR
            }
            return 0;
        }

        // MAKE SELECTION BY ID (ENUM)
        public void makeSelection (SelectionId selectionId)
        {
            if (makeSelection((int) selectionId) < 0)
            {
                throw new System.ArgumentException ("Invalid selectionId");
            }
        }

        // MANIPULATING
        public  int manipulateSelection (AttributeManipulator manip)
        {
            switch (d_selectionId)
            {
                case SelectionId.GetLogLevel:
                    d_selection = manip.manipulateAttribute((int) d_selection,SELECTION_INFO_ARRAY[0]);
                    break;
                case SelectionId.GetTime:
                    d_selection = manip.manipulateAttribute((double) d_selection,SELECTION_INFO_ARRAY[1]);
                    break;
                case SelectionId.GetHttpProxyPort:
                    d_selection = manip.manipulateAttribute((int) d_selection,SELECTION_INFO_ARRAY[2]);
                    break;
                case SelectionId.GetHFNProxyPort:
                    d_selection = manip.manipulateAttribute((int) d_selection,SELECTION_INFO_ARRAY[3]);
                    break;
                case SelectionId.GetProxyInfo:
                    manip.manipulateAttribute((ProxyInfo) d_selection,SELECTION_INFO_ARRAY[4]);
                    break;
                case SelectionId.GetEnvironmentInfo:
                    manip.manipulateAttribute((EnvironmentInfo) d_selection,SELECTION_INFO_ARRAY[5]);
                    break;
                default :
                    return -1; // ERROR
            }
            return 0;
        }

        public int accessSelection (AttributeVisitor visitor)
        {
            switch (d_selectionId)
            {
                case SelectionId.GetLogLevel:
                    visitor.visitAttribute((int) d_selection,SELECTION_INFO_ARRAY[0]);
                    break;
                case SelectionId.GetTime:
                    visitor.visitAttribute((double) d_selection,SELECTION_INFO_ARRAY[1]);
                    break;
                case SelectionId.GetHttpProxyPort:
                    visitor.visitAttribute((int) d_selection,SELECTION_INFO_ARRAY[2]);
                    break;
                case SelectionId.GetHFNProxyPort:
                    visitor.visitAttribute((int) d_selection,SELECTION_INFO_ARRAY[3]);
                    break;
                case SelectionId.GetProxyInfo:
                    visitor.visitAttribute((ProxyInfo) d_selection,SELECTION_INFO_ARRAY[4]);
                    break;
                case SelectionId.GetEnvironmentInfo:
                    visitor.visitAttribute((EnvironmentInfo) d_selection,SELECTION_INFO_ARRAY[5]);
                    break;
                default :
                    return -1; // ERROR
            }
            return 0;
        }

			#endregion

        //
        //            External API
        //

        //            Selection Support
        //
        [System.Xml.Serialization.XmlIgnore]
        public object Selection
        {
            get {
                return d_selection;
            }
        }


        // The attribute 'GetLogLevel'
        [System.Xml.Serialization.XmlIgnore]
        public int GetLogLevel
        {
            get {
                if (d_selectionId == SelectionId.GetLogLevel)
                {
                    return (int) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetLogLevel;
                this.d_selection = value;
            }
        }

        // The attribute 'GetTime'
        [System.Xml.Serialization.XmlIgnore]
        public double GetTime
        {
            get {
                if (d_selectionId == SelectionId.GetTime)
                {
                    return (double) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetTime;
                this.d_selection = value;
            }
        }

        // The attribute 'GetHttpProxyPort'
        [System.Xml.Serialization.XmlIgnore]
        public int GetHttpProxyPort
        {
            get {
                if (d_selectionId == SelectionId.GetHttpProxyPort)
                {
                    return (int) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetHttpProxyPort;
                this.d_selection = value;
            }
        }

        // The attribute 'GetHFNProxyPort'
        [System.Xml.Serialization.XmlIgnore]
        public int GetHFNProxyPort
        {
            get {
                if (d_selectionId == SelectionId.GetHFNProxyPort)
                {
                    return (int) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetHFNProxyPort;
                this.d_selection = value;
            }
        }

        // The attribute 'GetProxyInfo'
        [System.Xml.Serialization.XmlIgnore]
        public ProxyInfo GetProxyInfo
        {
            get {
                if (d_selectionId == SelectionId.GetProxyInfo)
                {
                    return (ProxyInfo) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetProxyInfo;
                this.d_selection = value;
            }
        }

        // The attribute 'GetEnvironmentInfo'
        [System.Xml.Serialization.XmlIgnore]
        public EnvironmentInfo GetEnvironmentInfo
        {
            get {
                if (d_selectionId == SelectionId.GetEnvironmentInfo)
                {
                    return (EnvironmentInfo) d_selection;
                }
                else
                {
             		throw new System.SystemException ("Invalid Selection");
                }
            }
            set {
                this.d_selectionId = SelectionId.GetEnvironmentInfo;
                this.d_selection = value;
            }
        }
        #region Equals, GetHashCode
        public override bool Equals(Object o) {  
            if (o is Response) 
            {
               Response p = (Response )o;
               if (d_selectionId != p.d_selectionId)
               {
                   return false;
               }
               if (d_selection == null) 
               {
                   return p.d_selection == null;
               }
               else
               {
                   return d_selection.Equals(p.d_selection);
               }
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode() { 
             return base.GetHashCode(); 
        }
        #endregion
        #endregion
    }
}
