/*
 * Holds message types that an external codec reads and fills through two callbacks:
 * AccessAttributes and AccessAttribute hand each field, with its AttributeInfo, to a visitor,
 * while ManipulateAttributes and ManipulateAttribute let a manipulator replace the field or fill
 * it in place. Each class's static ATTRIBUTE_INFO_ARRAY is shared by all its instances and is read
 * by the ATTRIBUTE_INDEX constants, while the switch statements map ATTRIBUTE_ID values to those
 * indexes. The constructor and reset both run init, so one instance can be reused and return to
 * the same starting state. Property accessors give application code direct access to the same
 * private fields the callbacks use.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Service.ScAppService.Msg
{

  /// <summary>
  /// Carries six fields: five simple values that are replaced by whatever the manipulator returns,
  /// and reparent, which the manipulator gets as an object and whose returned value is not stored.
  /// </summary>
  public class SCAppStartupInfo : EncodeableSequence, Encodeable, ICloneable
  {
    private int d_appStatus;
    private int d_propertyPageStatus;
    private int d_height;
    private int d_width;
    private string d_version;
    /// <summary>
    /// Null after construction or reset until the property sets it or a manipulate call creates it,
    /// and AccessAttributes passes it to the visitor even while it is null.
    /// </summary>
    private Reparent d_reparent;

    /// <summary>
    /// Entry order must match the ATTRIBUTE_INDEX constants because every lookup reads this array
    /// by those indexes; for example, version sits in slot 4 and is reached through
    /// ATTRIBUTE_INDEX_ATTRIBUTE5.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]
    {
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "appStatus", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "propertyPageStatus", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 1, "height", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE4, 1, "width", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE5, 4, "version", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE6, 0, "reparent", false),
    };
    
    /// <summary>
    /// Matches the six entries in ATTRIBUTE_INFO_ARRAY; keep the two in step when a field is added
    /// or removed.
    /// </summary>
    public const int NUM_ATTRIBUTES = 6;
    

    /// <summary>
    /// For each attribute the index and the id have the same value, but the code keeps them apart:
    /// ids are matched in the switch statements and indexes pick the array slot.
    /// </summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE4 = 3;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE4 = 3;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE5 = 4;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE5 = 4;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE6 = 5;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE6 = 5;
    
    public const string CLASS_NAME = "SCAppStartupInfo";

    /// <summary>
    /// Runs init, so a new instance starts in exactly the state that reset produces.
    /// </summary>
    public SCAppStartupInfo()
    {
      init();
    }

    public Object Clone()
    {
      return new SCAppStartupInfo();
    }

    /// <summary>
    /// Returns every field to its init value so a caller can reuse the instance, and reparent
    /// becomes null again.
    /// </summary>
    public void reset()
    {
      init();
    }

    /// <summary>
    /// Returns null for any id outside 0 to 5 instead of throwing, unlike AccessAttribute and
    /// ManipulateAttribute, so a caller probing ids must check the result.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id)
    {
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
        case ATTRIBUTE_ID_ATTRIBUTE5:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5];
        case ATTRIBUTE_ID_ATTRIBUTE6:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6];
      }
      return null;
    }

    /// <summary>
    /// Passes all six fields to the visitor in array order, from appStatus through reparent, and
    /// returns 0 whatever the visitor does.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor)
    {
      visitor.visitAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      visitor.visitAttribute(d_propertyPageStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      visitor.visitAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
      visitor.visitAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
      visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
      visitor.visitAttribute(d_reparent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
      return 0;
    }

    /// <summary>
    /// Visits one field chosen by id; for example, id 3 sends d_width with the width entry, while
    /// an unknown id such as 6 throws ArgumentException and visits nothing.
    /// </summary>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          visitor.visitAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          visitor.visitAttribute(d_propertyPageStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE3:
          visitor.visitAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE4:
          visitor.visitAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE5:
          visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE6:
          visitor.visitAttribute(d_reparent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    /// <summary>
    /// Each simple field is overwritten with the manipulator's return value, so the manipulator
    /// receives the old value and its AttributeInfo and decides the new one.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
      d_appStatus = manip.manipulateAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      d_propertyPageStatus = manip.manipulateAttribute(d_propertyPageStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      d_height = manip.manipulateAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
      d_width = manip.manipulateAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
      d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
      // The result of the reparent call below is not assigned back, so the field must already hold
      // an object for any change the manipulator makes to be kept.
      if (d_reparent == null) {
        d_reparent = new Reparent();
      }
      manip.manipulateAttribute(d_reparent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
      return 0;
    }

    /// <summary>
    /// Applies the same per-field steps as ManipulateAttributes to one id; an id outside 0 to 5
    /// throws ArgumentException before any field changes.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          d_appStatus = manip.manipulateAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          d_propertyPageStatus = manip.manipulateAttribute(d_propertyPageStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE3:
          d_height = manip.manipulateAttribute(d_height, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE4:
          d_width = manip.manipulateAttribute(d_width, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE4]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE5:
          d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE5]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE6:
          // The same lazy creation as in ManipulateAttributes, so a single-field manipulate on
          // reparent also works on a fresh or reset instance.
          if (d_reparent == null) {
            d_reparent = new Reparent();
          }
          manip.manipulateAttribute(d_reparent, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE6]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    #region Accessors

    public int appStatus
    {
      get
      {
        return d_appStatus;
      }
      set
      {
        d_appStatus = value;
      }
    }

    public int propertyPageStatus
    {
      get
      {
        return d_propertyPageStatus;
      }
      set
      {
        d_propertyPageStatus = value;
      }
    }

    public int height
    {
      get
      {
        return d_height;
      }
      set
      {
        d_height = value;
      }
    }

    public int width
    {
      get
      {
        return d_width;
      }
      set
      {
        d_width = value;
      }
    }

    public string version
    {
      get
      {
        return d_version;
      }
      set
      {
        d_version = value;
      }
    }

    /// <summary>
    /// Can return null on an instance that has not been manipulated yet or was reset, since init
    /// leaves this field null.
    /// </summary>
    public Reparent reparent
    {
      get
      {
        return d_reparent;
      }
      set
      {
        d_reparent = value;
      }
    }

    #endregion

    #region Equality & Hash

    /// <summary>
    /// Returns false for null and for any object of another type, because the is test fails for
    /// both.
    /// </summary>
    public override bool Equals(Object o)
    {
      if (o is SCAppStartupInfo) {
        SCAppStartupInfo readInstance = (SCAppStartupInfo) o;
        if (d_appStatus != readInstance.d_appStatus) {
          return false;
        }
        if (d_propertyPageStatus != readInstance.d_propertyPageStatus) {
          return false;
        }
        if (d_height != readInstance.d_height) {
          return false;
        }
        if (d_width != readInstance.d_width) {
          return false;
        }
        if (d_version != null &&
            !d_version.Equals(readInstance.d_version)) {
          return false;
        }
        if (d_reparent != null &&
            !d_reparent.Equals(readInstance.d_reparent)) {
          return false;
        }
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    /// <summary>
    /// The one place that defines the default state used by both the constructor and reset: the
    /// integers start at 0, version starts non-null, and reparent starts null and is created on
    /// demand.
    /// </summary>
    private void init()
    {
      d_appStatus = 0;
      d_propertyPageStatus = 0;
      d_height = 0;
      d_width = 0;
      d_version = "";
      d_reparent = null;
    }
  }

  /// <summary>
  /// Carries only appStatus and version; version is id 1 here but id 4 in SCAppStartupInfo, so ids
  /// from one class must not be used with the other.
  /// </summary>
  public class SCWindowlessAppStartupInfo : EncodeableSequence, Encodeable, ICloneable
  {
    private int d_appStatus;
    private string d_version;

    /// <summary>
    /// Two entries, matching NUM_ATTRIBUTES and the two index constants, with appStatus in slot 0
    /// and version in slot 1.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]
    {
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "appStatus", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "version", false),
    };
    
    public const int NUM_ATTRIBUTES = 2;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    
    public const string CLASS_NAME = "SCWindowlessAppStartupInfo";

    public SCWindowlessAppStartupInfo()
    {
      init();
    }

    public Object Clone()
    {
      return new SCWindowlessAppStartupInfo();
    }

    public void reset()
    {
      init();
    }

    /// <summary>
    /// Ids 0 and 1 map to their array slots, and any other id yields null rather than an exception.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id)
    {
      switch (id)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
        case ATTRIBUTE_ID_ATTRIBUTE2:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
      }
      return null;
    }

    /// <summary>
    /// Visits appStatus then version and returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor)
    {
      visitor.visitAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          visitor.visitAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    /// <summary>
    /// Both fields take the manipulator's returned value, so unlike SCAppStartupInfo no object has
    /// to be created first.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
      d_appStatus = manip.manipulateAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    /// <summary>
    /// Id 0 replaces appStatus and id 1 replaces version; any other id throws ArgumentException and
    /// leaves both fields unchanged.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          d_appStatus = manip.manipulateAttribute(d_appStatus, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    #region Accessors

    public int appStatus
    {
      get
      {
        return d_appStatus;
      }
      set
      {
        d_appStatus = value;
      }
    }

    public string version
    {
      get
      {
        return d_version;
      }
      set
      {
        d_version = value;
      }
    }

    #endregion

    #region Equality & Hash

    public override bool Equals(Object o)
    {
      if (o is SCWindowlessAppStartupInfo) {
        SCWindowlessAppStartupInfo readInstance = (SCWindowlessAppStartupInfo) o;
        if (d_appStatus != readInstance.d_appStatus) {
          return false;
        }
        if (d_version != null &&
            !d_version.Equals(readInstance.d_version)) {
          return false;
        }
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    /// <summary>
    /// Shared by the constructor and reset; version starts non-null so readers of the property get
    /// a string even before decoding.
    /// </summary>
    private void init()
    {
      d_appStatus = 0;
      d_version = "";
    }
  }

  /// <summary>
  /// Pairs an image id with a correlation id, both plain integers that are 0 until set through a
  /// property or a manipulator.
  /// </summary>
  public class GetImageByIdRequest : EncodeableSequence, Encodeable, ICloneable
  {
    private int d_imageId;
    private int d_correlationId;

    /// <summary>
    /// Both entries use the same arguments apart from id and name, and their order must follow the
    /// index constants.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]
    {
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "imageId", false),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "correlationId", false),
    };
    
    public const int NUM_ATTRIBUTES = 2;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    
    public const string CLASS_NAME = "GetImageByIdRequest";

    public GetImageByIdRequest()
    {
      init();
    }

    public Object Clone()
    {
      return new GetImageByIdRequest();
    }

    public void reset()
    {
      init();
    }

    /// <summary>
    /// Ids 0 and 1 map to imageId and correlationId; any other id returns null.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id)
    {
      switch (id)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
        case ATTRIBUTE_ID_ATTRIBUTE2:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
      }
      return null;
    }

    /// <summary>
    /// Visits imageId then correlationId and returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor)
    {
      visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          visitor.visitAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          visitor.visitAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    /// <summary>
    /// Both integers are overwritten with the manipulator's return values, imageId first.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
      d_imageId = manip.manipulateAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      d_correlationId = manip.manipulateAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    /// <summary>
    /// An unknown id throws ArgumentException, matching AccessAttribute, while LookupAttributeInfo
    /// returns null for the same id.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          d_imageId = manip.manipulateAttribute(d_imageId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          d_correlationId = manip.manipulateAttribute(d_correlationId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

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

    #endregion

    #region Equality & Hash

    /// <summary>
    /// Equal only when both integers match; for example, (7, 1) and (7, 2) differ on correlationId
    /// and give false.
    /// </summary>
    public override bool Equals(Object o)
    {
      if (o is GetImageByIdRequest) {
        GetImageByIdRequest readInstance = (GetImageByIdRequest) o;
        if (d_imageId != readInstance.d_imageId) {
          return false;
        }
        if (d_correlationId != readInstance.d_correlationId) {
          return false;
        }
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    /// <summary>
    /// Shared by the constructor and reset, so a reused request starts again with both ids at 0.
    /// </summary>
    private void init()
    {
      d_imageId = 0;
      d_correlationId = 0;
    }
  }

  /// <summary>
  /// Holds two integer lists in place of single values; no code in this class checks that the two
  /// lists have the same length.
  /// </summary>
  public class GetImageByIdBulkRequest : EncodeableSequence, Encodeable, ICloneable
  {
    /// <summary>
    /// Not null after construction or reset, but the setter accepts any list, including null.
    /// </summary>
    private System.Collections.Generic.IList<int> d_imageIds;
    private System.Collections.Generic.IList<int> d_correlationIds;

    /// <summary>
    /// The entries here take an extra argument that the single-value requests above do not use;
    /// keep entry order in line with the index constants.
    /// </summary>
    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]
    {
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 1, "imageIds", false, (Int32) 0),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 1, "correlationIds", false, (Int32) 0),
    };
    
    public const int NUM_ATTRIBUTES = 2;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    
    public const string CLASS_NAME = "GetImageByIdBulkRequest";

    public GetImageByIdBulkRequest()
    {
      init();
    }

    public Object Clone()
    {
      return new GetImageByIdBulkRequest();
    }

    public void reset()
    {
      init();
    }

    /// <summary>
    /// Ids 0 and 1 map to the two list entries; any other id yields null.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id)
    {
      switch (id)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
        case ATTRIBUTE_ID_ATTRIBUTE2:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
      }
      return null;
    }

    /// <summary>
    /// Passes the list objects themselves to the visitor, so it sees their current contents.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor)
    {
      visitor.visitAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      visitor.visitAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          visitor.visitAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          visitor.visitAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    /// <summary>
    /// The manipulator's return value is not stored, so any change must be made to the list object
    /// held here; a list assigned through the property is the one that gets filled.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
      manip.manipulateAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      manip.manipulateAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    /// <summary>
    /// Follows the same in-place rule for a single list; an unknown id throws ArgumentException.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          manip.manipulateAttribute(d_imageIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          manip.manipulateAttribute(d_correlationIds, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    #region Accessors

    /// <summary>
    /// Returns the list held by the message, so a caller that adds to it changes this request
    /// directly.
    /// </summary>
    public System.Collections.Generic.IList<int> imageIds
    {
      get
      {
        return d_imageIds;
      }
      set
      {
        d_imageIds = value;
      }
    }

    public System.Collections.Generic.IList<int> correlationIds
    {
      get
      {
        return d_correlationIds;
      }
      set
      {
        d_correlationIds = value;
      }
    }

    #endregion

    #region Equality & Hash

    public override bool Equals(Object o)
    {
      if (o is GetImageByIdBulkRequest) {
        GetImageByIdBulkRequest readInstance = (GetImageByIdBulkRequest) o;
        if (d_imageIds != readInstance.d_imageIds) {
          return false;
        }
        if (d_correlationIds != readInstance.d_correlationIds) {
          return false;
        }
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    /// <summary>
    /// Allocates new lists on every call, so after reset any list obtained earlier through the
    /// getters is no longer held by this request.
    /// </summary>
    private void init()
    {
      d_imageIds = new System.Collections.Generic.List<int>();
      d_correlationIds = new System.Collections.Generic.List<int>();
    }
  }

  /// <summary>
  /// Carries two raw byte arrays, header and body, which the manipulator replaces as whole arrays
  /// rather than filling in place.
  /// </summary>
  public class ProcessSCMessage : EncodeableSequence, Encodeable, ICloneable
  {
    /// <summary>
    /// Starts as a zero-length array rather than null, and the setter can replace it with any
    /// array.
    /// </summary>
    private byte[] d_header;
    private byte[] d_body;

    public static readonly AttributeInfo[] ATTRIBUTE_INFO_ARRAY = new AttributeInfo[]
    {
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 0, "header", false, (Byte) 0),
      new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "body", false, (Byte) 0),
    };
    
    public const int NUM_ATTRIBUTES = 2;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;
    

    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;
    
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;
    
    public const string CLASS_NAME = "ProcessSCMessage";

    public ProcessSCMessage()
    {
      init();
    }

    public Object Clone()
    {
      return new ProcessSCMessage();
    }

    public void reset()
    {
      init();
    }

    /// <summary>
    /// Ids 0 and 1 map to header and body; any other id returns null.
    /// </summary>
    public AttributeInfo LookupAttributeInfo(int id)
    {
      switch (id)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
        case ATTRIBUTE_ID_ATTRIBUTE2:
          return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
      }
      return null;
    }

    /// <summary>
    /// Visits header then body and returns 0.
    /// </summary>
    public int AccessAttributes(AttributeVisitor visitor)
    {
      visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          visitor.visitAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          visitor.visitAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    /// <summary>
    /// Here the returned arrays are stored back into the fields, as in ManipulateAttribute below.
    /// </summary>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
      d_header = manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
      d_body = manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
      return 0;
    }

    /// <summary>
    /// The same store-back rule applies per field; an id other than 0 or 1 throws ArgumentException
    /// and neither array changes.
    /// </summary>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
      switch (attributeId)
      {
        case ATTRIBUTE_ID_ATTRIBUTE1:
          d_header = manip.manipulateAttribute(d_header, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
          break;
        case ATTRIBUTE_ID_ATTRIBUTE2:
          d_body = manip.manipulateAttribute(d_body, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
          break;
        default:
          throw new ArgumentException("Invalid attributeid: " + attributeId);
      }
      return 0;
    }

    #region Accessors

    /// <summary>
    /// Returns the array held by the message, so writes to its elements change the message without
    /// a setter call.
    /// </summary>
    public byte[] header
    {
      get
      {
        return d_header;
      }
      set
      {
        d_header = value;
      }
    }

    public byte[] body
    {
      get
      {
        return d_body;
      }
      set
      {
        d_body = value;
      }
    }

    #endregion

    #region Equality & Hash

    public override bool Equals(Object o)
    {
      if (o is ProcessSCMessage) {
        ProcessSCMessage readInstance = (ProcessSCMessage) o;
        if (d_header != readInstance.d_header) {
          return false;
        }
        if (d_body != readInstance.d_body) {
          return false;
        }
        return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    /// <summary>
    /// Fresh zero-length arrays keep both fields non-null after construction and after reset.
    /// </summary>
    private void init()
    {
      d_header = new byte[0];
      d_body = new byte[0];
    }
  }

}
