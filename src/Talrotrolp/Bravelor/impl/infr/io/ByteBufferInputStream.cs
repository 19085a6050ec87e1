namespace Talrotrolp.Bravelor.impl.infr.io
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads bytes from a ByteBuffer. Reading past the limit throws IOException, so a message that
    /// stops short fails to decode.
    /// </summary>
    public class ByteBufferInputStream
    {
        private readonly ByteBuffer d_buffer;
        private int d_mark;

        public ByteBufferInputStream(ByteBuffer buffer)
        {
            d_buffer = buffer;
            d_mark = buffer.Position;
        }

        public int available()
        {
            return d_buffer.remaining();
        }

        public byte readByte()
        {
            if (d_buffer.remaining() <= 0)
            {
                throw new IOException("End of stream");
            }
            return d_buffer.get();
        }

        public byte peekByte()
        {
            if (d_buffer.remaining() <= 0)
            {
                throw new IOException("End of stream");
            }
            return d_buffer.array()[d_buffer.arrayOffset() + d_buffer.Position];
        }

        /// <summary>
        /// Fills the whole of dest, or throws IOException when fewer bytes are left.
        /// </summary>
        public int read(byte[] dest)
        {
            if (d_buffer.remaining() < dest.Length)
            {
                throw new IOException("End of stream");
            }
            Array.Copy(d_buffer.array(), d_buffer.arrayOffset() + d_buffer.Position, dest, 0, dest.Length);
            d_buffer.Position += dest.Length;
            return dest.Length;
        }

        /// <summary>
        /// Remembers the current position for reset. The whole buffer stays readable, so the limit
        /// is not needed.
        /// </summary>
        public void mark(int readLimit)
        {
            d_mark = d_buffer.Position;
        }

        public void reset()
        {
            d_buffer.Position = d_mark;
        }
    }
}
