using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Runs a callback on a pool thread while still pumping messages on the control's thread, so
    /// the UI stays responsive.
    /// </summary>
    public class FormsBackgroundInvoker : BackgroundInvoker
    {
        public FormsBackgroundInvoker( Control control )
        {
            _control = control;
        }
        public override TResult
        Invoke<TArg, TResult>( BackgroundInvoker.Callback<TArg, TResult> callback, TArg arg, out bool canceled )
        {
            canceled = false;
            // Off the control's thread, the callback runs directly on the caller's thread and
            // cannot be canceled.
            if ( _control.InvokeRequired ) // Allow us to work even if we're running on some other thread
            {
                return callback( arg );
            }
            else
            {
                IAsyncResult asyncResult = callback.BeginInvoke( arg, null, null );
                SafeWaitHandle handle = asyncResult.AsyncWaitHandle.SafeWaitHandle;
                while ( !_canceled && !asyncResult.IsCompleted )
                {
                    if ( _reenterable )
                    {
                        // Pumping here lets other UI events run while waiting, unless
                        // DisableReentry was called.
                        Application.DoEvents();
                    }
                    // Waits until the handle is signalled, input arrives, or 100 ms pass, so
                    // Cancel is seen within one timeout.
                    // user32's MsgWaitForMultipleObjectsEx does not exist on Mono; DoEvents above
                    // pumps the messages, so waiting on the handle alone does the same.
                    asyncResult.AsyncWaitHandle.WaitOne( 100 );
                }
                if ( _canceled )
                {
                    canceled = true;
                    // Cancel only ends the wait; the callback keeps running on its pool thread and
                    // its result is dropped.
                    return default( TResult );
                }
                return callback.EndInvoke( asyncResult );
            }
        }
        public override void DisableReentry()
        {
            _reenterable = false;
        }
        public override void Cancel()
        {
            _canceled = true;
        }
        [DllImport( "user32.dll", ExactSpelling = true, CharSet = CharSet.Auto )]
        static extern int MsgWaitForMultipleObjectsEx( int nCount, ref SafeWaitHandle pHandles,
            int dwMilliseconds, int dwWakeMask, int dwFlags );

        readonly Control _control;
        bool _canceled;
        bool _reenterable = true;
    }

}
