namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;
    using System.Collections;


    // 
    // This class is roughly equivalent to an array of sequence.
    // 
    // The essential methods are outlined below.
    // 
    //   class MyArray : public EncodeableArray {
    // 
    //       // element accessor
    //     int accessArrayElement(ObjectAttributeVisitor visitor, int i);
    // 
    //       // element accessor
    //     int accessArrayElements(ObjectAttributeVisitor visitor);
    // 
    //       // element manipulator
    //     int appendArrayElement(ObjectAttributeManipulator manipulator);
    // 
    //   };
    // 
    // This class may also be subclassed so that a side effect can be triggered or
    // type enforcment be performed as elements are manipulated.
    // 
    // subclasses of EncodeableArray are expected to define all
    // the pure virtual methods defined in this interface.
    // 
    /// Defines an array of objects.
    /// 
    ///<exclude/>
    public interface EncodeableArray : Encodeable, ICloneable
    {
        /// <summary>
        /// Count of elements. Valid indexes for accessArrayElement run from 0 to this value minus
        /// 1.
        /// </summary>
        int numArrayElements();
        int accessArrayElement(ObjectAttributeVisitor visitor, int i);
        /// <summary>
        /// Visits every element in order, giving the same result as calling accessArrayElement for
        /// each index.
        /// </summary>
        int accessArrayElements(ObjectAttributeVisitor visitor);
        /// <summary>
        /// The manipulator supplies the new element, which is appended at the end. Existing indexes
        /// stay unchanged.
        /// </summary>
        int appendArrayElement(ObjectAttributeManipulator manipulator);
        /// <summary>
        /// Exposes the elements as an ArrayList, the type the ArrayList overloads accept.
        /// </summary>
        ArrayList getArrayList();
    }
}
