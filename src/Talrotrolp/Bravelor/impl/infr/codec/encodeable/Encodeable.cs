namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;



    /// An Encodeable serves as an interface to the encoder/decoder library. The encoder/decoder library is
    /// designed to transparently encode and decode Encodeable objects. Note: An Encodeable object always has a
    /// schema definition associated with it. The Talrotro application programmer need not concern himself
    /// with the internal workings of the Encodeable.
    /// 
    /// There are three kinds of Encodeable:
    /// 1) EncodeableSequence - class that implements ordered attribute names and values
    /// 2) EncodeableArray  - class that implements an ordered dynamic array
    /// 3) EncodeableChoice - class that implements a discriminated union.
    /// 
    ///<exclude/>
    public interface Encodeable : ICloneable
    {
        /// <summary>
        /// Returns the object to its initial state. Because Encodeable is ICloneable, reset on a
        /// clone does not touch the source.
        /// </summary>
        void reset();
    }

    //-------------------------------------------------------------------------
}
