/*
 * Holds a four-field message record, two integers and two strings, and exposes it to the codec
 * layer by attribute id. Each field is described by one entry in a static AttributeInfo table.
 * Visitor and manipulator callers reach the fields either all together in table order or one at a
 * time by id. Construction and reset both go through init, so a new or reset instance holds zeros
 * and empty strings rather than nulls. Clone copies the field values into a new instance, and
 * Equals compares them field by field.
 */
namespace PrideMex.Hosting.Service.ScAppService.Msg
{ 	

	using System;
	using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

	/// <summary>
	/// Record type that Request creates and returns when its selection is ProcessImageById; the
	/// visitor and manipulator plumbing it plugs into comes from the codec base class.
	/// </summary>
	public class ProcessImageById : EncodeableSequence, ICloneable
	{
		public ProcessImageById() : base()
		{
			// Sets the defaults, so both string fields start as empty strings rather than null.
			init();
		}

		/// <summary>
		/// Returns a fresh instance holding the same field values as this object.
		/// </summary>
		public object Clone()
		{
			// All four fields are integers or immutable strings, so plain assignment gives a copy
			// that shares nothing changeable with this object.
			ProcessImageById ret = new ProcessImageById();
			ret.d_imageId = d_imageId;
			ret.d_correlationId = d_correlationId;
			ret.d_imagePath = d_imagePath;
			ret.d_errorMessage = d_errorMessage;
			return ret;
		}
		public void reset()
		{
			// Reset uses the same init as the constructor, so a reset object matches a newly built
			// one.
			init();
		}

		#region Attribute Information
		public const int NUM_ATTRIBUTES = 4;
		public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
		public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
		public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
		public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;

		/// <summary>
		/// Ids have the same values as the index constants above, so an attribute id can also be
		/// read as its position in ATTRIBUTE_INFO_ARRAY.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
		public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
		public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;

		/// <summary>
		/// Order must match the index constants: entry 0 is imageId, 1 correlationId, 2 imagePath
		/// and 3 errorMessage. The access and manipulate methods read the table only through those
		/// indexes.
		/// </summary>
		public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
			new AttributeInfo(
				ATTRIBUTE_ID_ATTRIBUTE1,
				AttributeType.Int32,
				"imageId",
				false),
			new AttributeInfo(
				ATTRIBUTE_ID_ATTRIBUTE2,
				AttributeType.Int32,
				"correlationId",
				false),
			new AttributeInfo(
				ATTRIBUTE_ID_ATTRIBUTE3,
				AttributeType.String,
				"imagePath",
				false),
			new AttributeInfo(
				ATTRIBUTE_ID_ATTRIBUTE4,
				AttributeType.String,
				"errorMessage",
				false)};

		public const string CLASS_NAME  = "ProcessImageById";
		#endregion
        
		#region Attributes Interface

		public AttributeInfo LookupAttributeInfo(int id)
		{
            // Unknown ids return null here, while AccessAttribute and ManipulateAttribute throw
            // ArgumentException for the same input.
            switch (id)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
                        return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
                case ATTRIBUTE_ID_ATTRIBUTE2:
                        return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
                case ATTRIBUTE_ID_ATTRIBUTE3:
                        return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
                case ATTRIBUTE_ID_ATTRIBUTE4:
                        return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
                default:
                    return null;
            }
		}

		public int AccessAttributes(AttributeVisitor visitor)
		{
	        // Fields are visited in table order, and the method returns 0 whatever the visitor
	        // does.
	        visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	        visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	        visitor.visitAttribute(d_imagePath, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
	        visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			return 0;
		}

		public int AccessAttribute(
        		AttributeVisitor visitor, int attributeId)
		{
            // For example, attributeId 2 visits only d_imagePath with table entry 2, while
            // attributeId 4 falls to the default case and throws.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
	    	    {
	            	visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE2:
	    	    {
	            	visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE3:
	    	    {
	            	visitor.visitAttribute(d_imagePath, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE4:
	    	    {
	            	visitor.visitAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
		            break;
	            }
                default:
		        {
            		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		        }
            }
			return 0;
		}
        
		public int ManipulateAttributes(AttributeManipulator manip)
		{
	        // Each field is replaced by whatever the manipulator returns, so a value the
	        // manipulator produces becomes the stored value.
	        d_imageId = manip.manipulateAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	        d_correlationId = manip.manipulateAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	        d_imagePath = manip.manipulateAttribute(d_imagePath, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
	        d_errorMessage = manip.manipulateAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			return 0;
		}

		public int ManipulateAttribute(
        		AttributeManipulator manip, int attributeId)
		{
            // Uses the same id mapping as AccessAttribute; an invalid id throws before any field
            // is changed.
            switch (attributeId)
            {
                case ATTRIBUTE_ID_ATTRIBUTE1:
	    	    {
	            	d_imageId = manip.manipulateAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE2:
	    	    {
	            	d_correlationId = manip.manipulateAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE3:
	    	    {
	            	d_imagePath = manip.manipulateAttribute(d_imagePath, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
		            break;
	            }
                case ATTRIBUTE_ID_ATTRIBUTE4:
	    	    {
	            	d_errorMessage = manip.manipulateAttribute(d_errorMessage, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
		            break;
	            }
                default:
		        {
            		throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		        }
            }
			return 0;
		}

		#endregion

		#region Accessors

		public int imageId
		{
			get
			{
            	return d_imageId;
			}
			set
			{
				d_imageId = value;
			}
		}

		public int correlationId
		{
			get
			{
            	return d_correlationId;
			}
			set
			{
				d_correlationId = value;
			}
		}

		public string imagePath
		{
			get
			{
            	return d_imagePath;
			}
			set
			{
				d_imagePath = value;
			}
		}

		public string errorMessage
		{
			get
			{
            	return d_errorMessage;
			}
			set
			{
				d_errorMessage = value;
			}
		}
		#endregion

		#region object overrides
		public override bool Equals(object o)
		{
			// Null and objects of any other type fail the is test, so they return false.
			if (o is ProcessImageById)
			{
				ProcessImageById obj = (ProcessImageById)o;
				// The integer fields must match exactly; the strings are then compared with
				// string.Equals, which compares their characters.
				if (this.d_imageId != obj.d_imageId)
					return false;
				if (this.d_correlationId != obj.d_correlationId)
					return false;
				if (this.d_imagePath != null && !this.d_imagePath.Equals(obj.d_imagePath))
					return false;
				if (this.d_errorMessage != null && !this.d_errorMessage.Equals(obj.d_errorMessage))
					return false;
				return true;
			}
			return false;
		}
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion

		#region Private Helper Functions

		/// <summary>
		/// Called by both the constructor and reset.
		/// </summary>
		private void init()
		{
			d_imageId = 0;
			d_correlationId = 0;
			d_imagePath = "";
			d_errorMessage = "";
		}
		#endregion

		/// <summary>
		/// Backing storage for the four attributes, read and written directly by the codec methods
		/// as well as by the properties.
		/// </summary>
		private int d_imageId;
		private int d_correlationId;
		private string d_imagePath;
		private string d_errorMessage;
	}

}
