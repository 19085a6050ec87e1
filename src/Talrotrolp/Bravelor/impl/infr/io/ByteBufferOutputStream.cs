namespace Talrotrolp.Bravelor.impl.infr.io
{
    using System;

    /// <summary>
    /// Collects written bytes in one growing array. reset hands the written bytes back as buffers
    /// and starts over empty.
    /// </summary>
    public class ByteBufferOutputStream
    {
        private byte[] d_data = new byte[256];
        private int d_length;

        public void writeByte(int b)
        {
            ensureCapacity(1);
            d_data[d_length++] = (byte)b;
        }

        public void writeBytes(byte[] bytes)
        {
            ensureCapacity(bytes.Length);
            Array.Copy(bytes, 0, d_data, d_length, bytes.Length);
            d_length += bytes.Length;
        }

        public ByteBuffer[] reset()
        {
            ByteBuffer[] filled = { ByteBuffer.wrap(d_data, d_length) };
            d_data = new byte[256];
            d_length = 0;
            return filled;
        }

        private void ensureCapacity(int extra)
        {
            if (d_length + extra > d_data.Length)
            {
                Array.Resize(ref d_data, Math.Max(d_data.Length * 2, d_length + extra));
            }
        }
    }
}
