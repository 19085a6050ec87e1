/*
 * Models a request as a tagged union: one selection id plus one object holding the payload for
 * that id. Callers choose a variant either through makeSelection, which creates a default payload,
 * or through a typed property setter, which stores the value given. Typed getters throw unless the
 * stored id matches. The codec layer reaches the payload through accessSelection and
 * manipulateSelection, which switch on the id and pass the SELECTION_INFO_ARRAY entry at the same
 * position. Before any selection is made the id is Undefined and the payload null, and both codec
 * methods return -1 in that state.
 */
namespace PrideMex.Hosting.Service.ScAppService.Msg
{ 	
	using System;
	using System.Xml.Serialization;
	using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

	public class Request : EncodeableChoice, ICloneable
	{		
		#region Constructors

		public Request() : base()
		{
			// Starts in the Undefined state with no payload.
			reset();
		}

		#endregion
		#region ICloneable Methods

		public object Clone()
		{
			Request ret = new Request();
			ret.d_selectionId = this.d_selectionId;
			// Only the id and the payload reference are copied, so the clone and this request
			// share the same payload object.
			ret.d_selection = this.d_selection;
			return ret;
		}
		public void reset()
		{
			d_selectionId = SelectionId.Undefined;
			d_selection = null;
		}

		#endregion

		#region Selection Interface

		/// <summary>
		/// Same value as GetSelectionId, given as an int for callers that work with raw ids.
		/// </summary>
		public int selectionId() 
		{
			return (int)d_selectionId;
		}

		public SelectionId GetSelectionId()
		{
			return d_selectionId;
		}

		public AttributeInfo lookupSelectionInfo(int id)
		{
			// Ids serve directly as array positions because SELECTION_INFO_ARRAY is ordered by
			// SelectionId value. For example, id 6 returns the ProcessImageById entry, while -1 or
			// 9 return null.
			if (id < 0 || id >= NUM_SELECTIONS)
				return null;
			return SELECTION_INFO_ARRAY[id];
		}
		

		public int makeSelection(int selectionId)
		{
			// Each case replaces both the id and the payload and drops any previous payload.
			// String variants start as an empty string and the others as a newly constructed
			// message object.
			switch (selectionId) 
			{
				case (int) SelectionId.SCAppStartupInfo:
					d_selectionId = SelectionId.SCAppStartupInfo;
					d_selection = new SCAppStartupInfo();
					break;
				case (int) SelectionId.SCWindowlessAppStartupInfo:
					d_selectionId = SelectionId.SCWindowlessAppStartupInfo;
					d_selection = new SCWindowlessAppStartupInfo();
					break;
				case (int) SelectionId.SCWindowlessAppExceptionMessage:
					d_selectionId = SelectionId.SCWindowlessAppExceptionMessage;
					d_selection = "";
					break;
				case (int) SelectionId.GetImageById:
					d_selectionId = SelectionId.GetImageById;
					d_selection = new GetImageByIdRequest();
					break;
				case (int) SelectionId.GetImageByIdBulk:
					d_selectionId = SelectionId.GetImageByIdBulk;
					d_selection = new GetImageByIdBulkRequest();
					break;
				case (int) SelectionId.ProcessSCMessage:
					d_selectionId = SelectionId.ProcessSCMessage;
					d_selection = new ProcessSCMessage();
					break;
				case (int) SelectionId.ProcessImageById:
					d_selectionId = SelectionId.ProcessImageById;
					d_selection = new ProcessImageById();
					break;
				case (int) SelectionId.SendHostRequest:
					d_selectionId = SelectionId.SendHostRequest;
					d_selection = "";
					break;
				case (int) SelectionId.OnHostMessage:
					d_selectionId = SelectionId.OnHostMessage;
					d_selection = "";
					break;
				default:
					// Unknown ids leave the current selection untouched and report -1.
					return -1;
			}
			return 0;
		}

		public void makeSelection(SelectionId selectionId)
		{
			// This typed overload turns the -1 result into an ArgumentException, for example when
			// given SelectionId.Undefined.
			if (makeSelection((int)selectionId) < 0)
				throw new System.ArgumentException("Invalid selectionId");
		}

