using System;

namespace Talrotro.Util
{
    /// <summary>
    /// A slice of a byte array: buf[offset .. offset + size) of which data_size bytes are used.
    /// Pooled buffers are reference counted with Acquire and Release.
    /// </summary>
    public interface IBuffer : IDisposable
    {
        byte[] buf { get; }
        int offset { get; }
        int size { get; }
        int data_size { get; set; }
        void Acquire();
        void Release();
    }

    /// <summary>
    /// Hands out buffers and takes them back.
    /// </summary>
    public interface IBufferPool
    {
        IBuffer Get();
        void Return(IBuffer buf);
    }

    /// <summary>
    /// Ends one asynchronous operation, as the End half of a Begin/End pair does.
    /// </summary>
    public delegate void EndDelegate(IAsyncResult ar);
}
