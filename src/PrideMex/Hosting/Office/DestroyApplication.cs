namespace PrideMex.Hosting.Office
{
	using System;
	using System.Diagnostics.CodeAnalysis;
#if ! NET_20 && ! NET_30
	using System.Runtime.CompilerServices;
#endif

	using Talrotrolp.Bravelor.impl.infr.codec.encodeable;


	/// <summary>
	/// This class does not contain any documentation.
	/// </summary>
	public class DestroyApplication : EncodeableSequence
	{

		#region Get/Set methods
		/// <summary>
		/// Gets or sets the value of the {@code PipeName} attribute.
		/// </summary>
		public string PipeName {
			get { return d_PipeName; }
			set { d_PipeName = value; }
		}
		#endregion

		#region Attribute Information
		/// <summary>
		/// This {@code AttributeInfo} array is used to identify the
		/// characteristics of the attributes of this {@code Encodeable}.
		/// </summary>
		public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, DataType.CHAR_ARRAY,
				"PipeName",
				/* isOptional */ false),
		};

		/// <summary>
		/// The number of attributes in this {@code Encodeable}.
		/// </summary>
		public const int NUM_ATTRIBUTES = 1;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code PipeName} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE1 =
			0;

		/// <summary>
		/// Numeric value of the ID of the {@code PipeName} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

		/// <summary>
		/// The name of this class.
		/// </summary>
		public const string CLASS_NAME = "DestroyApplication";

		/// <summary>
		/// Look up the characteristics of an attribute using the specified
		/// numeric {@code id}.
		/// </summary>
		/// <param name="id">Numeric ID of attribute for which information is needed.</param>
		/// <returns>The {@code AttributeInfo} of the attribute.</returns>
		public AttributeInfo LookupAttributeInfo(int id) {
			if (id == ATTRIBUTE_ID_ATTRIBUTE1) {
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
			}
			return null;
		}
		#endregion

		#region Access/Manipulate Methods
		/// <summary>
		/// Invoke the specified {@code visitor} passing in the value and
		/// characteristics of each attribute in this {@code Encodeable}. If any
		/// attribute is an {@code Encodeable} then recursively access its
		/// attributes.
		/// If {@code visitor} makes all of its access methods return non-zero
		/// then the remaining attributes of this {@code Encodeable} are skipped
		/// and this method returns immediately. Otherwise this method completes
		/// normally irrespective of any flags {@code visitor} returns from its
		/// access methods.
		/// </summary>
		/// <param name="visitor">The target {@code AttributeVisitor}.</param>
		/// <returns>Flags indicating the reason of early termination, if any, and {@code 0} otherwise.</returns>
		public int AccessAttributes(AttributeVisitor visitor) {
			visitor.visitAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			return 0;
		}

		/// <summary>
		/// Invoke the specified {@code visitor} passing in the value and
		/// characteristics of the attribute in this {@code Encodeable} which has
		/// the specified {@code attributeId}. If the attribute is an
		/// {@code Encodeable} then recursively access its attributes.
		/// </summary>
		/// <param name="visitor">The target {@code AttributeVisitor}.</param>
		/// <param name="attributeId">The id of the attribute to visit.</param>
		/// <returns>{@code 0} - Success, {@code nonzero} - error returned from the {@code visitor}.</returns>
		public int AccessAttribute(
			AttributeVisitor visitor, 
			int attributeId) {
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1:
					visitor.visitAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				default:
					throw new System.ArgumentException("Invalid attributeid: " + attributeId);
			}
			return 0;
		}

		/// <summary>
		/// Invoke the specified {@code manip} passing in the value and
		/// characteristics of each attribute in this {@code Encodeable}. If any
		/// attribute is an {@code Encodeable} then recursively access its
		/// attributes. The value of the attribute is set to the value returned
		/// from the corresponding invocation of {@code manip}.
		/// If {@code manip} makes all of its manipulate methods return non-zero
		/// then the remaining attributes of this {@code Encodeable} are skipped
		/// and this method returns immediately. Otherwise this method completes
		/// normally irrespective of any flags {@code manip} returns from its
		/// manipulate methods.
		/// </summary>
		/// <param name="manip">The target {@code AttributeManipulator}.</param>
		/// <returns>Flags indicating the reason of early termination, if any, and {@code 0} otherwise.</returns>
		public int ManipulateAttributes(
			AttributeManipulator manip) {
			this.d_PipeName = (string) manip.manipulateAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			return 0;
		}

		/// <summary>
		/// Invoke the specified {@code manip} passing in the value and
		/// characteristics of the attribute in this {@code Encodeable} which has
		/// the specified {@code attributeId}. If the attribute is an
		/// {@code Encodeable} then recursively access its attributes. The value
		/// of the attribute is set to the value returned from the corresponding
		/// invocation of {@code manip}.
		/// </summary>
		public int ManipulateAttribute(
			AttributeManipulator manip, 
			int attributeId) {
			switch (attributeId) {
				case ATTRIBUTE_ID_ATTRIBUTE1:
					this.d_PipeName = (string) manip.manipulateAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				default:
					throw new System.ArgumentException("Invalid attributeid: " + attributeId);
			}
			return 0;
		}
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructor for the {@code DestroyApplication} class.
		/// </summary>
		public DestroyApplication() {
			init();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a new deep copy of this {@code DestroyApplication}.
		/// </summary>
		public object Clone() {
			DestroyApplication newDestroyApplication =
				new DestroyApplication();
			newDestroyApplication.d_PipeName = this.d_PipeName;
			return newDestroyApplication;
		}

		/// <summary>
		/// Reset this {@code DestroyApplication} to its default state.
		/// </summary>
		public void reset() {
			init();
		}

		public override bool Equals(object o) {
			if (o is DestroyApplication) {
				DestroyApplication temp = (DestroyApplication) o;
				if (d_PipeName != null && !d_PipeName.Equals(temp.d_PipeName)) {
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

		#region Private Methods
		/// <summary>
		/// Clears the fields within this {@code DestroyApplication} and sets its
		/// elements to their default values.
		/// </summary>
		private void init() {
			this.d_PipeName = System.String.Empty;
		}
		#endregion

		#region Private Data
		private string d_PipeName;
		#endregion
	}
}
