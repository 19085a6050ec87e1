#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "SetHitForApplicationRequest"</summary>
public class SetHitForApplicationRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 2;

    /// <summary>Index of attribute 'progId'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

    /// <summary>Index of attribute 'version'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    /// <summary>Attribute id constant for attribute 'progId'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

    /// <summary>Attribute id constant for attribute 'version'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "SetHitForApplicationRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "progId", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "version", false)};

    /// <summary>
    /// Index and id constants are both 0 for progId and 1 for version, and the switches rely on
    /// that match.
    /// </summary>
    private string d_progId;
    private string d_version;

    /// <summary>default constructor</summary>
    public SetHitForApplicationRequest()
    {
	// Both fields start as empty strings, so a new instance never holds null unless a setter or
	// manipulator puts it there.
	init();
    }

    /// <summary>Create a new instance of this class with default attributes</summary>
    public object Clone()
    {
	// Clone returns a default instance with empty progId and version, not a copy of this one.
	return new SetHitForApplicationRequest();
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
			default:
				return null;
		}
    }

    /// <summary>Invoke the supplied 'visitor' for each attribute</summary>
    /// <param name='visitor'>visitor to access the attributes</param>
    public int AccessAttributes(AttributeVisitor visitor)
    {
	visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
				visitor.visitAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				// Ids outside 0 and 1 throw here, while LookupAttributeInfo returns null for them.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	// Order follows the array: progId first, then version; the returned values replace the fields,
	// and null is kept as given.
	d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate the attribute whose attribute id is 'attributeId' (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    /// <param name='attributeId'>id of attribute to manipulate</param>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
	switch (attributeId) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    public string progId {
	set {
	    this.d_progId = value;
	}

	get {
	    return this.d_progId;
	}

    }

    public string version {
	set {
	    this.d_version = value;
	}

	get {
	    return this.d_version;
	}

    }

    /** <summary>Compare 'this' with 'o'</summary>
    <param name='o'>object to compare against</param>
    <note><p>If 'o' is not of the same class as 'this', returns <tt>false</tt>, otherwise compares the attributes; a null string attribute of 'this' matches any value.</p>
    </note>
    **/
    public override bool Equals(object o)
    {
	if (o is SetHitForApplicationRequest) {
	    SetHitForApplicationRequest other = (SetHitForApplicationRequest)o;
	    // A null field on this side acts as a wildcard. For example, progId null with version "1"
	    // equals any request whose version is "1", but not the other way round.
	    if (!(null == this.d_progId ||
		this.d_progId.Equals(other.d_progId))) {
				return false;
			}
	    if (!(null == this.d_version ||
		this.d_version.Equals(other.d_version))) {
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
	// The hash is not derived from progId or version, so equal requests can hash apart.
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
	// Empty string is the default; it matches only another empty string, unlike null.
	d_progId = "";
	d_version = "";
    }
}
}
