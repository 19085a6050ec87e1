#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "GatewayCommandRequest"</summary>
public class GatewayCommandRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 2;

    /// <summary>Index of attribute 'command'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

    /// <summary>Index of attribute 'synchronous'</summary>
    public const int ATTRIBUTE_INDEX_ATTRIBUTE2 = 1;

    /// <summary>Attribute id constant for attribute 'command'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE1 = 0;

    /// <summary>Attribute id constant for attribute 'synchronous'</summary>
    public const int ATTRIBUTE_ID_ATTRIBUTE2 = 1;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "GatewayCommandRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1, 4, "command", false),
				new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE2, 0, "synchronous", false)};

    /// <summary>
    /// Keyed by ATTRIBUTE_ID_ATTRIBUTE1; the index and id constants are both 0 here, so the switch
    /// cases and the array slots must stay in step if either changes.
    /// </summary>
    private string d_command;
    private bool d_synchronous;

    /// <summary>default constructor</summary>
    public GatewayCommandRequest()
    {
	// Constructor and reset share init, so a new instance and a reset one start with the same
	// defaults: an empty command and false.
	init();
    }

    /// <summary>Create a new instance of this class with default attributes</summary>
    public object Clone()
    {
	// Clone returns a fresh default instance, not a copy; the command and synchronous values of
	// this object are not carried over.
	return new GatewayCommandRequest();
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
	// Visits in array order, command before synchronous; a visitor that relies on position sees
	// the same order as ATTRIBUTE_INFO_ARRAY.
	visitor.visitAttribute(d_command, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	visitor.visitAttribute(d_synchronous, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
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
				visitor.visitAttribute(d_command, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				visitor.visitAttribute(d_synchronous, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				// Any id other than 0 or 1 throws here, while LookupAttributeInfo returns null for
				// the same id.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	// The manipulator's return value replaces the field, so a manipulator that returns null leaves
	// command null, which Equals then treats as matching any command.
	d_command = manip.manipulateAttribute(d_command, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	d_synchronous = manip.manipulateAttribute(d_synchronous, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate the attribute whose attribute id is 'attributeId' (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    /// <param name='attributeId'>id of attribute to manipulate</param>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
	switch (attributeId) {
			case ATTRIBUTE_ID_ATTRIBUTE1:
				d_command = manip.manipulateAttribute(d_command, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
				break;
			case ATTRIBUTE_ID_ATTRIBUTE2:
				d_synchronous = manip.manipulateAttribute(d_synchronous, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE2]);
				break;
			default:
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
	return 0;
    }

    public string command {
	set {
	    this.d_command = value;
	}

	get {
	    return this.d_command;
	}

    }

    public bool synchronous {
	set {
	    this.d_synchronous = value;
	}

	get {
	    return this.d_synchronous;
	}

    }

    /** <summary>Compare 'this' with 'o'</summary>
    <param name='o'>object to compare against</param>
    <note><p>If 'o' is not of the same class as 'this', returns <tt>false</tt>, otherwise compares the attributes; a null string attribute of 'this' matches any value.</p>
    </note>
    **/
    public override bool Equals(object o)
    {
	if (o is GatewayCommandRequest) {
	    GatewayCommandRequest other = (GatewayCommandRequest)o;
	    // A null command on this side matches any command on the other side, so Equals is not
	    // symmetric: a.Equals(b) can be true while b.Equals(a) is false.
	    if (!(null == this.d_command ||
		this.d_command.Equals(other.d_command))) {
				return false;
			}
	    if (!(this.d_synchronous ==
		other.d_synchronous)) {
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
	// Hash comes from the base object, not from the attributes, so two instances that compare
	// equal can hash differently.
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
	// Starts as an empty string, not null; an empty command only equals another empty command.
	d_command = "";
	d_synchronous = false;
    }
}
}
