namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;


    // 
    // This class is roughly equivalent to a C union in that it holds one of a
    // set of possible objects for a given attribute.
    // 
    // Provided you can handle the overhead of a virtual function dispatch,
    // this class can be used like this:
    //
    //    class MyChoice : public EncodeableChoice {
    //
    //       // attribute visitor
    //       int accessSelection(AttributeVisitor *visitor);
    // 
    //       // attribute manipulator
    //       int manipulateSelection (AttributeManipulator *manipulator);
    // 
    //    };
    // 
    // This class may also be subclassed so that a side effect can be triggered or
    // type enforcment be performed as attributes are accessed and manipulated.
    // 
    // subclasses of EncodeableChoice are expected to define all
    // the pure virtual methods defined in this interface.
    // 
    /// An encodeable object that holds one of its set of attributes.
    /// 
    ///<exclude/>
    public interface EncodeableChoice : Encodeable, ICloneable
    {
        /// <summary>
        /// Gives the schema info for a selection id, whether or not that id is currently selected.
        /// </summary>
        AttributeInfo lookupSelectionInfo(int selectionId);

        /// <summary>
        /// Only one selection is active at a time. This is its id.
        /// </summary>
        int selectionId();
        /// <summary>
        /// Switches the active alternative, so the value of the previous alternative is dropped.
        /// </summary>
        int makeSelection (int selectionId);
        /// <summary>
        /// Visits only the currently selected attribute.
        /// </summary>
        int accessSelection (AttributeVisitor visitor);
        int manipulateSelection (AttributeManipulator manipulator);
    }
}
