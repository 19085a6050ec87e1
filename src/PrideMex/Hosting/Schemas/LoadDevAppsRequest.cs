#pragma warning disable

namespace PrideMex.Hosting.Schemas {
using System;
using Talrotrolp.Bravelor;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

/// <summary>Definition of schema "LoadDevAppsRequest"</summary>
public class LoadDevAppsRequest: EncodeableSequence, Encodeable, ICloneable
{

    /// <summary>Number of attributes</summary>
    public const int NUM_ATTRIBUTES = 0;

    /// <summary>Name of this class as defined by the WSDL schema</summary>
    public const string CLASS_NAME = "LoadDevAppsRequest";

    /// <summary>Array of AttributeInfo for all attributes of this class</summary>
    public readonly static AttributeInfo[] ATTRIBUTE_INFO_ARRAY = {};

    /// <summary>default constructor</summary>
    public LoadDevAppsRequest()
    {
	// init is empty because this request has no attributes; the call keeps the same constructor
	// shape as the other schemas.
	init();
    }

    /// <summary>Create a new instance of this class</summary>
    public object Clone()
    {
	// Any new instance equals this one, since there is no state to copy.
	return new LoadDevAppsRequest();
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
			default:
				// With no attributes, every id, including 0, gives null.
				return null;
		}
    }

    /// <summary>Invoke the supplied 'visitor' for each attribute</summary>
    /// <param name='visitor'>visitor to access the attributes</param>
    public int AccessAttributes(AttributeVisitor visitor)
    {
	// Nothing to visit, so the visitor is never called and 0 is returned.
	return 0;
    }

    /// <summary>Invoke the supplied 'visitor' on the attribute whose attribute id is 'attributeId'; 
    /// throws ArgumentException, as this class has no attributes
    /// </summary>
    /// <param name='visitor'>visitor to access the attribute</param>
    /// <param name='attributeId'>id of attribute to access</param>
    public int AccessAttribute(AttributeVisitor visitor, int attributeId)
    {
	switch (attributeId) {
			default:
				// Always throws, because no attribute id is valid for this class.
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
    }

    /// <summary>Allow the supplied 'manip' to manipulate all of the attributes (possibly replacing the values with new values)</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    public int ManipulateAttributes(AttributeManipulator manip)
    {
	return 0;
    }

    /// <summary>Allow the supplied 'manip' to manipulate the attribute whose attribute id is 'attributeId'; throws ArgumentException, as this class has no attributes</summary>
    /// <param name='manip'>object doing the manipulation, typically a wrapper for e,g. some user data</param>
    /// <param name='attributeId'>id of attribute to manipulate</param>
    public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
    {
	switch (attributeId) {
			default:
				throw new System.ArgumentException("Invalid attributeid: " + attributeId);
		}
    }

    /** <summary>Compare 'this' with 'o'</summary>
    <param name='o'>object to compare against</param>
    <note><p>If 'o' is not of the same class as 'this', returns <tt>false</tt>, otherwise returns <tt>true</tt>.</p>
    </note>
    **/
    public override bool Equals(object o)
    {
	if (o is LoadDevAppsRequest) {
	    LoadDevAppsRequest other = (LoadDevAppsRequest)o;
	    // Every LoadDevAppsRequest equals every other one, yet GetHashCode below comes from the
	    // base object, so equal instances can hash differently.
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
	return base.GetHashCode();
    }

    /// <summary>Initialize to default attributes</summary>
    private void init()
    {
    }
}
}
