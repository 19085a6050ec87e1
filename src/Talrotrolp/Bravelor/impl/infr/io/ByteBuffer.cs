namespace Talrotrolp.Bravelor.impl.infr.io
{
    /// <summary>
    /// A window onto a byte array with a read position and a limit. The limit counts from the start
    /// of the array, and reads advance the position up to it.
    /// </summary>
    public class ByteBuffer
    {
        private readonly byte[] d_array;
        private int d_position;
        private int d_limit;

        private ByteBuffer(byte[] array, int position, int limit)
        {
            d_array = array;
            d_position = position;
            d_limit = limit;
        }

        /// <summary>
        /// Shares the array, positioned at its start with the limit at its end.
        /// </summary>
        public static ByteBuffer wrap(byte[] array)
        {
            return new ByteBuffer(array, 0, array.Length);
        }

        public static ByteBuffer wrap(byte[] array, int limit)
        {
            return new ByteBuffer(array, 0, limit);
        }

        public byte[] array()
        {
            return d_array;
        }

        public int arrayOffset()
        {
            return 0;
        }

        public int Limit
        {
            get { return d_limit; }
        }

        public int Position
        {
            get { return d_position; }
            set { d_position = value; }
        }

        public int remaining()
        {
            return d_limit - d_position;
        }

        /// <summary>
        /// A second buffer over the same bytes, with its own position.
        /// </summary>
        public ByteBuffer duplicate()
        {
            return new ByteBuffer(d_array, d_position, d_limit);
        }

        public byte get()
        {
            if (d_position >= d_limit)
            {
                throw new System.InvalidOperationException("Buffer underflow");
            }
            return d_array[d_position++];
        }
    }
}
