/*
 * Wraps a single GetApplicationVersionsParams under the attribute name "params" and exposes it to
 * the codec through the same id table, visitor and manipulator pattern as the other schema types.
 * Unlike the nested type, the field starts as null because init clears it. As a result, the
 * constructor, reset and Clone all yield an instance with no params until a setter or
 * ManipulateAttribute supplies one.
 */
using System;
using Talrotrolp.Bravelor.impl.infr.codec;
using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

namespace PrideMex.Hosting.Schemas
{
    public class GetApplicationVersionsRequest :
	EncodeableSequence,
	Encodeable, ICloneable
    {
	public const int NUM_ATTRIBUTES = 1;

	public const int ATTRIBUTE_INDEX_ATTRIBUTE1 = 0;

	public const string CLASS_NAME = "GetApplicationVersionsRequest";

	public static readonly AttributeInfo[]
    ATTRIBUTE_INFO_ARRAY =
        {
            // params
            new AttributeInfo(ATTRIBUTE_ID_ATTRIBUTE1,0,"params" , false)
        };

        public const int ATTRIBUTE_ID_ATTRIBUTE1 =
            0;

        private GetApplicationVersionsParams d_params;

        public GetApplicationVersionsRequest()
        {
            init();
        }

	public object Clone() {
		return new GetApplicationVersionsRequest();
	}

        public void reset()
        {

            init();
        }

	    /// <summary>
	    /// Only id 0 is known; any other id yields null rather than an exception.
	    /// </summary>
	    public AttributeInfo LookupAttributeInfo(int id) {
		    switch (id) {
		    case ATTRIBUTE_ID_ATTRIBUTE1:
			    return ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1];
		    }
		    return null;
	    }

        public int AccessAttributes(AttributeVisitor visitor){
	        // After init this visits a null field unless params has been set.
	        visitor.visitAttribute(d_params, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	        return 0;
        }

        public int AccessAttribute(AttributeVisitor visitor, int attributeId)
        {
	        switch(attributeId) {
	            case ATTRIBUTE_ID_ATTRIBUTE1:
		            visitor.visitAttribute(d_params, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		            break;
	            default:
		            throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

	        return 0;
        }

        public int ManipulateAttributes(AttributeManipulator manip)
        {

	        // Passes the field as it is, which is null after init or reset. The single-id method
	        // below creates the nested object first.
	        manip.manipulateAttribute(d_params, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
	        return 0;
        }

        public int ManipulateAttribute(AttributeManipulator manip, int attributeId)
        {
	        switch(attributeId) {
	            case ATTRIBUTE_ID_ATTRIBUTE1:
		            // Creates the nested object on demand so the manipulator has a target. The
		            // nested object's own init then gives it empty Application and Version values.
		            if(d_params == null) {
			            d_params = new GetApplicationVersionsParams();
		            }
		            manip.manipulateAttribute(d_params, ATTRIBUTE_INFO_ARRAY[ATTRIBUTE_INDEX_ATTRIBUTE1]);
		            break;
	            default:
		            throw new System.ArgumentException("Invalid attributeid: " + attributeId);
            }

	        return 0;
        }


        // params
        public GetApplicationVersionsParams @params
        {
            get { return d_params; }
            set { d_params = value; }
	}



        public override bool Equals(object o)
        {
            if (o is GetApplicationVersionsRequest)
            {
                GetApplicationVersionsRequest rhs =
                    (GetApplicationVersionsRequest)(o);

                // The nested comparison runs only when this instance holds params, and it then
                // delegates to GetApplicationVersionsParams.Equals.
                if (null != d_params)
                {
                    if (!d_params.Equals(rhs.d_params))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void init()
        {

            d_params = null;
        }

    }
}
