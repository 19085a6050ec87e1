/*
 * Runs callbacks at once or, until the gate is opened, holds them in a ThreadNeutralDispatcher
 * queue that is created on first need. Every BeginInvoke overload takes the same path. It takes
 * the optional monitor, then runs the delegate inline on the caller's thread if _isOpen is set.
 * Otherwise it wraps the delegate in a CallbackWorkItem, enqueues it, and dispatches the queue at
 * once if Open has already begun. Open claims _isOpening once, dispatches whatever was queued,
 * then sets _isOpen and completes _openAr so waiters on WaitHandleForOpen wake. The Func overloads
 * return an AsyncResult<TResult> that the private Dispatch helpers complete or fail, and EndInvoke
 * reads it back with an optional timeout.
 */
namespace Talrotro.Util
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    /// <summary>
    /// Event dispatcher that can be temporarily closed until opened and until then all the dispatch requests are cached in memory.</summary>
    /// <remarks>
    /// This class is thread-safe.
    /// </remarks>
    public class GatedDispatcher
    {
        /// <summary>
        /// Queue of callbacks accepted while the gate is closed. It is created by the first such
        /// call, and disposed and set to null by the first call that runs inline after opening.
        /// </summary>
        private volatile ThreadNeutralDispatcher _dispatcher;
        /// <summary>
        /// Set to 1 by the first Open; it is an int so Interlocked.Exchange can test and set it in
        /// one step. While it is 1 but _isOpen is still false, new calls are still queued but then
        /// dispatched at once.
        /// </summary>
        private volatile int _isOpening;
        /// <summary>
        /// Set only after Open has called Dispatch on the queue; until then BeginInvoke keeps
        /// routing calls through the queue.
        /// </summary>
        private volatile bool _isOpen;

        /// <summary>
        /// Monitor object taken around each BeginInvoke; null when built with dispatchNeedsLock
        /// false, in which case no locking is done.
        /// </summary>
        private object _lock;

        /// <summary>
        /// Passes true, so BeginInvoke calls are serialized by a monitor.
        /// </summary>
        public GatedDispatcher()
            : this( true )
        {
        }

        /// <summary>
        /// Completed by the first Open only; its AsyncWaitHandle is what WaitHandleForOpen hands
        /// out.
        /// </summary>
        private AsyncResult _openAr = new AsyncResult( null , null );

        /// <summary>Constructor.</summary>
        public GatedDispatcher( bool dispatchNeedsLock )
        {
            // Without a lock object every BeginInvoke skips Monitor.Enter and Exit, so concurrent
            // calls are not serialized by this class.
            if ( dispatchNeedsLock )
            {
                _lock = new Object();
            }
        }

        /// <summary>Indicates whether or not this dispatcher is open.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
        }

        /// <summary>
        /// Becomes signaled when Open completes _openAr, letting a thread block until the gate has
        /// opened.
        /// </summary>
        public WaitHandle WaitHandleForOpen
        {
            get{ return _openAr.AsyncWaitHandle; }
        }

        /// <summary>Opens the gate and causes this dispatcher to process any queued messages. Safe to call more than once.
        /// If called multiple times all calls but the first are ignored.
        /// </summary>
        public void Open()
        {
            // Exchange returns the previous value, so only the first caller sees 0 and proceeds.
            // Later or concurrent callers return at once, without waiting for the first to finish.
            if ( Interlocked.Exchange( ref _isOpening , 1 ) == 1 )
            {
                return;
            }

            // Reads the field once so the null check and Dispatch use the same instance; if
            // nothing was ever queued it is null and no dispatch happens.
            ThreadNeutralDispatcher dis = _dispatcher;
            if ( dis != null )
            {
                dis.Dispatch();
            }

            // From here on new BeginInvoke calls run inline; queued items were handed to the
            // queue's Dispatch first.
            _isOpen = true;

            // Reached once, because repeat calls returned above.
            _openAr.Complete();
        }

        /// <summary>
        /// Runs dispatchMethod now on the calling thread when open, or queues it when closed. An
        /// exception from an inline call propagates to the caller after the finally block releases
        /// the lock.
        /// </summary>
        public void BeginInvoke( Action dispatchMethod )
        {
            if ( _lock != null )
            {
                // Enter happens before the try, so the Exit in finally runs only when the lock was
                // taken.
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                if ( _isOpen )
                {
                    dispatchMethod();

                    // Once open, the queue is no longer needed; the first inline call disposes it
                    // and clears the field.
                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    // The closure captures dispatchMethod; the work item's callback parameters are
                    // ignored.
                    wItem.Callback = delegate { dispatchMethod(); };

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    // Open has started but _isOpen is not yet set, so the item joins the queue
                    // behind earlier ones. The queue is dispatched here because any later Open
                    // call would return early.
                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }
                }
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Same path as the parameterless overload, with arg captured by the closure when queued.
        /// </summary>
        public void BeginInvoke<T>( Action<T> dispatchMethod , T arg )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                if ( _isOpen )
                {
                    dispatchMethod( arg );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    wItem.Callback = ( s , e ) => dispatchMethod( arg );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Two-argument form of the same path.
        /// </summary>
        public void BeginInvoke<T1,T2>( Action<T1,T2> dispatchMethod , T1 arg1 , T2 arg2 )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                if ( _isOpen )
                {
                    dispatchMethod( arg1 , arg2 );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    wItem.Callback = ( s , e ) => dispatchMethod( arg1 , arg2 );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Three-argument form of the same path.
        /// </summary>
        public void BeginInvoke<T1,T2,T3>( Action<T1,T2,T3> dispatchMethod , T1 arg1 , T2 arg2 , T3 arg3 )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                if ( _isOpen )
                {
                    dispatchMethod( arg1 , arg2 , arg3 );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    wItem.Callback = ( s , e ) => dispatchMethod( arg1 , arg2 , arg3 );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// The result travels through the returned AsyncResult, created before the branch so both
        /// paths complete the same object; pass it to EndInvoke to get the value.
        /// </summary>
        public IAsyncResult BeginInvoke<T,TResult>( Func<T,TResult> dispatchMethod , T arg , AsyncCallback callback , object state )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                var ar = new AsyncResult<TResult>( callback , state );
                if ( _isOpen )
                {
                    // isSynchronous true: the call ran on the caller's thread inside BeginInvoke,
                    // so ar is already completed when returned.
                    Dispatch<T,TResult>( dispatchMethod , arg , ar , true );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    // The queued path completes ar later, with isSynchronous false.
                    wItem.Callback = ( s , e ) => Dispatch<T,TResult>( dispatchMethod , arg , ar , false );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }
                // Returned whether or not the call has run yet.
                return ar;
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Two-argument Func form of the overload above.
        /// </summary>
        public IAsyncResult BeginInvoke<T1,T2,TResult>( Func<T1,T2,TResult> dispatchMethod , T1 arg1 , T2 arg2 , AsyncCallback callback , object state )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                var ar = new AsyncResult<TResult>( callback , state );
                if ( _isOpen )
                {
                    Dispatch<T1,T2,TResult>( dispatchMethod , arg1 , arg2 , ar , true );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    wItem.Callback = ( s , e ) => Dispatch<T1,T2,TResult>( dispatchMethod , arg1 , arg2 , ar , false );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }

                return ar;
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Three-argument Func form of the overload above.
        /// </summary>
        public IAsyncResult BeginInvoke<T1,T2,T3,TResult>( Func<T1,T2,T3,TResult> dispatchMethod , T1 arg1 , T2 arg2 , T3 arg3 , AsyncCallback callback , object state )
        {
            if ( _lock != null )
            {
                System.Threading.Monitor.Enter( _lock );
            }
            try
            {
                var ar = new AsyncResult<TResult>( callback , state );
                if ( _isOpen )
                {
                    Dispatch<T1,T2,T3,TResult>( dispatchMethod , arg1 , arg2 , arg3 , ar , true );

                    if ( _dispatcher != null )
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }
                }
                else
                {
                    CallbackWorkItem wItem = new CallbackWorkItem();
                    wItem.Callback = ( s , e ) => Dispatch<T1,T2,T3,TResult>( dispatchMethod , arg1 , arg2 , arg3 , ar , false );

                    if ( _dispatcher == null )
                    {
                        _dispatcher = new ThreadNeutralDispatcher( false );
                    }

                    _dispatcher.EnqueueCallback( wItem );

                    if ( _isOpening == 1 )
                    {
                        _dispatcher.Dispatch();
                    }

                }

                return ar;
            }
            finally
            {
                if ( _lock != null )
                {
                    System.Threading.Monitor.Exit( _lock );
                }
            }
        }

        /// <summary>
        /// Passes a timeout of -1 to the overload below.
        /// </summary>
        public TResult EndInvoke<TResult>( IAsyncResult ar )
        {
            return EndInvoke<TResult>( ar , -1 );
        }

        public TResult EndInvoke<TResult>( IAsyncResult ar , int timeoutMilliseconds )
        {
            // The cast throws InvalidCastException for any IAsyncResult that is not an
            // AsyncResult<TResult>, such as one from an overload with a different TResult.
            return ( (AsyncResult<TResult>)ar ).End( timeoutMilliseconds );
        }

        /// <summary>
        /// Routes the func's outcome into ar: the result via Complete, or any exception via Fail.
        /// The exception therefore does not escape BeginInvoke or the queued work item.
        /// </summary>
        private void Dispatch<T,TResult>( Func<T,TResult> dispatchMethod , T arg , AsyncResult<TResult> ar , bool isSynchronous )
        {
            try
            {
                TResult result = dispatchMethod( arg );
                ar.Complete( result , isSynchronous );
            }
            catch ( Exception e )
            {
                ar.Fail( e , isSynchronous );
            }
        }

        /// <summary>
        /// Two-argument form of the helper above.
        /// </summary>
        private void Dispatch<T1,T2,TResult>( Func<T1,T2,TResult> dispatchMethod , T1 arg1 , T2 arg2 , AsyncResult<TResult> ar , bool isSynchronous )
        {
            try
            {
                TResult result = dispatchMethod( arg1 , arg2 );
                ar.Complete( result , isSynchronous );
            }
            catch ( Exception e )
            {
                ar.Fail( e , isSynchronous );
            }
        }

        /// <summary>
        /// Three-argument form of the helper above.
        /// </summary>
        private void Dispatch<T1,T2,T3,TResult>( Func<T1,T2,T3,TResult> dispatchMethod , T1 arg1 , T2 arg2 , T3 arg3 , AsyncResult<TResult> ar , bool isSynchronous )
        {
            try
            {
                TResult result = dispatchMethod( arg1 , arg2 , arg3 );
                ar.Complete( result , isSynchronous );
            }
            catch ( Exception e )
            {
                ar.Fail( e , isSynchronous );
            }
        }

    }

}
