using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;
using System.Xml.Serialization;

namespace PrideMex.Hosting.Sandbox.Process.Schemas
{
	/// <summary>
	/// The <code>GenericResult</code> sequence.
	/// </summary>
	public class GenericResult : EncodeableSequence, ICloneable
	{
		#region Constructors
		/// <summary>
		/// The default constructor for the <code>GenericResult</code> sequence.
		/// </summary>
		public GenericResult() 
		{
			// A new GenericResult has resultCode 0 and error null.
			init();
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Return a deep copy of this <code>GenericResult</code> sequence.
		/// </summary>
		public object Clone()
		{
			// Both fields are an int and an immutable string, so the copy cannot be changed
			// through the original.
			GenericResult ret = new GenericResult();
			ret.d_resultCode = this.d_resultCode;
			ret.d_error = this.d_error;
			return (ret);
		}
		#endregion

		#region Constants
		/// <summary>
		/// The constant corresponding to the class of this
		/// <code>GenericResult</code> sequence.
		/// </summary>
		public const string CLASS_NAME = "GenericResult";
		/// <summary>
		/// The number of attributes for this
		/// <code>GenericResult</code> sequence.
		/// </summary>
		public const int NUM_ATTRIBUTES = 2;
        /// <summary>
        /// The index corresponding to the 
	    /// <code>resultCode</code> attribute.  This
        /// corresponds to the identifier 
	    /// <code>ATTRIBUTE_ID_ATTRIBUTE1</code>.
	    /// <code>ATTRIBUTE_INFO_ARRAY[0]</code> is the
	    /// corresponding <code>AttributeInfo</code>
	    /// for this attribute.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
        /// <summary>
        /// The index corresponding to the 
	    /// <code>error</code> attribute.  This
        /// corresponds to the identifier 
	    /// <code>ATTRIBUTE_ID_ATTRIBUTE2</code>.
	    /// <code>ATTRIBUTE_INFO_ARRAY[1]</code> is the
	    /// corresponding <code>AttributeInfo</code>
	    /// for this attribute.
        /// </summary>
        public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
		/// <summary>
		/// The id corresponding to the 
		/// <code>resultCode</code> attribute.  This
		/// id is returned by the <code>lookupAttributeInfo</code>
		/// method.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
		/// <summary>
		/// The id corresponding to the 
		/// <code>error</code> attribute.  This
		/// id is returned by the <code>lookupAttributeInfo</code>
		/// method.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
		/// <summary>
		/// The <code>AttributeInfo</code> array containing
		/// the meta information for each
		/// attribute of this <code>GenericResult</code> object.
		/// </summary>
		public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = 
		{

			new AttributeInfo(
				GenericResult.ATTRIBUTE_ID_ATTRIBUTE1,
				1,
				"resultCode",
				false),

			new AttributeInfo(
				GenericResult.ATTRIBUTE_ID_ATTRIBUTE2,
				4,
				"error",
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
		/// <code>GenericResult</code> attribute with identifier
		/// <code>id</code>, the identifier of an attribute of this
		/// <code>GenericResult</code> object.
		/// If <code>id</code> does not correspond to a valid identifier,
		/// return <code>null</code>.
		/// </summary>
		public AttributeInfo LookupAttributeInfo(int id)
		{
			// Ids and array indexes have the same values here but are separate constants. A lookup
			// maps id to index rather than using the id as the index.
			switch (id) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
				case ATTRIBUTE_ID_ATTRIBUTE2 :
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
				default :
					return null;
			}
		}
		/// <summary>
		/// Invoke the <code>visitAttribute</code> method on the specified
		/// <params>visitor</params> for each attribute
		/// belonging to this <code>GenericResult</code> class
		/// using the specified <params>visitor</params>.
		/// </summary>
		public int AccessAttributes(AttributeVisitor visitor)
		{
			// Both attributes are visited in array order, resultCode first and then error.
			visitor.visitAttribute(
				d_resultCode, 
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

			visitor.visitAttribute(
				d_error, 
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

			return 0;
		}
		/// <summary>
		/// Invoke the <code>visitAttribute</code> method on the specified
		/// <params>visitor</params> for the attribute
		/// corresponding to the specified <params>attributeId</params>,
		/// belonging to this
		/// <code>GenericResult</code> class.  The behavior
		/// is undefined if <params>attributeId</params> is not the id of any
		/// attribute belonging to this <code>GenericResult</code> class.
		/// </summary>
		public int AccessAttribute(
			AttributeVisitor visitor,
			int attributeId)
		{
			// An unknown id throws ArgumentException here, whereas LookupAttributeInfo returns
			// null for it.
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
				visitor.visitAttribute(
					d_resultCode, 
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case 		ATTRIBUTE_ID_ATTRIBUTE2 :
				visitor.visitAttribute(
					d_error, 
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
		/// belonging to this <code>GenericResult</code> class.
		/// </summary>
		public int ManipulateAttributes(AttributeManipulator manip)
		{
			// Each field is replaced by the manipulator's return value, in the same order as
			// AccessAttributes.
			d_resultCode = manip.manipulateAttribute(
				d_resultCode,
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);

			d_error = manip.manipulateAttribute(
				d_error,
				ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);

			return 0;
		}

		/// <summary>
		/// Invoke the <code>manipulateAttribute</code> method on the specified
		/// <params>manipulator</params> for the attribute
		/// corresponding to the specified <params>attributeId</params>,
		/// belonging to this
		/// <code>GenericResult</code> class. The behavior
		/// is undefined if <params>attributeId</params> is not the id of any
		/// attribute belonging to this <code>GenericResult</code> class.
		/// </summary>
		public int ManipulateAttribute(
			AttributeManipulator manip,
			int attributeId)
		{
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1 :
					d_resultCode = manip.manipulateAttribute(
						d_resultCode,
						ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;	
			case ATTRIBUTE_ID_ATTRIBUTE2 :
				d_error = manip.manipulateAttribute(
					d_error,
					ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;	
				default :
					throw new System.ArgumentException(
						"Invalid attributeid: " + attributeId);
			}		
			return 0;
		}
		/// <summary>
		/// Accessor for the <code>resultCode</code> attribute.
		/// ATTENTION: This attribute does not support the DEFAULT specification, and
        /// does not return a default value if an explicit value has not been
        /// set.
		/// </summary>
		public int resultCode
		{
			// No range check is made; any int is stored as the result code.
			set {
				d_resultCode = value;
			}
			get {
				return d_resultCode;
			}
		}
		/// <summary>
		/// Accessor for the <code>error</code> attribute.
		/// </summary>
		public string error
		{
			set {
				d_error = value;
			}
			get {
				return d_error;
			}
		}

		/// <summary>
		/// Method to support equality check for
		/// <code>GenericResult</code> object instances.
		/// </summary>
		public override bool Equals(
			object o)
		{
			if (o is GenericResult) {
				GenericResult lhs = this;
				GenericResult rhs = (GenericResult) o;
				if  (lhs.d_resultCode != rhs.d_resultCode) {
					return false;
				}
				// error is compared only when this instance's error is non-null. When it is null,
				// only resultCode decides equality, so a.Equals(b) and b.Equals(a) can differ.
				if (null != lhs.d_error) {
					if (!lhs.d_error.Equals(rhs.d_error)) {
						return false;
					}
				}
				

			    return true;
			}
			return false;
		}

		/// <summary>
		/// Method to support hashing of
		/// <code>GenericResult</code> object instances.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		#endregion

		#region Private Members
		private int d_resultCode;
		private string d_error;
		
		/// <summary>
		/// The constructor and reset both call this, so a reset object equals a new one.
		/// </summary>
		private void init() {
			d_resultCode = 0;
			d_error = null;
		}

		#endregion
	}
}
