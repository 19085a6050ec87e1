/*
 * Implements the IAsyncResult pattern with completion flags, an optional stored error and a wait
 * handle that is only created when someone asks for it. A producer finishes the operation through
 * Complete or Fail, which set the flags, signal any existing handle and then run the callback. A
 * consumer calls End, which waits if needed, rethrows a stored error and closes the handle. The
 * generic subclass stores a typed Result before completing and returns it from End.
 */
using System;
using System.Threading;

namespace Talrotro.Util
{
public class AsyncResult : IAsyncResult
{  
    private readonly AsyncCallback _callback;
    private readonly object _state;

    /// <summary>
    /// Stays null until AsyncWaitHandle is first read, so operations nobody waits on never allocate
    /// an event.
    /// </summary>
    private volatile ManualResetEvent _completionEvent;
    private volatile Exception _error;
    private volatile bool _isSynchronous;
    private volatile bool _isCompleted;

    public AsyncResult(AsyncCallback callback, object state)
    {
        _callback = callback;
        _state = state;
    }

    public bool IsCompleted
    {
        get { return _isCompleted; }        
    }

    public virtual WaitHandle AsyncWaitHandle
    {
        get
        {
            ManualResetEvent ev = _completionEvent;
            if (ev == null)
            {
                // The flag is sampled before the event is created, so the new event starts
                // signalled if the work already finished.
                bool signal = _isCompleted;
                ManualResetEvent newEv = new ManualResetEvent(signal);
                // Only one thread installs its event; a losing thread closes its own and uses the
                // winner's.
                ev = Interlocked.CompareExchange(ref _completionEvent, newEv, null);
                if (ev != null)
                {
                    newEv.Close();
                }
                else
                {
                    ev = newEv;
                    // Covers a completion that landed between sampling the flag and publishing the
                    // event, when SignalWaitHandle still saw a null field and had nothing to set.
                    if (_isCompleted && !signal)
                    {
                        ev.Set();
                    }
                }
            }
            return ev;
        }
    }

    public object AsyncState
    {
        get { return _state; }
    }

    public bool CompletedSynchronously
    {
        get { return _isCompleted && _isSynchronous; }
    }

    public bool IsSynchronous
    {
        get { return _isSynchronous; }
        set { _isSynchronous = value; }
    }

    public void Complete(bool isSynchronous)
    {
        _isCompleted = true;
        _isSynchronous = isSynchronous;

        SignalWaitHandle();

        if (_callback != null)
        {
            try
            {
                // Exceptions from the callback are swallowed so they never propagate into
                // whichever thread completed the operation.
                _callback(this);
            }
            catch (Exception)
            {
                // ignore
            }
        }
    }

    public void Complete()
    {
        Complete(false);
    }

    public void Fail(Exception error, bool isSynchronous)
    {
        _error = new ApplicationException("Operation failed", error);
        Complete(isSynchronous);
    }

    public void Fail(Exception error)
    {
        Fail(error, false);
    }
    
    public void End()
    {
        End(-1);
    }

    public bool End(int timeoutMilliseconds)
    {
        try
        {
            if (_error != null)
            {
                throw _error;
            }

            if (!_isCompleted)
            {
                WaitHandle waitHandle = AsyncWaitHandle;
                // The flag is rechecked once the handle exists; -1 waits indefinitely, and on
                // timeout a failure recorded meanwhile is thrown instead of returning false.
                if (!_isCompleted && !waitHandle.WaitOne(timeoutMilliseconds, false))
                {
                    if (_error != null)
                    {
                        throw _error;
                    }
                    
                    return false;
                }
            }

            if (_error != null)
            {
                throw _error;
            }

            return true;
        }
        finally
        {
            // Runs on success, failure and timeout alike, closing and clearing the event; a later
            // AsyncWaitHandle read builds a new one.
            ClearUp();
        }

    }

    protected virtual void ClearUp()
    {
        if (_completionEvent != null && !_completionEvent.SafeWaitHandle.IsClosed)
        {
            _completionEvent.Close();
        }
        _completionEvent = null;
    }

    protected virtual void SignalWaitHandle()
    {
        if (_completionEvent != null && !_completionEvent.SafeWaitHandle.IsClosed)
        {
            _completionEvent.Set();
        }
    }
}

public class AsyncResult<T> : AsyncResult
{
    public AsyncResult(AsyncCallback callback, object state)
        : base(callback, state)
    { }

    public T Result { get; protected set; }

    public void Complete(T result, bool isSynchronous)
    {
        Result = result;
        base.Complete(isSynchronous);
    }

    public void Complete(T result)
    {
        Complete(result, false);
    }

    public new T End()
    {
        base.End();
        return Result;
    }

    public new T End(int timeoutMilliseconds)
    {
        // A false result from the base wait becomes a TimeoutException, so callers get either the
        // Result or an exception.
        if (!base.End(timeoutMilliseconds))
            throw new TimeoutException();

        return Result;
    }
}
}
