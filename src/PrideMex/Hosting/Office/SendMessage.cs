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
	public class SendMessage : EncodeableSequence
	{

		#region Get/Set methods
		/// <summary>
		/// Gets or sets the value of the {@code to} attribute.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="to", Justification="Using generated code")]
		public string to {
			get { return d_to; }
			set { d_to = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code schema} attribute.
		/// </summary>
		public string schema {
			get { return d_schema; }
			set { d_schema = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code encoding} attribute.
		/// </summary>
		public int encoding {
			get { return d_encoding; }
			set { d_encoding = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code data} attribute.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Using generated code")]
		public byte[] data {
			get { return d_data; }
			set { d_data = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code cookie} attribute.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="Using generated code")]
		public byte[] cookie {
			get { return d_cookie; }
			set { d_cookie = value; }
		}
		#endregion

		#region Attribute Information
		/// <summary>
		/// This {@code AttributeInfo} array is used to identify the
		/// characteristics of the attributes of this {@code Encodeable}.
		/// </summary>
		public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, DataType.CHAR_ARRAY,
				"to",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, DataType.CHAR_ARRAY,
				"schema",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, DataType.INT32,
				"encoding",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, DataType.BYTE_ARRAY,
				"data",
				/* isOptional */ false,
				/* DefaultValue */ (byte) '\0'),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, DataType.BYTE_ARRAY,
				"cookie",
				/* isOptional */ false,
				/* DefaultValue */ (byte) '\0'),
		};

		/// <summary>
		/// The number of attributes in this {@code Encodeable}.
		/// </summary>
		public const int NUM_ATTRIBUTES = 5;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code to} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE1 =
			0;

		/// <summary>
		/// Numeric value of the ID of the {@code to} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code schema} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE2 =
			1;

		/// <summary>
		/// Numeric value of the ID of the {@code schema} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code encoding} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE3 =
			2;

		/// <summary>
		/// Numeric value of the ID of the {@code encoding} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code data} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE4 =
			3;

		/// <summary>
		/// Numeric value of the ID of the {@code data} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code cookie} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE5 =
			4;

		/// <summary>
		/// Numeric value of the ID of the {@code cookie} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;

		/// <summary>
		/// The name of this class.
		/// </summary>
		public const string CLASS_NAME = "SendMessage";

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
				case ATTRIBUTE_ID_ATTRIBUTE3:
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
				case ATTRIBUTE_ID_ATTRIBUTE4:
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4];
				case ATTRIBUTE_ID_ATTRIBUTE5:
					return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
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
			visitor.visitAttribute(this.d_to, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			visitor.visitAttribute(this.d_schema, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
			visitor.visitAttribute(this.d_encoding, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
			visitor.visitAttribute(this.d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			visitor.visitAttribute(this.d_cookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
					visitor.visitAttribute(this.d_to, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					visitor.visitAttribute(this.d_schema, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE3:
					visitor.visitAttribute(this.d_encoding, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE4:
					visitor.visitAttribute(this.d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE5:
					visitor.visitAttribute(this.d_cookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
			this.d_to = (string) manip.manipulateAttribute(this.d_to, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			this.d_schema = (string) manip.manipulateAttribute(this.d_schema, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
			this.d_encoding = (int) manip.manipulateAttribute(this.d_encoding, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
			this.d_data = (byte[]) manip.manipulateAttribute(this.d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			this.d_cookie = (byte[]) manip.manipulateAttribute(this.d_cookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
					this.d_to = (string) manip.manipulateAttribute(this.d_to, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					this.d_schema = (string) manip.manipulateAttribute(this.d_schema, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE3:
					this.d_encoding = (int) manip.manipulateAttribute(this.d_encoding, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE4:
					this.d_data = (byte[]) manip.manipulateAttribute(this.d_data, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE5:
					this.d_cookie = (byte[]) manip.manipulateAttribute(this.d_cookie, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
					break;
				default:
					throw new System.ArgumentException("Invalid attributeid: " + attributeId);
			}
			return 0;
		}
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructor for the {@code SendMessage} class.
		/// </summary>
		public SendMessage() {
			init();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a new deep copy of this {@code SendMessage}.
		/// </summary>
		public object Clone() {
			SendMessage newSendMessage =
				new SendMessage();
			newSendMessage.d_to = this.d_to;
			newSendMessage.d_schema = this.d_schema;
			newSendMessage.d_encoding = this.d_encoding;
			newSendMessage.d_data = this.d_data == null ? null : (byte[]) this.d_data.Clone();
			newSendMessage.d_cookie = this.d_cookie == null ? null : (byte[]) this.d_cookie.Clone();
			return newSendMessage;
		}

		/// <summary>
		/// Reset this {@code SendMessage} to its default state.
		/// </summary>
		public void reset() {
			init();
		}

		public override bool Equals(object o) {
			if (o is SendMessage) {
				SendMessage temp = (SendMessage) o;
				if (!System.String.Equals(d_to, temp.d_to)) {
					return false;
				}
				if (d_schema != null && !d_schema.Equals(temp.d_schema)) {
					return false;
				}
				if (d_encoding != temp.d_encoding) {
					return false;
				}
				if (!BytesEqual(d_data, temp.d_data)) {
					return false;
				}
				if (!BytesEqual(d_cookie, temp.d_cookie)) {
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
		/// Clears the fields within this {@code SendMessage} and sets its
		/// elements to their default values.
		/// </summary>
		private void init() {
			this.d_to = null;
			this.d_schema = System.String.Empty;
			this.d_encoding = 0;
			this.d_data = new byte[0];
			this.d_cookie = new byte[0];
		}

		private static bool BytesEqual(byte[] a, byte[] b) {
			if (a == b) {
				return true;
			}
			if (a == null || b == null || a.Length != b.Length) {
				return false;
			}
			for (int i = 0; i < a.Length; i++) {
				if (a[i] != b[i]) {
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Private Data
		private string d_to;
		private string d_schema;
		private int d_encoding;
		private byte[] d_data;
		private byte[] d_cookie;
		#endregion
	}
}
