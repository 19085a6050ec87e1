/*
 * Defines a callback contract with one manipulateAttribute overload per attribute type, each given
 * the value and its AttributeInfo. Scalar, nullable, byte[] and string overloads return a value of
 * the type passed in, while the Encodeable, list, Datetime, ArrayList and EncodeableArray
 * overloads return nothing. ObjectAttributeManipulator offers a single untyped object-to-object
 * form.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System.Collections;
    using System.Collections.Generic;


    //-------------------------------------------------------------------------

    ///<exclude/>
    public interface AttributeManipulator
    {
        bool?    manipulateAttribute(bool?    b,   AttributeInfo ainfo);
        byte?    manipulateAttribute(byte?    b,   AttributeInfo ainfo);
        short?   manipulateAttribute(short?   s,   AttributeInfo ainfo);
        int?     manipulateAttribute(int?     i,   AttributeInfo ainfo);
        long?    manipulateAttribute(long?    l,   AttributeInfo ainfo);
        float?   manipulateAttribute(float?   f,   AttributeInfo ainfo);
        double?  manipulateAttribute(double?  d,   AttributeInfo ainfo);
        bool     manipulateAttribute(bool     b,   AttributeInfo ainfo);
        byte     manipulateAttribute(byte     b,   AttributeInfo ainfo);
        /// <summary>
        /// A byte[] argument binds here rather than to the IList&lt;T&gt; overload, since an
        /// identity conversion beats the generic one.
        /// </summary>
        byte[]   manipulateAttribute(byte[]   ba,  AttributeInfo ainfo);
        short    manipulateAttribute(short    s,   AttributeInfo ainfo);
        int      manipulateAttribute(int      i,   AttributeInfo ainfo);
        long     manipulateAttribute(long     l,   AttributeInfo ainfo);
        float    manipulateAttribute(float    f,   AttributeInfo ainfo);
        double   manipulateAttribute(double   d,   AttributeInfo ainfo);
        string   manipulateAttribute(string   s,   AttributeInfo ainfo);
        void     manipulateAttribute(Encodeable encodableObject, AttributeInfo ainfo);
        /// <summary>
        /// Other arrays such as int[], and typed lists, bind here; ArrayList is not an
        /// IList&lt;T&gt;, hence its own overload.
        /// </summary>
        void     manipulateAttribute<T>(IList<T> array, AttributeInfo ainfo);
        void     manipulateAttribute(Datetime dateTime, AttributeInfo ainfo);
        void     manipulateAttribute(ArrayList array, AttributeInfo ainfo);
        /// <summary>
        /// An argument typed EncodeableArray picks this overload over the Encodeable one, being the
        /// more specific type.
        /// </summary>
        void     manipulateAttribute(EncodeableArray array, AttributeInfo ainfo);
    }

    //-------------------------------------------------------------------------
    ///<exclude/>
    public interface ObjectAttributeManipulator
    {
        object manipulate(object obj);
    }
}
