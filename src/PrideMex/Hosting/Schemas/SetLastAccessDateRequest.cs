#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "SetLastAccessDateRequest"</summary>
public class SetLastAccessDateRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 3;

    /// <summary>Index of attribute 'appId'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

    /// <summary>Index of attribute 'versionId'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    /// <summary>Index of attribute 'now'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE3 = 2;

    /// <summary>Attribute id constant for attribute 'appId'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

    /// <summary>Attribute id constant for attribute 'versionId'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>Attribute id constant for attribute 'now'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE3 = 2;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "SetLastAccessDateRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "appId", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "versionId", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE3, 0, "now", false)};

    /// <summary>
    /// Three attributes with indices and ids 0, 1 and 2 that match one for one; now is a double,
    /// unlike the two strings.
    /// </summary>
    private string d_appId;
    private string d_versionId;
    private double d_now;

    /// <summary>default constructor</summary>
    public SetLastAccessDateRequest()
    {
	// Defaults are empty appId and versionId and now equal to 0.
	init();
    }

    /// <summary>Create a new instance of this class with default attributes</summary>
    public object Clone()
    {
	// Clone resets to defaults, so now drops back to 0 instead of being copied.
	return new SetLastAccessDateRequest();
    }

    /// <summary>Restore state of this object to its initial defaults</summary>
    public void reset()
    {
	init();
    }

    /// <summary>Return the attribute information for the attribute which has id 'id'</summary>
    /// <param name='id'>id of the desired attribute</param> 
    public AttributeInfo LookupAttributeInfo(int id)
    {
	switch (id) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
			case ATTRIBUTE_ID_ATTRIBUTE2:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2];
			case ATTRIBUTE_ID_ATTRIBUTE3:
				return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3];
			default:
				return null;
		}
    }

    /// <summary>Invoke the supplied 'visitor' for each attribute</summary>
    /// <param name='visitor'>visitor to access the attributes</param>
    public int AccessAttributes(AttributeVisitor visitor)
    {
	visitor.visitAttribute(d_appId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	visitor.visitAttribute(d_versionId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	// now is visited last, after appId and versionId, following array order.
	visitor.visitAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
	return 0;
    }

    /// <summary>Invoke the supplied 'visitor' on the attribute whose attribute id is 'attributeId'; 
    /// returns 0, or throws ArgumentException if not found
    /// </summary>
    /// <param name='visitor'>visitor to access the attribute</param>
    /// <param name='attributeId'>id of attribute to access</param>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
	switch (attributeId) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				visitor.visitAttribute(d_appId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				visitor.visitAttribute(d_versionId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE3:
				visitor.visitAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
				break;
			default:
				// Ids outside 0 to 2 throw, while LookupAttributeInfo returns null for them.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	d_appId = manip.manipulateAttribute(d_appId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_versionId = manip.manipulateAttribute(d_versionId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	// The double is replaced by the manipulator's result like the strings.
	d_now = manip.manipulateAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate the attribute whose attribute id is 'attributeId' (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    /// <param name='attributeId'>id of attribute to manipulate</param>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
	switch (attributeId) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				d_appId = manip.manipulateAttribute(d_appId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				d_versionId = manip.manipulateAttribute(d_versionId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE3:
				d_now = manip.manipulateAttribute(d_now, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE3]);
				break;
			default:
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    public string appId {
	set {
	    this.d_appId = value;
	}

	get {
	    return this.d_appId;
	}

    }

    public string versionId {
	set {
	    this.d_versionId = value;
	}

	get {
	    return this.d_versionId;
	}

    }

    public double now {
	set {
	    this.d_now = value;
	}

	get {
	    return this.d_now;
	}

    }

    /** <summary>Compare 'this' with 'o'</summary>
    <param name='o'>object to compare against</param>
    <note><p>If 'o' is not of the same class as 'this', returns <tt>false</tt>, otherwise compares the attributes; a null string attribute of 'this' matches any value.</p>
    </note>
    **/
    public override bool Equals(object o)
    {
	if (o is SetLastAccessDateRequest) {
	    SetLastAccessDateRequest other = (SetLastAccessDateRequest)o;
	    // A null appId or versionId on this side matches any value on the other, so Equals is
	    // one-sided.
	    if (!(null == this.d_appId ||
		this.d_appId.Equals(other.d_appId))) {
				return false;
			}
	    if (!(null == this.d_versionId ||
		this.d_versionId.Equals(other.d_versionId))) {
				return false;
			}
	    // Exact double equality: NaN never equals itself, so a request with now set to NaN is not
	    // equal even to itself.
	    if (!(this.d_now ==
		other.d_now)) {
				return false;
			}
	    return true;
	}
	else {
	    return false;
	}
    }

    /**
    <summary>Return the hash code of the base object.
    </summary>
    **/
    public override int GetHashCode()
    {
	// The hash ignores appId, versionId and now and comes from the base object.
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
	d_appId = "";
	d_versionId = "";
	// Starts at 0 and only equals another request whose now is also exactly 0.
	d_now = 0;
    }
}
}
