/*
 * Hands out fixed-size byte slices carved from large shared arrays and takes them back through
 * reference counting. The static facade owns one process-wide DynamicBufferPool. A Buffer it hands
 * out starts with one reference, Acquire adds more, and the last Release gives it back to that
 * pool. The dynamic pool keeps a list of sub pools, each a single 64-slot array. It adds a sub
 * pool when all are full and drops an entirely free one while more than a floor count exist, and
 * that floor rises or falls with how often new sub pools are needed. Every list change happens
 * under a lock on the sub pool list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;

namespace Talrotro.Util
{
/// <summary>
/// Wraps a caller-supplied array behind IBuffer without pooling: the reference counting calls do
/// nothing, and size and data_size both report the length given to the constructor.
/// </summary>
public class NonPooledBuffer : IBuffer
{
    private readonly byte[] _buf;
    private readonly int _offset;
    private readonly int _dataSize;

    public NonPooledBuffer(byte[] buf, int offset, int dataSize)
    {
        _buf = buf;
        _offset = offset;
        _dataSize = dataSize;
    }
    
    public byte[]  buf { get { return _buf; } }

    public int offset { get { return _offset; } }

    public int size { get { return _dataSize; } }
    
    /// <summary>
    /// The setter discards the value, so data_size stays fixed at construction.
    /// </summary>
    public int data_size { get { return _dataSize; } set { } }

    public void Acquire() { }

    public void Release() { }

    public void Dispose() { }
}

public class Buffer : IBuffer
{
    internal readonly IBufferPool _pool;
    
    private readonly byte[] _buf;
    private readonly int    _offset;
    private readonly int    _size;
    private int             _data_size;
    /// <summary>
    /// Set to 1 by every pool Get, so the receiver holds the first reference.
    /// </summary>
    internal int            _refCount;


    public Buffer(IBufferPool pool, byte[] buf, int offset, int size)
    {
        _pool   = pool;
        _buf    = buf;
        _offset = offset;
        _size   = size;
    }

    public byte[]  buf { get { return _buf; } }

    public int offset { get { return _offset; } }

    public int size { get { return _size; } }
    
    public int data_size { get { return _data_size; } set { _data_size = value; } }

    public void Acquire()
    {
        Interlocked.Increment(ref _refCount);   
    }

    public void Release()
    {
        int rc = Interlocked.Decrement(ref _refCount);

        // Zero means no holder is left and the slot goes back to its owning pool; below zero means
        // more Releases than the Get plus Acquires, and it throws.
        if (rc == 0)
        {
            _pool.Return(this);
        }
        else if (rc < 0)
        {
            throw new System.InvalidOperationException();
        }
    }

    internal void Reset(int refCount)
    {
        _refCount = refCount;
        // Also clears the used length, so a reused slot does not carry the previous holder's data
        // size.
        _data_size = 0;
    }

    public void Dispose() 
    {
        Release();
    }
}

public static class BufferPool
{
    public const int              BUF_SIZE = 1024;
    /// <summary>
    /// Read once when the static pool below is initialized (field initializers run in textual
    /// order), so assigning it afterwards does not change that pool.
    /// </summary>
    public static int             MinNumOfChunksUpLimit = 20;
    /// <summary>
    /// Each sub pool here is 64 buffers of 1024 bytes, that is one 65,536-byte array.
    /// </summary>
    private static readonly DynamicBufferPool _pool = new DynamicBufferPool(BUF_SIZE, numOfBufPerChunk: 64, minNumOfChunks: 1, minNumOfChunksUpLimit: MinNumOfChunksUpLimit);
    
    public static IBuffer Get()
    {
        return _pool.Get();
    }

    public static void Return(IBuffer buf)
    {
        _pool.Return(buf);
    }        
    
    public static string Report()
    {
        StringBuilder sb = new StringBuilder("*********** DUMP BUF POOL ****************\n");
        _pool.Report(sb);
        return sb.ToString();
    }
}

public class DynamicBufferPool : IBufferPool
{
    private readonly int _bufSize;
    private readonly int _numOfBufPerChunk;
    private readonly List<BufferPoolInternal> _pools = new List<BufferPoolInternal>();
    private int         _minNumOfChunks;
    private readonly int         _minNumOfChunksLowLimit;
    private readonly int         _minNumOfChunksUpLimit;
    private volatile int _getCount;
    private volatile int _returnCount;
    private volatile int _allocCount;
    private volatile int _deallocCount;
    private volatile int _allocCountSincePrevAdjust;
    private volatile int _noGrowthAdjustCount;
    private DateTime     _prevAdjustTime = DateTime.MinValue;
    private const int    _adjustMinIntervalSec = 30;
    private const int    _growthThreashold = 1;
    private const int    _shrinkThreashold = 5;
    
    public DynamicBufferPool(int bufSize, int numOfBufPerChunk, int minNumOfChunks, int minNumOfChunksUpLimit)
    {
        if (bufSize <= 0 || numOfBufPerChunk <= 0 || minNumOfChunks < 0 || minNumOfChunksUpLimit < minNumOfChunks)
        {
            throw new System.ArgumentException();
        }
        
        _bufSize = bufSize;
        _numOfBufPerChunk = numOfBufPerChunk;
        _minNumOfChunks = minNumOfChunks;
        _minNumOfChunksLowLimit = minNumOfChunks;
        _minNumOfChunksUpLimit = minNumOfChunksUpLimit;
    }

    public IBuffer Get()
    {
        lock (_pools)
        {
            _getCount++;
            
            // Scans in list order and takes from the first sub pool with a free slot, so earlier
            // sub pools fill before later ones are touched.
            foreach (var p in _pools)
            {
                if (!p.IsAllUsed)
                {
                    return p.Get();
                }
            }

            // no pool has free bufs
            var newPool = new BufferPoolInternal(_bufSize, _numOfBufPerChunk, maxNumOfChunks: 1, owner: this);
            _allocCount++;
            _allocCountSincePrevAdjust++;
            _pools.Add(newPool);

            // Adjusting right after growth lets a burst of new sub pools raise the floor of
            // retained ones.
            AdjustMinNumOfChunks();
            
            return newPool.Get();
        }
    }

    public void Return(IBuffer buf)
    {
        lock(_pools)
        {
            // Every 128th return also triggers an adjustment, so the floor can shrink during quiet
            // periods when Get never creates sub pools.
            if (++_returnCount % 128 == 0)
            {
                AdjustMinNumOfChunks();
            }

            // find a matching pool
            foreach (var p in _pools)
            {
                // Ownership is found by the identity of the backing array, so a buffer whose array
                // belongs to no current sub pool falls through to the exception below.
                if (p.IsInRange(buf))
                {
                    p.Return(buf);

                    // A sub pool is dropped only when every one of its slots is back and more sub
                    // pools exist than the current floor; e.g. with floor 2 and three sub pools,
                    // the one becoming fully free is removed, leaving two.
                    if (p.IsAllFree && _pools.Count > _minNumOfChunks)
                    {
                        _pools.Remove(p);    // don't dealloc the pool, just removing the ref so that it will be collected by GC
                        _deallocCount++;
                    }

                    return;
                }
            }
        }
        throw new InvalidOperationException("buf mismatch");
    }
    
    public void Report(System.Text.StringBuilder sb)
    {
        lock (_pools)
        {
            sb.AppendFormat("== total num of sub pools = {0}\n", _pools.Count);
            sb.AppendFormat("GetCount = {0}\n", _getCount);
            sb.AppendFormat("ReturnCount = {0}\n", _returnCount);
            sb.AppendFormat("AllocCount = {0}\n", _allocCount);
            sb.AppendFormat("DeallocCount = {0}\n", _deallocCount);
            sb.AppendFormat("minNumOfChunks = {0}\n", _minNumOfChunks);
            for (int i = 0; i < _pools.Count; ++i)
            {
                var pool = _pools[i];
                sb.AppendFormat(" -- pool #{0}\n", i);
                pool.Report(sb);
            }
            sb.AppendFormat("-----\n");
            sb.AppendFormat("InMsgStream  new={0} del={1}\n", InMsgStream.g_new, InMsgStream.g_rel);
            sb.AppendFormat("OutMsgStream new={0} del={1}\n", OutMsgStream.g_new, OutMsgStream.g_rel);
        }
    }
    
    private void AdjustMinNumOfChunks()
    {
        DateTime now = DateTime.Now;
        
        // Runs at most once per 30-second window; calls in between leave both the floor and the
        // window's allocation count untouched.
        if (_prevAdjustTime.AddSeconds(_adjustMinIntervalSec) < now)
        {
            // More than one new sub pool in the window raises the floor by one, capped at the up
            // limit.
            if (_allocCountSincePrevAdjust > _growthThreashold)
            {
                if (_minNumOfChunks < _minNumOfChunksUpLimit)
                {
                    ++_minNumOfChunks;
                }
            }
            else if (_allocCountSincePrevAdjust == 0)
            {
                // Only windows with no new sub pool count toward shrinking, and windows with
                // exactly one neither grow nor reset this count. Once six such windows push the
                // count past 5, the floor drops by one, never below the constructor's starting
                // value.
                ++_noGrowthAdjustCount;
                if (_noGrowthAdjustCount > _shrinkThreashold)
                {
                    if (_minNumOfChunks > _minNumOfChunksLowLimit)
                    {
                        --_minNumOfChunks;
                    }
                    _noGrowthAdjustCount = 0;
                }
            }
                     
            _prevAdjustTime = now;
            _allocCountSincePrevAdjust = 0;
        }
    }

    /// <summary>
    /// One backing array split into equal slots and tracked by two stacks: _allocatedList holds
    /// every slot ever made and _freeList holds those available, so equal counts mean nothing is
    /// out.
    /// </summary>
    private class BufferPoolInternal
    {
        private readonly int _bufSize;
        private readonly int _numOfBufPerChunk;
        private readonly int _maxNumOfChunks;
        private readonly DynamicBufferPool _owner;
        private int _getCount;
        private int _returnCount;
        private readonly List<byte[]> _chunks = new List<byte[]>();
        private readonly Stack<IBuffer> _allocatedList = new Stack<IBuffer>();
        private readonly Stack<IBuffer> _freeList = new Stack<IBuffer>();

        public BufferPoolInternal(int bufSize, int numOfBufPerChunk, int maxNumOfChunks, DynamicBufferPool owner)
        {
            _owner = owner;
            _bufSize = bufSize;
            _numOfBufPerChunk = numOfBufPerChunk;
            _maxNumOfChunks = maxNumOfChunks;
            AllocateChunk();
        }

        public IBuffer Get()
        {
            // The owner creates sub pools with a one-chunk limit, so this call throws "Reached up
            // limit" on an empty free list; the owner avoids that by skipping sub pools whose
            // IsAllUsed is true.
            if (_freeList.Count <= 0)
            {
                AllocateChunk();
            }

                Buffer buf = (Buffer)_freeList.Pop();
                buf.Reset(1);
                ++_getCount;
            return buf;
        }

        public void Return(IBuffer buf)
        {
            ++_returnCount;
                _freeList.Push(buf);
        }

        // not checking stack bounds since _chunks is append-only and increasing
        public bool IsInRange(IBuffer buf)
        {
            foreach (var chunk in _chunks)
            {
                if (chunk == buf.buf)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsAllUsed 
        { 
            get
            {
                return _freeList.Count == 0;
            }
        }
        
        public bool IsAllFree
        {
            get
            {
                return _freeList.Count == _allocatedList.Count;
            }
        }

        public void Report(System.Text.StringBuilder sb)
        {
            var numChunks = _chunks.Count;
            sb.AppendFormat("PoolSize = {0} ({1} x {2})\n", _numOfBufPerChunk * numChunks, _numOfBufPerChunk, numChunks);
            sb.AppendFormat("FreeCount = {0}\n", _freeList.Count);
            sb.AppendFormat("GetCount = {0}\n", _getCount);
            sb.AppendFormat("ReturnCount = {0}\n", _returnCount);
        }

        private void AllocateChunk()
        {            
            if (_chunks.Count >= _maxNumOfChunks)
            {
                throw new InvalidOperationException("Reached up limit");
            }
            
            var chunk = new byte[_bufSize * _numOfBufPerChunk];
            _chunks.Add(chunk);

            // initialize freelist from the last so that the earlier buffers are popped out first.
            for (int i = _numOfBufPerChunk - 1; i >= 0; --i)
            {
                // Slot i starts at i * bufSize in the shared array; e.g. slot 3 of 1024-byte slots
                // begins at offset 3072.
                int subBufferOffset = i * _bufSize;
                // Each slot gets the owning DynamicBufferPool rather than this sub pool, so its
                // final Release goes through the owner's lock and range search.
                var buffer = new Buffer(_owner, chunk, subBufferOffset, _bufSize); 
                _allocatedList.Push(buffer);
                _freeList.Push(buffer);
            }
        }
    }
}

}
