#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "ForceCurrentVersionRequest"</summary>
public class ForceCurrentVersionRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 2;

    /// <summary>Index of attribute 'progId'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

    /// <summary>Index of attribute 'number'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    /// <summary>Attribute id constant for attribute 'progId'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

    /// <summary>Attribute id constant for attribute 'number'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "ForceCurrentVersionRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "progId", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 4, "number", false)};

    /// <summary>
    /// number is held as a string, not a numeric type, so Equals compares it by exact text.
    /// </summary>
    private string d_progId;
    private string d_number;

    /// <summary>default constructor</summary>
    public ForceCurrentVersionRequest()
    {
	// Shared with reset, so both leave progId and number as empty strings.
	init();
    }

    /// <summary>Create a new instance of this class with default attributes</summary>
    public object Clone()
    {
	// Clone gives defaults only; set progId and number again on the returned object.
	return new ForceCurrentVersionRequest();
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
	visitor.visitAttribute(d_number, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
				visitor.visitAttribute(d_number, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				// Unknown ids throw, unlike LookupAttributeInfo, which returns null for them.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	// Manipulated in array order, progId then number; each result overwrites its field.
	d_progId = manip.manipulateAttribute(d_progId, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_number = manip.manipulateAttribute(d_number, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
				d_number = manip.manipulateAttribute(d_number, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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

    public string number {
	set {
	    this.d_number = value;
	}

	get {
	    return this.d_number;
	}

    }

    /** <summary>Compare 'this' with 'o'</summary>
    <param name='o'>object to compare against</param>
    <note><p>If 'o' is not of the same class as 'this', returns <tt>false</tt>, otherwise compares the attributes; a null string attribute of 'this' matches any value.</p>
    </note>
    **/
    public override bool Equals(object o)
    {
	if (o is ForceCurrentVersionRequest) {
	    ForceCurrentVersionRequest other = (ForceCurrentVersionRequest)o;
	    // Null on this side matches any value on the other, so Equals is one-sided. For example,
	    // number null equals any number with the same progId.
	    if (!(null == this.d_progId ||
		this.d_progId.Equals(other.d_progId))) {
				return false;
			}
	    // number is compared as text, so "2" and "02" differ.
	    if (!(null == this.d_number ||
		this.d_number.Equals(other.d_number))) {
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
	// The hash comes from the base object, so it does not follow Equals.
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
	d_progId = "";
	d_number = "";
    }
}
}
