using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using System.Xml.Serialization;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
	/// <summary>
	/// The <code>CreatePropertyInfo</code> sequence.
	/// </summary>
	public class CreatePropertyInfo : EncodeableSequence, ICloneable
	{
		#region Constructors
		/// <summary>
		/// The default constructor for the <code>CreatePropertyInfo</code> sequence.
		/// </summary>
		public CreatePropertyInfo() 
		{
			// A new CreatePropertyInfo has status, height and width all 0.
			init();
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Return a deep copy of this <code>CreatePropertyInfo</code> sequence.
		/// </summary>
		public object Clone()
		{
			// All three fields are ints, so the copy is fully independent of the original.
			CreatePropertyInfo ret = new CreatePropertyInfo();
			ret.d_status = this.d_status;
			ret.d_height = this.d_height;
			ret.d_width = this.d_width;
			return (ret);
		}
		#endregion

		#region Constants
		/// <summary>
		/// The constant corresponding to the class of this
		/// <code>CreatePropertyInfo</code> sequence.
		/// </summary>
		public const string CLASS_NAME = "CreatePropertyInfo";
		/// <summary>
		/// The number of attributes for this
		/// <code>CreatePropertyInfo</code> sequence.
		/// </summary>
		public const int NUM_ATTRIBUTES = 3;
        /// <summary>
        /// The index corresponding to the 
	    /// <code>status</code> attribute.  This
        /// corresponds to the identifier 
	    /// <code>ATTRIBUTE_ID_ATTRIBUTE1</code>.
	    /// <code>ATTRIBUTE_INFO_ARRAY[0]</code> is the
	    /// corresponding <code>AttributeInfo</code>
	    /// for this attribute.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        /// <summary>
        /// The index corresponding to the 
	    /// <code>height</code> attribute.  This
        /// corresponds to the identifier 
	    /// <code>ATTRIBUTE_ID_ATTRIBUTE2</code>.
	    /// <code>ATTRIBUTE_INFO_ARRAY[1]</code> is the
	    /// corresponding <code>AttributeInfo</code>
	    /// for this attribute.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
        /// <summary>
        /// The index corresponding to the 
	    /// <code>width</code> attribute.  This
        /// corresponds to the identifier 
	    /// <code>ATTRIBUTE_ID_ATTRIBUTE3</code>.
	    /// <code>ATTRIBUTE_INFO_ARRAY[2]</code> is the
	    /// corresponding <code>AttributeInfo</code>
	    /// for this attribute.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
		/// <summary>
		/// The id corresponding to the 
		/// <code>status</code> attribute.  This
		/// id is returned by the <code>lookupAttributeInfo</code>
		/// method.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
		/// <summary>
		/// The id corresponding to the 
		/// <code>height</code> attribute.  This
		/// id is returned by the <code>lookupAttributeInfo</code>
		/// method.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
		/// <summary>
		/// The id corresponding to the 
		/// <code>width</code> attribute.  This
		/// id is returned by the <code>lookupAttributeInfo</code>
		/// method.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
		/// <summary>
		/// The <code>AttributeInfo</code> array containing
		/// the meta information for each
		/// attribute of this <code>CreatePropertyInfo</code> object.
		/// </summary>
		public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = 
		{

			new AttributeInfo(
				CreatePropertyInfo.ATTRIBUTE_ID_ATTRIBUTE1,
				1,
				"status",
				false),

			new AttributeInfo(
				CreatePropertyInfo.ATTRIBUTE_ID_ATTRIBUTE2,
				1,
				"height",
				false),

			new AttributeInfo(
				CreatePropertyInfo.ATTRIBUTE_ID_ATTRIBUTE3,
				1,
				"width",
				false)
		};
		#endregion

		#region Public Instance Members

		/// <summary>
		/// Resets all attributes to their default values.
		/// </summary>
		public void reset() {
			init();
		}

		/// <summary>
		/// Return, as an <code>AttributeInfo</code> instance, the
		/// meta information corresponding to the attribute
		/// for this
		/// <code>CreatePropertyInfo</code> attribute with identifier
		/// <code>id</code>, the identifier of an attribute of this
		/// <code>CreatePropertyInfo</code> object.
		/// If <code>id</code> does not correspond to a valid identifier,
		/// return <code>null</code>.
		/// </summary>
		public AttributeInfo LookupAttributeInfo(int id)
		{
			// An unknown id returns null here rather than throwing.
			switch (id) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
				case ATTRIBUTE_ID_ATTRIBUTE2 :
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
				case ATTRIBUTE_ID_ATTRIBUTE3 :
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
				default :
					return null;
			}
		}
		/// <summary>
		/// Invoke the <code>visitAttribute</code> method on the specified
		/// <params>visitor</params> for each attribute
		/// belonging to this <code>CreatePropertyInfo</code> class
		/// using the specified <params>visitor</params>.
		/// </summary>
		public int AccessAttributes(AttributeVisitor visitor)
		{
			// Attributes are visited in array order: status, height, width.
			visitor.visitAttribute(
				d_status, 
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

			visitor.visitAttribute(
				d_height, 
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

			visitor.visitAttribute(
				d_width, 
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);

			return 0;
		}
		/// <summary>
		/// Invoke the <code>visitAttribute</code> method on the specified
		/// <params>visitor</params> for the attribute
		/// corresponding to the specified <params>attributeId</params>,
		/// belonging to this
		/// <code>CreatePropertyInfo</code> class.  The behavior
		/// is undefined if <params>attributeId</params> is not the id of any
		/// attribute belonging to this <code>CreatePropertyInfo</code> class.
		/// </summary>
		public int AccessAttribute(
			AttributeVisitor visitor,
			int attributeId)
		{
			// An unknown id throws ArgumentException, unlike LookupAttributeInfo, which returns
			// null.
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
				visitor.visitAttribute(
					d_status, 
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case 		ATTRIBUTE_ID_ATTRIBUTE2 :
				visitor.visitAttribute(
					d_height, 
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			case 		ATTRIBUTE_ID_ATTRIBUTE3 :
				visitor.visitAttribute(
					d_width, 
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
				break;
				default :
					throw new System.ArgumentException(
						"Invalid attributeid: " + attributeId);
			}

			return 0;
		}
		
		/// <summary>
		/// Invoke the <code>manipulateAttribute</code> method on the specified
		/// <params>manipulator</params> for each attribute
		/// belonging to this <code>CreatePropertyInfo</code> class.
		/// </summary>
		public int ManipulateAttributes(AttributeManipulator manip)
		{
			// Each field is replaced by the manipulator's return value, in the same order as
			// AccessAttributes.
			d_status = manip.manipulateAttribute(
				d_status,
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

			d_height = manip.manipulateAttribute(
				d_height,
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

			d_width = manip.manipulateAttribute(
				d_width,
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);

			return 0;
		}

		/// <summary>
		/// Invoke the <code>manipulateAttribute</code> method on the specified
		/// <params>manipulator</params> for the attribute
		/// corresponding to the specified <params>attributeId</params>,
		/// belonging to this
		/// <code>CreatePropertyInfo</code> class. The behavior
		/// is undefined if <params>attributeId</params> is not the id of any
		/// attribute belonging to this <code>CreatePropertyInfo</code> class.
		/// </summary>
		public int ManipulateAttribute(
			AttributeManipulator manip,
			int attributeId)
		{
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
					d_status = manip.manipulateAttribute(
						d_status,
						ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;	
			case ATTRIBUTE_ID_ATTRIBUTE2 :
				d_height = manip.manipulateAttribute(
					d_height,
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;	
			case ATTRIBUTE_ID_ATTRIBUTE3 :
				d_width = manip.manipulateAttribute(
					d_width,
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
				break;	
				default :
					throw new System.ArgumentException(
						"Invalid attributeid: " + attributeId);
			}		
			return 0;
		}
		/// <summary>
		/// Accessor for the <code>status</code> attribute.
		/// ATTENTION: This attribute does not support the DEFAULT specification, and
        /// does not return a default value if an explicit value has not been
        /// set.
		/// </summary>
		public int status
		{
			set {
				d_status = value;
			}
			get {
				return d_status;
			}
		}
		/// <summary>
		/// Accessor for the <code>height</code> attribute.
		/// ATTENTION: This attribute does not support the DEFAULT specification, and
        /// does not return a default value if an explicit value has not been
        /// set.
		/// </summary>
		public int height
		{
			// height and width accept any int, including zero and negative values. Nothing here
			// checks them.
			set {
				d_height = value;
			}
			get {
				return d_height;
			}
		}
		/// <summary>
		/// Accessor for the <code>width</code> attribute.
		/// ATTENTION: This attribute does not support the DEFAULT specification, and
        /// does not return a default value if an explicit value has not been
        /// set.
		/// </summary>
		public int width
		{
			set {
				d_width = value;
			}
			get {
				return d_width;
			}
		}

		/// <summary>
		/// Method to support equality check for
		/// <code>CreatePropertyInfo</code> object instances.
		/// </summary>
		public override bool Equals(
			object o)
		{
			// All three fields must match for equality. Objects of other types and null are
			// unequal.
			if (o is CreatePropertyInfo) {
				CreatePropertyInfo lhs = this;
				CreatePropertyInfo rhs = (CreatePropertyInfo) o;
				if  (lhs.d_status != rhs.d_status) {
					return false;
				}
				if  (lhs.d_height != rhs.d_height) {
					return false;
				}
					
				if  (lhs.d_width != rhs.d_width) {
					return false;
				}
					
			    return true;
			}
			return false;
		}

		/// <summary>
		/// Method to support hashing of
		/// <code>CreatePropertyInfo</code> object instances.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			hash = hash * 31 + d_status;
			hash = hash * 31 + d_height;
			hash = hash * 31 + d_width;
			return hash;
		}
		#endregion

		#region Private Members
		private int d_status;
		private int d_height;
		private int d_width;
		
		/// <summary>
		/// The constructor and reset share this, so both leave all three fields at 0.
		/// </summary>
		private void init() {
			d_status = 0;
			d_height = 0;
			d_width = 0;
		}

		#endregion
	}
}
