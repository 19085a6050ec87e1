namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;


    // 
    // This class is roughly equivlanet to a record or C struct.
    // it has two accessors and two manipulators. 
    // Using this class implies the use of a virtual function
    // dispatch. For example:
    //
    //    class MySequence: public EncodeableSequence {
    //
    //       int AccessAttribute(AttributeVisitor visitor, int id){...};
    //       int AccessAttributes(AttributeVisitor visitor){...};
    //       int ManipulateAttribute(AttributeManipulator manipulator,
    //                                              int id){...};
    //       int ManipulateAttributes(AttributeManipulator manipulator){...};
    //    };
    // 
    // This class may also be subclassed so that a side effect can be triggered or
    // type enforcment be performed as attributes are accessed and manipulated.
    // 
    /// An encodeable object that holds a set of attributes.
    /// 
    //-------------------------------------------------------------------------

    ///<exclude/>
    public interface EncodeableSequence : Encodeable, ICloneable
    {
        /// <summary>
        /// Attribute ids are schema-defined, so ids differ between schemas.
        /// </summary>
        AttributeInfo LookupAttributeInfo(int attributeId);
        int AccessAttribute(AttributeVisitor visitor, int attributeId);
        /// <summary>
        /// Visits all attributes in schema order, which the encoder relies on for a stable layout.
        /// </summary>
        int AccessAttributes(AttributeVisitor visitor);
        int ManipulateAttribute(AttributeManipulator manipulator,
                                     int attributeId);
        /// <summary>
        /// Decoders call this to fill every attribute. Values returned from value-type overloads
        /// must be stored back into the sequence.
        /// </summary>
        int ManipulateAttributes(AttributeManipulator manipulator);
    }
}
