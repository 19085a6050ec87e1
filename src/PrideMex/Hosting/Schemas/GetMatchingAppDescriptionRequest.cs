#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "GetMatchingAppDescriptionRequest"</summary>
public class GetMatchingAppDescriptionRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 2;

    /// <summary>Index of attribute 'assemblyName'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

    /// <summary>Index of attribute 'version'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    /// <summary>Attribute id constant for attribute 'assemblyName'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

    /// <summary>Attribute id constant for attribute 'version'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "GetMatchingAppDescriptionRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "assemblyName", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "version", false)};

    /// <summary>
    /// The index and id constants of assemblyName and version are equal (0 and 1), and the switches
    /// depend on that.
    /// </summary>
    private string d_assemblyName;
    private string d_version;

    /// <summary>default constructor</summary>
    public GetMatchingAppDescriptionRequest()
    {
	// Fields start empty, not null, so they act as exact values in Equals until set to null.
	init();
    }

    /// <summary>Create a new instance of this class with default attributes</summary>
    public object Clone()
    {
	// Returns default attributes only; assemblyName and version are not copied.
	return new GetMatchingAppDescriptionRequest();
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
	visitor.visitAttribute(d_assemblyName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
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
				visitor.visitAttribute(d_assemblyName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				visitor.visitAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				// Throws for any id but 0 or 1, while LookupAttributeInfo returns null for such an
				// id.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	// The visitor order here is the same as in AccessAttributes: assemblyName, then version.
	d_assemblyName = manip.manipulateAttribute(d_assemblyName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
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
				d_assemblyName = manip.manipulateAttribute(d_assemblyName, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				d_version = manip.manipulateAttribute(d_version, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    public string assemblyName {
	set {
	    this.d_assemblyName = value;
	}

	get {
	    return this.d_assemblyName;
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
	if (o is GetMatchingAppDescriptionRequest) {
	    GetMatchingAppDescriptionRequest other = (GetMatchingAppDescriptionRequest)o;
	    // Null assemblyName on this side matches any name, so a request with only version set
	    // matches every request of that version, but not the reverse.
	    if (!(null == this.d_assemblyName ||
		this.d_assemblyName.Equals(other.d_assemblyName))) {
				return false;
			}
	    // Ordinal string Equals is used, so the version text must match exactly, case included.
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
	// The hash comes from the base object and ignores the attributes.
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
	d_assemblyName = "";
	d_version = "";
    }
}
}
