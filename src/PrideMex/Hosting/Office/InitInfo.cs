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
	public class InitInfo : EncodeableSequence
	{

		#region Get/Set methods
		/// <summary>
		/// Gets or sets the value of the {@code proxiUri} attribute.
		/// </summary>
		public string proxiUri {
			get { return d_proxiUri; }
			set { d_proxiUri = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code localUri} attribute.
		/// </summary>
		public string localUri {
			get { return d_localUri; }
			set { d_localUri = value; }
		}
		#endregion

		#region Attribute Information
		/// <summary>
		/// This {@code AttributeInfo} array is used to identify the
		/// characteristics of the attributes of this {@code Encodeable}.
		/// </summary>
		public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, DataType.CHAR_ARRAY,
				"proxiUri",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, DataType.CHAR_ARRAY,
				"localUri",
				/* isOptional */ false),
		};

		/// <summary>
		/// The number of attributes in this {@code Encodeable}.
		/// </summary>
		public const int NUM_ATTRIBUTES = 2;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code proxiUri} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE1 =
			0;

		/// <summary>
		/// Numeric value of the ID of the {@code proxiUri} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code localUri} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE2 =
			1;

		/// <summary>
		/// Numeric value of the ID of the {@code localUri} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

		/// <summary>
		/// The name of this class.
		/// </summary>
		public const string CLASS_NAME = "InitInfo";

		/// <summary>
		/// Look up the characteristics of an attribute using the specified
		/// numeric {@code id}.
		/// </summary>
		/// <param name="id">Numeric ID of attribute for which information is needed.</param>
		/// <returns>The {@code AttributeInfo} of the attribute.</returns>
		public AttributeInfo LookupAttributeInfo(int id) {
			switch (id) {
				case ATTRIBUTE_ID_ATTRIBUTE1:
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
				case ATTRIBUTE_ID_ATTRIBUTE2:
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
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
			visitor.visitAttribute(this.d_proxiUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			visitor.visitAttribute(this.d_localUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
					visitor.visitAttribute(this.d_proxiUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					visitor.visitAttribute(this.d_localUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
			this.d_proxiUri = (string) manip.manipulateAttribute(this.d_proxiUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			this.d_localUri = (string) manip.manipulateAttribute(this.d_localUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
					this.d_proxiUri = (string) manip.manipulateAttribute(this.d_proxiUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					this.d_localUri = (string) manip.manipulateAttribute(this.d_localUri, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
					break;
				default:
					throw new System.ArgumentException("Invalid attributeid: " + attributeId);
			}
			return 0;
		}
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructor for the {@code InitInfo} class.
		/// </summary>
		public InitInfo() {
			init();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a new deep copy of this {@code InitInfo}.
		/// </summary>
		public object Clone() {
			InitInfo newInitInfo =
				new InitInfo();
			newInitInfo.d_proxiUri = this.d_proxiUri;
			newInitInfo.d_localUri = this.d_localUri;
			return newInitInfo;
		}

		/// <summary>
		/// Reset this {@code InitInfo} to its default state.
		/// </summary>
		public void reset() {
			init();
		}

		public override bool Equals(object o) {
			if (o is InitInfo) {
				InitInfo temp = (InitInfo) o;
				if (d_proxiUri != null && !d_proxiUri.Equals(temp.d_proxiUri)) {
					return false;
				}
				if (d_localUri != null && !d_localUri.Equals(temp.d_localUri)) {
					return false;
				}
	
				return true;
			}
			return false;
		}

		public override int GetHashCode() {
			unchecked {
				int hash = 17;
				hash = hash * 31 + (d_proxiUri == null ? 0 : d_proxiUri.GetHashCode());
				hash = hash * 31 + (d_localUri == null ? 0 : d_localUri.GetHashCode());
				return hash;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Clears the fields within this {@code InitInfo} and sets its
		/// elements to their default values.
		/// </summary>
		private void init() {
			this.d_proxiUri = System.String.Empty;
			this.d_localUri = System.String.Empty;
		}
		#endregion

		#region Private Data
		private string d_proxiUri;
		private string d_localUri;
		#endregion
	}
}