		public int manipulateSelection(AttributeManipulator manip)
		{
			// For object payloads the manipulator's return value is ignored, so only changes made
			// to the existing object persist. For string payloads the returned string is stored
			// back, because a string cannot be changed in place.
			switch(d_selectionId)
			{
				case (SelectionId.SCAppStartupInfo):
					manip.manipulateAttribute((SCAppStartupInfo)d_selection, SELECTION_INFO_ARRAY[0]);
					break;
				case (SelectionId.SCWindowlessAppStartupInfo):
					manip.manipulateAttribute((SCWindowlessAppStartupInfo)d_selection, SELECTION_INFO_ARRAY[1]);
					break;
				case (SelectionId.SCWindowlessAppExceptionMessage):
					d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[2]);
					break;
				case (SelectionId.GetImageById):
					manip.manipulateAttribute((GetImageByIdRequest)d_selection, SELECTION_INFO_ARRAY[3]);
					break;
				case (SelectionId.GetImageByIdBulk):
					manip.manipulateAttribute((GetImageByIdBulkRequest)d_selection, SELECTION_INFO_ARRAY[4]);
					break;
				case (SelectionId.ProcessSCMessage):
					manip.manipulateAttribute((ProcessSCMessage)d_selection, SELECTION_INFO_ARRAY[5]);
					break;
				case (SelectionId.ProcessImageById):
					manip.manipulateAttribute((ProcessImageById)d_selection, SELECTION_INFO_ARRAY[6]);
					break;
				case (SelectionId.SendHostRequest):
					d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[7]);
					break;
				case (SelectionId.OnHostMessage):
					d_selection = manip.manipulateAttribute((string)d_selection, SELECTION_INFO_ARRAY[8]);
					break;
				default:
					// In the Undefined state there is no payload to manipulate.
					return (-1);
			}			
			return 0;
		}

		public int accessSelection(AttributeVisitor visitor)
		{
			// Mirrors manipulateSelection: the payload is cast to the type its id implies and
			// passed with the array entry at the same index as the id.
			switch(d_selectionId)
			{
				case (SelectionId.SCAppStartupInfo):
					visitor.visitAttribute((SCAppStartupInfo)d_selection, SELECTION_INFO_ARRAY[0]);
					break;
				case (SelectionId.SCWindowlessAppStartupInfo):
					visitor.visitAttribute((SCWindowlessAppStartupInfo)d_selection, SELECTION_INFO_ARRAY[1]);
					break;
				case (SelectionId.SCWindowlessAppExceptionMessage):
					visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[2]);
					break;
				case (SelectionId.GetImageById):
					visitor.visitAttribute((GetImageByIdRequest)d_selection, SELECTION_INFO_ARRAY[3]);
					break;
				case (SelectionId.GetImageByIdBulk):
					visitor.visitAttribute((GetImageByIdBulkRequest)d_selection, SELECTION_INFO_ARRAY[4]);
					break;
				case (SelectionId.ProcessSCMessage):
					visitor.visitAttribute((ProcessSCMessage)d_selection, SELECTION_INFO_ARRAY[5]);
					break;
				case (SelectionId.ProcessImageById):
					visitor.visitAttribute((ProcessImageById)d_selection, SELECTION_INFO_ARRAY[6]);
					break;
				case (SelectionId.SendHostRequest):
					visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[7]);
					break;
				case (SelectionId.OnHostMessage):
					visitor.visitAttribute((string)d_selection, SELECTION_INFO_ARRAY[8]);
					break;
				default:
					return (-1);
			}			
			return 0;
		}

		#endregion
		#region Accessors

		/// <summary>
		/// Raw payload for generic callers. XmlIgnore keeps this and the typed properties out of
		/// XmlSerializer output.
		/// </summary>
		[XmlIgnore]
		public object Selection
		{
			get
			{
				return d_selection;
			}
		}

		[XmlIgnore]
		public SCAppStartupInfo SCAppStartupInfo
		{
			get
			{
				// The getter checks the id first, so reading a variant that is not selected throws
				// SystemException instead of failing on the cast.
				if(SelectionId.SCAppStartupInfo != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (SCAppStartupInfo)d_selection;
			}
			set
			{
				// The setter switches the selection to this variant without checking the value, so
				// a null payload can be stored.
				d_selectionId = SelectionId.SCAppStartupInfo;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public SCWindowlessAppStartupInfo SCWindowlessAppStartupInfo
		{
			get
			{
				if(SelectionId.SCWindowlessAppStartupInfo != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (SCWindowlessAppStartupInfo)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.SCWindowlessAppStartupInfo;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public string SCWindowlessAppExceptionMessage
		{
			get
			{
				if(SelectionId.SCWindowlessAppExceptionMessage != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (string)d_selection;
			}
			set
			{
				// String variants are stored as given; setting one replaces whatever object
				// payload was held before.
				d_selectionId = SelectionId.SCWindowlessAppExceptionMessage;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public GetImageByIdRequest GetImageById
		{
			get
			{
				if(SelectionId.GetImageById != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (GetImageByIdRequest)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.GetImageById;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public GetImageByIdBulkRequest GetImageByIdBulk
		{
			get
			{
				if(SelectionId.GetImageByIdBulk != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (GetImageByIdBulkRequest)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.GetImageByIdBulk;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public ProcessSCMessage ProcessSCMessage
		{
			get
			{
				if(SelectionId.ProcessSCMessage != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (ProcessSCMessage)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.ProcessSCMessage;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public ProcessImageById ProcessImageById
		{
			get
			{
				if(SelectionId.ProcessImageById != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (ProcessImageById)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.ProcessImageById;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public string SendHostRequest
		{
			get
			{
				if(SelectionId.SendHostRequest != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (string)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.SendHostRequest;
				d_selection = value;
			}
		}

		[XmlIgnore]
		public string OnHostMessage
		{
			get
			{
				if(SelectionId.OnHostMessage != d_selectionId)
					throw new System.SystemException("Invalid Selection");
				return (string)d_selection;
			}
			set
			{
				d_selectionId = SelectionId.OnHostMessage;
				d_selection = value;
			}
		}
		#endregion
		#region object overrides

		public override bool Equals(object o)
		{
			if(!(o is Request))
				return false;
			Request rhs = (Request)o;
			// Two requests can be equal only when they hold the same variant; payload equality is
			// then left to the payload's own Equals.
			if (d_selectionId != rhs.d_selectionId)
				return false;
			// Two null payloads count as equal, which covers two new requests that are both
			// Undefined.
			if (d_selection == null && rhs.d_selection == null)
				return true;
			if (d_selection == null || rhs.d_selection == null)
				return false;
			return d_selection.Equals(rhs.d_selection);
		}
		public override int GetHashCode() { return base.GetHashCode(); }

		#endregion

		#region Selection ID Definition
		/// <summary>
		/// Values 0 to 8 also serve as positions in SELECTION_INFO_ARRAY and as case labels in
		/// makeSelection; Undefined (-1) means nothing is selected.
		/// </summary>
		public enum SelectionId
		{
			Undefined = -1,
			SCAppStartupInfo = 0,
			SCWindowlessAppStartupInfo = 1,
			SCWindowlessAppExceptionMessage = 2,
			GetImageById = 3,
			GetImageByIdBulk = 4,
			ProcessSCMessage = 5,
			ProcessImageById = 6,
			SendHostRequest = 7,
			OnHostMessage = 8
		}
		#endregion
		/// <summary>
		/// Must equal the number of selectable variants and the length of SELECTION_INFO_ARRAY,
		/// since lookupSelectionInfo bounds-checks ids against it.
		/// </summary>
		public const int     NUM_SELECTIONS = 9;

		public const string CLASS_NAME = "Request";

		/// <summary>
		/// Entries are listed in SelectionId order. The String-typed entries (2, 7 and 8) match the
		/// variants held as plain strings.
		/// </summary>
		public static readonly AttributeInfo[] SELECTION_INFO_ARRAY  = {
			new AttributeInfo(    0,    AttributeType.Choice,
	                           "SCAppStartupInfo", false),
			new AttributeInfo(    1,    AttributeType.Choice,
	                           "SCWindowlessAppStartupInfo", false),
			new AttributeInfo(    2,    AttributeType.String,
	                           "SCWindowlessAppExceptionMessage", false),
			new AttributeInfo(    3,    AttributeType.Choice,
	                           "GetImageById", false),
			new AttributeInfo(    4,    AttributeType.Choice,
	                           "GetImageByIdBulk", false),
			new AttributeInfo(    5,    AttributeType.Choice,
	                           "ProcessSCMessage", false),
			new AttributeInfo(    6,    AttributeType.Choice,
	                           "ProcessImageById", false),
			new AttributeInfo(    7,    AttributeType.String,
	                           "SendHostRequest", false),
			new AttributeInfo(    8,    AttributeType.String,
	                           "OnHostMessage", false)
		};
		#region Private Members
		/// <summary>
		/// Every method that sets this field also sets d_selection. The two must agree for the
		/// casts in the codec methods and getters to succeed.
		/// </summary>
		private SelectionId d_selectionId;
		private object d_selection;
		#endregion
	}

}
