/*
 * Defines the visitor contract: one visitAttribute overload per attribute type, each taking the
 * value and its AttributeInfo and returning an int. Unlike AttributeManipulator there is no
 * EncodeableArray overload, and ObjectAttributeVisitor offers a single untyped form.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System.Collections;
    using System.Collections.Generic;


    //-------------------------------------------------------------------------

    /// This interface defines methods which are called when
    /// an "attribute" is visited. The methods are called on a visitor
    /// which is passed to an attribute accessing method.
    /// 
    ///<exclude/>
    public interface AttributeVisitor
    {
        /// <summary>
        /// Nullable overloads are separate from plain ones, so an int argument picks the int
        /// overload and an int? argument the int? one; a bare null literal matches several
        /// overloads and needs a cast.
        /// </summary>
        int visitAttribute(bool?   b,    AttributeInfo ainfo);
        int visitAttribute(byte?   b,    AttributeInfo ainfo);
        int visitAttribute(short?  s,    AttributeInfo ainfo);
        int visitAttribute(int?    i,    AttributeInfo ainfo);
        int visitAttribute(long?   l,    AttributeInfo ainfo);
        int visitAttribute(float?  f,    AttributeInfo ainfo);
        int visitAttribute(double? d,    AttributeInfo ainfo);
        int visitAttribute(bool    b,    AttributeInfo ainfo);
        int visitAttribute(byte    b,    AttributeInfo ainfo);
        int visitAttribute(byte[]  ba,   AttributeInfo ainfo);
        int visitAttribute(short   s,    AttributeInfo ainfo);
        int visitAttribute(int     i,    AttributeInfo ainfo);
        int visitAttribute(long    l,    AttributeInfo ainfo);
        int visitAttribute(float   f,    AttributeInfo ainfo);
        int visitAttribute(double  d,    AttributeInfo ainfo);
        int visitAttribute(string  s,    AttributeInfo ainfo);
        /// <summary>
        /// An argument typed EncodeableArray binds here, as EncodeableArray extends Encodeable.
        /// </summary>
        int visitAttribute(Encodeable encodableObject, AttributeInfo ainfo);
        int visitAttribute<T>(IList<T> array, AttributeInfo ainfo);
        int visitAttribute(Datetime dateTime, AttributeInfo ainfo);
        int visitAttribute(ArrayList array, AttributeInfo ainfo);
    }

    //-------------------------------------------------------------------------
    ///<exclude/>
    public interface ObjectAttributeVisitor
    {
        int visit(object obj);
    }
}
