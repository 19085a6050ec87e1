/*
 * Reads little-endian primitives, strings and byte runs from one message whose bytes lie across an
 * ordered list of buffers. The message runs from startIdx in the first buffer to endIdx,
 * inclusive, in the last. The constructor acquires every buffer, measures the span, and places a
 * cursor past a 4-byte prefix; the payload length excludes that prefix and 4 trailing bytes. The
 * cursor is a buffer index plus a local position and end in that buffer's array, kept alongside
 * the logical payload offset _pos. Every read moves through Advance, which stays in the current
 * buffer or steps to the next, and callers reassemble values that straddle a boundary.
 */
namespace Talrotro.Util
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using System.Threading;

    public class InMsgStream : IDisposable
    {
        /// <summary>
        /// Copy of the caller's list; each entry is acquired in the constructor and released when
        /// the reference count reaches zero.
        /// </summary>
        internal readonly IBuffer[] _bufList;
        /// <summary>
        /// Absolute index into the first buffer's array where the message begins.
        /// </summary>
        internal readonly int _startIdx;
        /// <summary>
        /// Absolute, inclusive index into the last buffer's array where the message ends.
        /// </summary>
        internal readonly int _endIdx;
        /// <summary>
        /// Payload length: the measured span minus 8 bytes for the prefix and trailing bytes.
        /// </summary>
        private readonly int _msgLen;

        /// <summary>
        /// Cursor state: current buffer index, its array, its inclusive last usable index, the next
        /// index to read, and the logical payload offset.
        /// </summary>
        private int _bufIdx;
        private byte[] _p;
        private int _localEnd;
        private int _localPos;
        private int _pos;

        /// <summary>
        /// Process-wide counts of streams constructed and of streams whose buffers were released.
        /// </summary>
        public static volatile int g_new;
        public static volatile int g_rel;

        /// <summary>
        /// Starts at 1 for the creator; each AddRef needs a matching Release.
        /// </summary>
        private int _refCount = 1;

        /// <summary>
        /// Scratch for 8-byte reads, reused by every call on this instance.
        /// </summary>
        byte[] _tmp = new byte[8];

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="bufList">an ordered list of buffers containing the content of the message</param>
        /// <param name="startIdx">the start index frow buffer at idx==0</param>
        /// <param name="endIdx">the stop index within the last buffer</param>
        /// <param name="length">msg length</param>
        public InMsgStream( IList<IBuffer> bufList , int startIdx , int endIdx , int length )
        {
            _startIdx = startIdx;
            _endIdx = endIdx;

            int len = 0;

            _msgLen = 0;

            _bufList = new IBuffer[bufList.Count];

            int n = 0;

            foreach ( IBuffer buf in bufList )
            {
                _bufList[ n ] = buf;

                // Acquired before the length check, so the failure path below must release them.
                buf.Acquire();

                len += buf.data_size;

                // Bytes before startIdx in the first buffer are not part of the message.
                if ( n == 0 )
                {
                    // head
                    len -= startIdx - buf.offset;
                }
                // Bytes after endIdx in the last buffer are dropped. With one buffer at offset 0
                // holding 100 bytes, startIdx 10 and endIdx 59, both branches apply: 100 - 10 - 40
                // = 50.
                if ( n == bufList.Count - 1 )
                {
                    // tail
                    len -= buf.data_size - ( endIdx + 1 - buf.offset );
                }

                n++;
            }

            // At most 8 bytes leaves no payload after the prefix and trailing bytes; the buffers
            // are released first so the failed construction does not keep them acquired.
            if ( len <= 8 )
            {
                for ( int i = 0 ; i < n ; ++i )
                {
                    _bufList[ i ].Release();
                }

                throw new InvalidOperationException( "invalid msg" );
            }

            // Two buffers contributing 90 and 30 bytes give len 120 and a payload of 112.
            _msgLen = len - 8;

            // Places the cursor on the first payload byte, 4 bytes into the span.
            Seek( 0 );

            Interlocked.Increment( ref g_new );
        }

        public int MsgLen { get { return _msgLen; } }

        public bool IsEOF { get { return _pos >= _msgLen; } }

        public int Position { get { return _pos; } }

        public int Remaining { get { return _msgLen - _pos; } }

        /// <summary>
        /// Positions the cursor and returns the new logical position. Begin and End find the buffer
        /// by walking the list; Current steps forward through Advance.
        /// </summary>
        public int Seek( int pos , SeekOrigin origin )
        {
            if ( origin == SeekOrigin.Begin )
            {
                // Converts a payload offset to an offset in the measured span by skipping the
                // 4-byte prefix.
                int target = pos + 4;

                int n = _bufList.Length;
                int baseOffset = 0;

                for ( int i = 0 ; i < n ; ++i )
                {
                    IBuffer buf = _bufList[ i ];

                    int start = ( i == 0 ) ? _startIdx : buf.offset;
                    int end = ( i == n - 1 ) ? _endIdx : buf.offset + buf.data_size - 1;

                    // The range [baseOffset, nextOffset) is this buffer's share of the span. With
                    // shares of 90 and 30, Seek(100) gives target 104, found in the second buffer
                    // at its start plus 14.
                    int nextOffset = baseOffset + ( end + 1 - start );

                    if ( target >= baseOffset && target < nextOffset )
                    {
                        _bufIdx = i;
                        _p = buf.buf;
                        _localEnd = end;
                        _localPos = start + ( target - baseOffset );
                        _pos = pos;
                        return _pos;
                    }

                    baseOffset = nextOffset;
                }

                // The target lies beyond the end of the last buffer.
                throw new IndexOutOfRangeException();
            }
            else if ( origin == SeekOrigin.End )
            {
                // The sign of pos is ignored: Seek(2, End) and Seek(-2, End) land on the same
                // byte.
                int target = ( pos >= 0 ) ? pos : -pos;
                // Skips the 4 trailing bytes, so pos 0 means the last payload byte.
                target += 4;

                int n = _bufList.Length;

                int lastOffset = 0;

                for ( int j = n - 1 ; j >= 0 ; --j )
                {
                    IBuffer buf = _bufList[ j ];

                    int start = ( j == 0 ) ? _startIdx : buf.offset;
                    int end = ( j == n - 1 ) ? _endIdx : buf.offset + buf.data_size - 1;

                    // lastOffset counts bytes back from the end of the span while buffers are
                    // walked in reverse.
                    int nextOffset = lastOffset + ( end + 1 - start );

                    if ( target >= lastOffset && target < nextOffset )
                    {
                        _bufIdx = j;
                        _p = buf.buf;
                        _localEnd = end;
                        // Example: pos 2 gives target 6, which in the last buffer is end - 6. That
                        // is two bytes before the last payload byte at end - 4, and _pos becomes
                        // _msgLen - 3.
                        _localPos = end - ( target - lastOffset );
                        _pos = _msgLen - 1 - ( target - 4 );
                        return _pos;
                    }

                    lastOffset = nextOffset;
                }

                throw new IndexOutOfRangeException();
            }
            else if ( origin == SeekOrigin.Current )
            {
                // Current only moves forward; pos 0 returns the position unchanged.
                if ( pos < 0 )
                {
                    throw new ArgumentException( "Only positive number supported" );
                }

                // Advance may move less than asked when it reaches a buffer boundary, so loop
                // until the whole distance is covered.
                while ( pos > 0 )
                {
                    int nextSkip = Advance( pos );
                    pos -= nextSkip;
                }

                return _pos;
            }
            else
            {
                throw new ArgumentException( "orgin" );
            }
        }

        public int Seek( int pos )
        {
            return Seek( pos , SeekOrigin.Begin );
        }

        public int Skip( int size )
        {
            return Seek( size , SeekOrigin.Current );
        }

        /// <summary>
        /// Array and index are captured before Advance, because Advance may switch _p and _localPos
        /// to the next buffer.
        /// </summary>
        public byte ReadByte()
        {
            byte[] p = _p;
            int pos = _localPos;

            Advance( 1 );

            return p[ pos ];
        }

        public sbyte ReadSByte()
        {
            byte[] p = _p;
            int pos = _localPos;

            Advance( 1 );

            return unchecked( (sbyte)p[ pos ] );
        }

        public short ReadInt16()
        {
            byte[] p = _p;
            int pos = _localPos;

            // Advance returns less than 2 only when one byte was left. It has then moved to the
            // next buffer, whose first byte is the high byte.
            if ( Advance( 2 ) == 2 )
            {
                return unchecked( (short)( p[ pos + 1 ] << 8 | p[ pos ] ) );
            }

            byte[] p2 = _p;
            int pos2 = _localPos;

            Advance( 1 );

            return unchecked( (short)( p2[ pos2 ] << 8 | p[ pos ] ) );
        }

        public ushort ReadUInt16()
        {
            byte[] p = _p;
            int pos = _localPos;

            if ( Advance( 2 ) == 2 )
            {
                return unchecked( (ushort)( p[ pos + 1 ] << 8 | p[ pos ] ) );
            }

            byte[] p2 = _p;
            int pos2 = _localPos;

            Advance( 1 );

            return unchecked( (ushort)( p2[ pos2 ] << 8 | p[ pos ] ) );
        }

        public int ReadInt32()
        {
            byte[] p = _p;
            int pos = _localPos;

            // len is how many of the 4 bytes the current buffer supplied; the rest come from the
            // start of the next buffer.
            int len = Advance( 4 );

            if ( len >= 4 )
            {
                return p[ pos + 3 ] << 24 | p[ pos + 2 ] << 16 | p[ pos + 1 ] << 8 | p[ pos ];
            }

            byte[] p2 = _p;
            int pos2 = _localPos;

            Advance( 4 - len );

            // Little-endian across the split: with len 3, bytes pos to pos+2 of the old buffer are
            // the low three and the new buffer's first byte is the top byte.
            if ( len == 1 )
            {
                return p2[ pos2 + 2 ] << 24 | p2[ pos2 + 1 ] << 16 | p2[ pos2 ] << 8 | p[ pos ];
            }
            else if ( len == 2 )
            {
                return p2[ pos2 + 1 ] << 24 | p2[ pos2 ] << 16 | p[ pos + 1 ] << 8 | p[ pos ];
            }
            else
            {
                return p2[ pos2 ] << 24 | p[ pos + 2 ] << 16 | p[ pos + 1 ] << 8 | p[ pos ];
            }
        }

        public uint ReadUInt32()
        {
            byte[] p = _p;
            int pos = _localPos;

            int len = Advance( 4 );

            if ( len >= 4 )
            {
                return unchecked( (uint)p[ pos + 3 ] << 24 | (uint)p[ pos + 2 ] << 16 | (uint)p[ pos + 1 ] << 8 | p[ pos ] );
            }

            byte[] p2 = _p;
            int pos2 = _localPos;

            Advance( 4 - len );

            if ( len == 1 )
            {
                return unchecked( (uint)p2[ pos2 + 2 ] << 24 | (uint)p2[ pos2 + 1 ] << 16 | (uint)p2[ pos2 ] << 8 | p[ pos ] );
            }
            else if ( len == 2 )
            {
                return unchecked( (uint)p2[ pos2 + 1 ] << 24 | (uint)p2[ pos2 ] << 16 | (uint)p[ pos + 1 ] << 8 | p[ pos ] );
            }
            else
            {
                return unchecked( (uint)p2[ pos2 ] << 24 | (uint)p[ pos + 2 ] << 16 | (uint)p[ pos + 1 ] << 8 | p[ pos ] );
            }
        }

        public long ReadInt64()
        {
            // Eight bytes may span buffers, so ReadBytes gathers them into _tmp rather than
            // handling each split position.
            ReadBytes( _tmp , 0 , 8 );

            // Low word comes from bytes 0 to 3 and high word from 4 to 7; the uint casts keep the
            // low half from sign-extending into the high half.
            ulong low = (uint)( _tmp[ 0 ] | _tmp[ 1 ] << 8 | _tmp[ 2 ] << 16 | _tmp[ 3 ] << 24 );

            return unchecked( (long)( (uint)( _tmp[ 4 ] | _tmp[ 5 ] << 8 | _tmp[ 6 ] << 16 | _tmp[ 7 ] << 24 ) ) << 32 | (long)low );
        }

        public ulong ReadUInt64()
        {
            ReadBytes( _tmp , 0 , 8 );

            ulong v = (uint)( _tmp[ 0 ] | _tmp[ 1 ] << 8 | _tmp[ 2 ] << 16 | _tmp[ 3 ] << 24 );

            return unchecked( (ulong)( (uint)( _tmp[ 4 ] | _tmp[ 5 ] << 8 | _tmp[ 6 ] << 16 | _tmp[ 7 ] << 24 ) ) << 32 | v );
        }

        public unsafe float ReadSingle()
        {
            uint i = ReadUInt32();

            // Reinterprets the 32 bits as a float without numeric conversion.
            return *(float*)&i;
        }

        public unsafe double ReadDouble()
        {
            ReadBytes( _tmp , 0 , 8 );

            ulong v = (uint)( _tmp[ 0 ] | _tmp[ 1 ] << 8 | _tmp[ 2 ] << 16 | _tmp[ 3 ] << 24 );

            ulong l =
                unchecked( (ulong)( (uint)( _tmp[ 4 ] | _tmp[ 5 ] << 8 | _tmp[ 6 ] << 16 | _tmp[ 7 ] << 24 ) ) << 32 | v );

            return *(double*)&l;
        }

        public string ReadUtf8StringWithLen()
        {
            // The length prefix is a byte count, not a character count.
            int len = ReadInt32();

            if ( len == 0 )
            {
                return string.Empty;
            }

            // Remaining counts payload bytes left, so a negative length or one past the end is
            // rejected before allocating.
            if ( len < 0 || len > Remaining )
            {
                throw new InvalidOperationException( "out of boundary" );
            }

            byte[] buf = new byte[ len ];
            ReadBytes( buf , 0 , len );
            return Encoding.UTF8.GetString( buf , 0 , len );
        }

        /// <summary>
        /// Copies with Buffer.BlockCopy, so offset and numOfBytes are byte counts even for non-byte
        /// arrays; a count of zero or less throws.
        /// </summary>
        public void ReadBytes( Array buf , int offset , int numOfBytes )
        {
            if ( numOfBytes <= 0 )
            {
                throw new ArgumentException();
            }

            int n = numOfBytes;

            while ( n > 0 )
            {
                byte[] p = _p;
                int pos = _localPos;

                // step is what the current buffer could supply; the next pass continues in the
                // next buffer.
                int step = Advance( n );

                System.Buffer.BlockCopy( p , pos , buf , offset , step );

                offset += step;
                n -= step;
            }
        }

        public void ReadByteArray( byte[] buf , int offset , int count )
        {
            ReadBytes( buf , offset , count );
        }

        /// <summary>
        /// Element offset and count become byte values, 2 per Int16. Elements are copied raw in
        /// machine byte order, unlike the scalar reads, which assemble little-endian values
        /// explicitly.
        /// </summary>
        public void ReadInt16Array( Int16[] buf , int offset , int count )
        {
            ReadBytes( buf , offset * 2 , count * 2 );
        }

        public void ReadInt32Array( Int32[] buf , int offset , int count )
        {
            ReadBytes( buf , offset * 4 , count * 4 );
        }

        public void ReadInt64Array( Int64[] buf , int offset , int count )
        {
            ReadBytes( buf , offset * 8 , count * 8 );
        }

        public void ReadSingleArray( Single[] buf , int offset , int count )
        {
            ReadBytes( buf , offset * 4 , count * 4 );
        }

        public void ReadDoubleArray( Double[] buf , int offset , int count )
        {
            ReadBytes( buf , offset * 8 , count * 8 );
        }

        public void ReadUnicodeString( StringBuilder stringBuilder , int charCount )
        {
            if ( charCount <= 0 )
            {
                throw new ArgumentException();
            }

            // Two bytes per UTF-16 code unit.
            int bytes = charCount * 2;     // UTF16

            while ( bytes > 0 )
            {
                int numBytesLeftLocalBuf = _localEnd + 1 - _localPos;
                // When the string reaches or passes the end of this buffer and an odd byte count
                // is left in it, a code unit would straddle two buffers. The whole rest of the
                // string is then copied into one array and decoded once. Example: 5 bytes left of
                // 10 needed takes this path, while 6 left decodes 3 characters in place and loops.
                if ( numBytesLeftLocalBuf <= bytes && ( numBytesLeftLocalBuf & 1 ) == 1 )
                {
                    byte[] buf = new byte[ bytes ];
                    ReadByteArray( buf , 0 , bytes );

                    stringBuilder.Append( Encoding.Unicode.GetString( buf , 0 , bytes ) );
                    bytes = 0;
                }
                else
                {
                    byte[] p = _p;
                    int pos = _localPos;
                    int step = Advance( bytes );

                    bytes -= step;

                    // Decodes straight from the buffer's array without an intermediate copy.
                    stringBuilder.Append( Encoding.Unicode.GetString( p , pos , step ) );
                }
            }
        }

        /// <summary>
        /// Returns segments pointing into this stream's buffers instead of copying; those buffers
        /// are released when the count reaches zero, so the segments should not be used after that.
        /// </summary>
        public IList<ArraySegment<byte>> ReadBytesNoCopy( int count )
        {
            if ( count <= 0 )
            {
                throw new ArgumentException();
            }

            var ret = new List<ArraySegment<byte>>();

            int n = count;

            while ( n > 0 )
            {
                byte[] p = _p;
                int pos = _localPos;
                int step = Advance( n );

                n -= step;

                ret.Add( new ArraySegment<byte>( p , pos , step ) );
            }

            return ret;
        }

        public void AddRef()
        {
            Interlocked.Increment( ref _refCount );
        }

        public void Release()
        {
            // The last Release releases every buffer acquired in the constructor; the cursor
            // fields are left as they are.
            if ( Interlocked.Decrement( ref _refCount ) == 0 )
            {
                for ( int i = 0 ; i < _bufList.Length ; ++i )
                {
                    var buffer = _bufList[ i ];
                    buffer.Release();
                }

                Interlocked.Increment( ref g_rel );
            }
        }

        /// <summary>
        /// Drops one reference like Release; with outstanding AddRef calls the buffers stay
        /// acquired.
        /// </summary>
        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Moves the cursor by up to size bytes and returns how many bytes of the current buffer
        /// were consumed. If more than size remain it stays put; otherwise it takes what is left
        /// and moves to the next buffer's start, even when exactly size bytes were left.
        /// </summary>
        private int Advance( int size )
        {
            // Refuses to move once the logical position has reached the payload length.
            if ( IsEOF )
            {
                throw new InvalidOperationException( "out of boundary" );
            }

            int bytesLeft = _localEnd + 1 - _localPos;

            if ( bytesLeft > size || ( bytesLeft == size && IsEOF ) )
            {
                _localPos += size;
                _pos += size;
                return size;
            }
            else
            {
                // Steps to the next buffer eagerly; in the last buffer this throws. The 4 trailing
                // bytes outside _msgLen leave bytes in the last buffer for reads that stay inside
                // the payload.
                ++_bufIdx;

                if ( _bufIdx >= _bufList.Length )
                {
                    throw new InvalidOperationException( "out of boundary" );
                }

                IBuffer buf = _bufList[ _bufIdx ];

                _p = buf.buf;
                _localPos = buf.offset;
                _localEnd = buf.offset + buf.data_size - 1;

                // _pos grows only by what was consumed from the old buffer; the caller reads the
                // rest from the new one.
                _pos += bytesLeft;

                return bytesLeft;
            }
        }

    }
}
