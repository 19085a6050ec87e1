/*
 * Builds one outgoing message in a growing list of buffers from BufferPool, writing primitives in
 * little-endian order. The constructor takes the first buffer and writes a 4-byte placeholder.
 * Finish later appends the CONST.MSG_TAIL word and overwrites the placeholder with the total
 * length minus 8. Every write passes through Reserve, which reports the room left in the current
 * buffer and takes a new one when it is full, while WriteBytes loops until all bytes are placed.
 * Reference counting decides when every buffer in the list is released.
 */
namespace Talrotro.Util
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;

    public class OutMsgStream : IDisposable
    {
        /// <summary>
        /// Set by Finish; afterwards Reserve rejects every write.
        /// </summary>
        internal bool _finished;
        /// <summary>
        /// Zero until Finish, then the length stored in the header.
        /// </summary>
        private int _msgLen;
        private IBuffer _buf;
        private byte[] _p;
        /// <summary>
        /// Start of the current buffer's region in _p; bytes written so far are _localPos minus
        /// this. The buffer's data_size is brought up to date only when it is sealed, by Reserve,
        /// AppendBufNoCopy or Finish.
        /// </summary>
        private int _localOffset;
        private int _localPos;

        /// <summary>
        /// Process-wide counts of streams constructed and of streams whose buffers were released.
        /// </summary>
        public static volatile int g_new;
        public static volatile int g_rel;

        /// <summary>
        /// Every buffer the message occupies, in order; the first holds the header.
        /// </summary>
        internal readonly List<IBuffer> _bufList = new List<IBuffer>();

        private int _refCount = 1;

        /// <summary>
        /// Scratch for splitting multi-byte values, reused by every write on this instance.
        /// </summary>
        byte[] _tmp = new byte[8];

        public OutMsgStream()
        {
            // A 4-byte zero placeholder for the header; Finish patches it in place in the first
            // buffer.
            AllocateBuf();
            // reserve msg header
            WriteUInt32( 0 );

            Interlocked.Increment( ref g_new );
        }

        public int MsgLen { get { return _msgLen; } }

        public void WriteByte( byte v )
        {
            Reserve( 1 );

            _p[ _localPos++ ] = v;
        }

        public void WriteSByte( SByte v )
        {
            Reserve( 1 );

            _p[ _localPos++ ] = unchecked( (byte)v );
        }

        /// <summary>
        /// Splits the value low byte first, then uses WriteBytes so the value can span two buffers.
        /// </summary>
        public void WriteInt16( Int16 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));

            WriteBytes( _tmp , 0 , 2 );
        }

        public void WriteUInt16( UInt16 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));

            WriteBytes( _tmp , 0 , 2 );
        }

        public void WriteInt32( Int32 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( v >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( v >> 24 ));

            WriteBytes( _tmp , 0 , 4 );
        }

        public void WriteUInt32( UInt32 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( v >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( v >> 24 ));

            WriteBytes( _tmp , 0 , 4 );
        }

        public void WriteInt64( Int64 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( v >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( v >> 24 ));
            _tmp[ 4 ] = unchecked((byte)( v >> 32 ));
            _tmp[ 5 ] = unchecked((byte)( v >> 40 ));
            _tmp[ 6 ] = unchecked((byte)( v >> 48 ));
            _tmp[ 7 ] = unchecked((byte)( v >> 56 ));

            WriteBytes( _tmp , 0 , 8 );
        }

        /// <summary>
        /// Writes the same 8 bytes as WriteInt64.
        /// </summary>
        public void WriteUInt64( Int64 v )
        {
            _tmp[ 0 ] = unchecked((byte)v);
            _tmp[ 1 ] = unchecked((byte)( v >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( v >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( v >> 24 ));
            _tmp[ 4 ] = unchecked((byte)( v >> 32 ));
            _tmp[ 5 ] = unchecked((byte)( v >> 40 ));
            _tmp[ 6 ] = unchecked((byte)( v >> 48 ));
            _tmp[ 7 ] = unchecked((byte)( v >> 56 ));

            WriteBytes( _tmp , 0 , 8 );
        }

        public unsafe void WriteSingle( Single v )
        {
            // Reinterprets the float's bits as a uint, then writes them low byte first.
            uint i = *(uint*)&v;

            _tmp[ 0 ] = unchecked((byte)i);
            _tmp[ 1 ] = unchecked((byte)( i >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( i >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( i >> 24 ));

            WriteBytes( _tmp , 0 , 4 );
        }

        public unsafe void WriteDouble( Double v )
        {
            ulong l = unchecked( (ulong)( *(long*)&v ) );

            _tmp[ 0 ] = unchecked((byte)l);
            _tmp[ 1 ] = unchecked((byte)( l >> 8 ));
            _tmp[ 2 ] = unchecked((byte)( l >> 16 ));
            _tmp[ 3 ] = unchecked((byte)( l >> 24 ));
            _tmp[ 4 ] = unchecked((byte)( l >> 32 ));
            _tmp[ 5 ] = unchecked((byte)( l >> 40 ));
            _tmp[ 6 ] = unchecked((byte)( l >> 48 ));
            _tmp[ 7 ] = unchecked((byte)( l >> 56 ));

            WriteBytes( _tmp , 0 , 8 );
        }

        /// <summary>
        /// Writes the UTF-8 byte count as an Int32 followed by the bytes, the layout
        /// ReadUtf8StringWithLen expects. An empty string writes only the length 0, since
        /// WriteBytes skips its loop.
        /// </summary>
        public void WriteUtf8StringWithLen( String str )
        {
            byte[] buf = new UTF8Encoding( false ).GetBytes( str );
            WriteInt32( buf.Length );
            WriteBytes( buf , 0 , buf.Length );
        }

        /// <summary>
        /// BlockCopy offsets are in bytes; a count of zero or less writes nothing and never reaches
        /// Reserve.
        /// </summary>
        public void WriteBytes( Array buf , int offset , int numOfBytes )
        {
            int n = numOfBytes;

            while ( n > 0 )
            {
                // step may be smaller than n when the current buffer is nearly full; the next pass
                // continues in a new buffer.
                int step = Reserve( n );

                System.Buffer.BlockCopy( buf , offset , _p , _localPos , step );

                offset += step;
                _localPos += step;
                n -= step;
            }
        }

        public void WriteByteArray( byte[] buf , int offset , int count )
        {
            WriteBytes( buf , offset , count );
        }

        public void WriteInt16Array( Int16[] buf , int offset , int count )
        {
            // Element offset and count are scaled to bytes, and elements are copied raw in machine
            // byte order.
            WriteBytes( buf , offset * 2 , count * 2 );
        }

        public void WriteInt32Array( Int32[] buf , int offset , int count )
        {
            WriteBytes( buf , offset * 4 , count * 4 );
        }

        public void WriteInt64Array( Int64[] buf , int offset , int count )
        {
            WriteBytes( buf , offset * 8 , count * 8 );
        }

        public void WriteSingleArray( Single[] buf , int offset , int count )
        {
            WriteBytes( buf , offset * 4 , count * 4 );
        }

        public void WriteDoubleArray( Double[] buf , int offset , int count )
        {
            WriteBytes( buf , offset * 8 , count * 8 );
        }

        /// <summary>
        /// Writes UTF-16 little-endian bytes with no length or terminator, so the reader must know
        /// the character count.
        /// </summary>
        public void WriteUnicodeString( String str )
        {
            byte[] encodedBytes = System.Text.Encoding.Unicode.GetBytes( str );
            WriteByteArray( encodedBytes , 0 , encodedBytes.Length );
        }

        /// <summary>
        /// Splits the caller's range into pieces of at most 1024 bytes, each wrapped in a
        /// NonPooledBuffer and appended as its own list entry. Example: 2500 bytes become pieces of
        /// 1024, 1024 and 452.
        /// </summary>
        public void AppendBytesNoCopy( byte[] buf , int offset , int count )
        {
            while ( count > 0 )
            {
                int off = offset;
                int len = ( count > 1024 ) ? 1024 : count;  // copy the blocks into smaller buffers
                count -= len;
                offset += len;

                var nonPooledBuf = new NonPooledBuffer( buf , off , len );

                AppendBufNoCopy( nonPooledBuf );
            }
        }

        /// <summary>
        /// Seals the current buffer's data_size, then makes buf current with the cursor after its
        /// existing data_size bytes; later writes go there only if Reserve finds room in it.
        /// </summary>
        private void AppendBufNoCopy( IBuffer buf )
        {
            // finish the cur buffer
            _buf.data_size = _localPos - _localOffset;

            _buf = buf;
            _bufList.Add( _buf );

            _p = _buf.buf;
            _localOffset = _buf.offset;
            _localPos = _localOffset + _buf.data_size;
        }

        /// <summary>
        /// Appends the tail word, seals the last buffer and patches the header; a second call does
        /// nothing.
        /// </summary>
        public void Finish()
        {
            if ( _finished )
            {
                return;
            }

            // attach tail (layzy)
            WriteUInt32( CONST.MSG_TAIL );

            _buf.data_size = _localPos - _localOffset;

            int totalLen = 0;
            foreach ( IBuffer buf in _bufList )
            {
                totalLen += buf.data_size;
            }

            // Excludes the 4-byte header and 4-byte tail: a 10-byte payload gives 18 bytes in the
            // list and a header value of 10.
            totalLen -= 8;

            IBuffer first = _bufList[ 0 ];
            // The header is written at the first buffer's offset, low byte first, relying on its 4
            // bytes sitting in that buffer.
            int p = first.offset;

            byte[] head = first.buf;
            head[ p++ ] = unchecked( (byte)totalLen );
            head[ p++ ] = unchecked( (byte)( totalLen >> 8 ) );
            head[ p++ ] = unchecked( (byte)( totalLen >> 16 ) );
            head[ p++ ] = unchecked( (byte)( totalLen >> 24 ) );

            // Set only after the tail write, because Reserve refuses writes once this is true.
            _finished = true;

            _msgLen = totalLen;
        }

        public void AddRef()
        {
            Interlocked.Increment( ref _refCount );
        }

        public void Release()
        {
            // The last Release releases every buffer, appended ones included, and empties the
            // list.
            if ( Interlocked.Decrement( ref _refCount ) == 0 )
            {
                for ( int i = 0 ; i < _bufList.Count ; ++i )
                {
                    var buffer = _bufList[ i ];
                    buffer.Release();
                }

                _bufList.Clear();

                Interlocked.Increment( ref g_rel );
            }
        }

        public void Dispose()
        {
            Release();
        }

        // returns the size of space available for write
        private int Reserve( int size )
        {
            if ( _finished )
            {
                throw new InvalidOperationException( "already finished" );
            }

            if ( size <= 0 )
            {
                throw new ArgumentException();
            }

            // Example: a 1024-byte buffer with 1020 bytes used makes Reserve(8) return 4. The
            // caller copies 4 and asks again, which finds free 0, seals the buffer and takes a new
            // one.
            int used = _localPos - _localOffset;
            int free = _buf.size - used;

            // Only a completely full buffer is replaced; a partly full one is filled first.
            if ( free <= 0 )
            {
                _buf.data_size = used;
                AllocateBuf();
                free = _buf.size;
            }

            if ( free < size )
            {
                return free;
            }
            else
            {
                return size;
            }
        }

        private void AllocateBuf()
        {
            // Each new buffer joins the list at once, so Release covers it even if Finish never
            // runs.
            _buf = BufferPool.Get();

            _bufList.Add( _buf );

            _p = _buf.buf;
            _localOffset = _buf.offset;
            _localPos = _buf.offset;
        }

    }
}
