/*
 * Declares a type that writes itself to and reads itself from byte buffer streams.
 */
namespace Talrotrolp.Bravelor.impl.infr.io
{
    ///<exclude/>
    interface ByteBufferStreamable
    {
        void streamOut(ByteBufferOutputStream bbos);
        void streamIn(ByteBufferInputStream bbis);
    }
}
