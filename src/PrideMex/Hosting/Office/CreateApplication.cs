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
	public class CreateApplication : EncodeableSequence
	{

		#region Get/Set methods
		/// <summary>
		/// Gets or sets the value of the {@code ProgId} attribute.
		/// </summary>
		public string ProgId {
			get { return d_ProgId; }
			set { d_ProgId = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code PipeName} attribute.
		/// </summary>
		public string PipeName {
			get { return d_PipeName; }
			set { d_PipeName = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code AppData} attribute.
		/// </summary>
		public string AppData {
			get { return d_AppData; }
			set { d_AppData = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code ParentHwnd} attribute.
		/// </summary>
		public System.Nullable<long> ParentHwnd {
			get { return d_ParentHwnd; }
			set { d_ParentHwnd = value; }
		}

		/// <summary>
		/// Gets or sets the value of the {@code Flags} attribute.
		/// </summary>
		public System.Nullable<long> Flags {
			get { return d_Flags; }
			set { d_Flags = value; }
		}
		#endregion

		#region Attribute Information
		/// <summary>
		/// This {@code AttributeInfo} array is used to identify the
		/// characteristics of the attributes of this {@code Encodeable}.
		/// </summary>
		public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, DataType.CHAR_ARRAY,
				"ProgId",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, DataType.CHAR_ARRAY,
				"PipeName",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, DataType.CHAR_ARRAY,
				"AppData",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, DataType.BYTE_ARRAY,
				"ParentHwnd",
				/* isOptional */ false),
			new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, DataType.BYTE_ARRAY,
				"Flags",
				/* isOptional */ false),
		};

		/// <summary>
		/// The number of attributes in this {@code Encodeable}.
		/// </summary>
		public const int NUM_ATTRIBUTES = 5;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code ProgId} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE1 =
			0;

		/// <summary>
		/// Numeric value of the ID of the {@code ProgId} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code PipeName} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE2 =
			1;

		/// <summary>
		/// Numeric value of the ID of the {@code PipeName} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code AppData} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE3 =
			2;

		/// <summary>
		/// Numeric value of the ID of the {@code AppData} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code ParentHwnd} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE4 =
			3;

		/// <summary>
		/// Numeric value of the ID of the {@code ParentHwnd} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;

		/// <summary>
		/// The index of the element of the {@link #ATTRIBUTE_INFO_ARRAY}
		/// holding the characteristics of the {@code Flags} attribute.
		/// </summary>
		public const int ATTRIBUTE_INDEX_ATTRIBUTE5 =
			4;

		/// <summary>
		/// Numeric value of the ID of the {@code Flags} attribute.
		/// </summary>
		public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;

		/// <summary>
		/// The name of this class.
		/// </summary>
		public const string CLASS_NAME = "CreateApplication";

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
			visitor.visitAttribute(this.d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			visitor.visitAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
			visitor.visitAttribute(this.d_AppData, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
			visitor.visitAttribute(this.d_ParentHwnd, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			visitor.visitAttribute(this.d_Flags, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
					visitor.visitAttribute(this.d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					visitor.visitAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE3:
					visitor.visitAttribute(this.d_AppData, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE4:
					visitor.visitAttribute(this.d_ParentHwnd, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE5:
					visitor.visitAttribute(this.d_Flags, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
			this.d_ProgId = (string) manip.manipulateAttribute(this.d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
			this.d_PipeName = (string) manip.manipulateAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
			this.d_AppData = (string) manip.manipulateAttribute(this.d_AppData, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
			this.d_ParentHwnd = (System.Nullable<long>) manip.manipulateAttribute(this.d_ParentHwnd, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
			this.d_Flags = (System.Nullable<long>) manip.manipulateAttribute(this.d_Flags, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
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
					this.d_ProgId = (string) manip.manipulateAttribute(this.d_ProgId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE2:
					this.d_PipeName = (string) manip.manipulateAttribute(this.d_PipeName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE3:
					this.d_AppData = (string) manip.manipulateAttribute(this.d_AppData, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE4:
					this.d_ParentHwnd = (System.Nullable<long>) manip.manipulateAttribute(this.d_ParentHwnd, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
					break;
				case ATTRIBUTE_ID_ATTRIBUTE5:
					this.d_Flags = (System.Nullable<long>) manip.manipulateAttribute(this.d_Flags, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
					break;
				default:
					throw new System.ArgumentException("Invalid attributeid: " + attributeId);
			}
			return 0;
		}
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructor for the {@code CreateApplication} class.
		/// </summary>
		public CreateApplication() {
			init();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a new deep copy of this {@code CreateApplication}.
		/// </summary>
		public object Clone() {
			CreateApplication newCreateApplication =
				new CreateApplication();
			return newCreateApplication;
		}

		/// <summary>
		/// Reset this {@code CreateApplication} to its default state.
		/// </summary>
		public void reset() {
			init();
		}

		public override bool Equals(object o) {
			if (o is CreateApplication) {
				CreateApplication temp = (CreateApplication) o;
				if (d_ProgId != null && !d_ProgId.Equals(temp.d_ProgId)) {
					return false;
				}
				if (d_PipeName != null && !d_PipeName.Equals(temp.d_PipeName)) {
					return false;
				}
				if (d_AppData != null && !d_AppData.Equals(temp.d_AppData)) {
					return false;
				}
				if (d_ParentHwnd != temp.d_ParentHwnd) {
					return false;
				}
	
				if (d_Flags != temp.d_Flags) {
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
		/// Clears the fields within this {@code CreateApplication} and sets its
		/// elements to their default values.
		/// </summary>
		private void init() {
			this.d_ProgId = System.String.Empty;
			this.d_PipeName = System.String.Empty;
			this.d_AppData = System.String.Empty;
			this.d_ParentHwnd = default(long?);
			this.d_Flags = default(long?);
		}
		#endregion

		#region Private Data
		private string d_ProgId;
		private string d_PipeName;
		private string d_AppData;
		private System.Nullable<long> d_ParentHwnd;
		private System.Nullable<long> d_Flags;
		#endregion
	}
}
