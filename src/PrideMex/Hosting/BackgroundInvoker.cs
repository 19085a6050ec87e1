using PrideMex.Util;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Executes delegates rpc style between background appdomains and
    /// foreground appdomains.
    /// </summary>
    public class BackgroundInvoker
    {
        /// <summary>
        /// Static field that returns the direct invoker.
        /// </summary>
        public static readonly BackgroundInvoker Direct = new BackgroundInvoker();

        /// <summary>
        /// Static field that returns the Canceled invoker.
        /// </summary>
        public static readonly BackgroundInvoker Canceled = new CanceledInvoker();

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundInvoker"/> class.
        /// </summary>
        protected BackgroundInvoker()
        {
        }

        /// <summary>
        /// A method taking a single argument that returns some value.
        /// </summary>
        /// <typeparam name="TArg">The type of the argument.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        public delegate TResult Callback<TArg, TResult>(TArg arg);

        /// <summary>
        ///  Invokes the specified callback. This method may cross AppDomain boundaries.
        /// </summary>
        /// <typeparam name="TArg">Argument type.</typeparam>
        /// <typeparam name="TResult">Result type.</typeparam>
        /// <param name="callback">The callback.</param>
        /// <param name="arg">The arg.</param>
        /// <param name="canceled">if set to <c>true</c> [canceled].</param>
        public virtual TResult Invoke<TArg, TResult>(Callback<TArg, TResult> callback, TArg arg, out bool canceled)
        {           
            // The direct invoker never cancels, so the flag is cleared before the callback runs on
            // the calling thread.
            canceled = false;
            return callback(arg);
        }

        /// <summary>
        /// Disables invocation reentry. Idempotent so it can be safely called from multiple threads.
        /// </summary>
        public virtual void DisableReentry()
        {
        }

        /// <summary>
        /// Cancels this instance. Idempotent so it can be safely called from multiple threads. Cancellation
        /// implies disable reentrency.
        /// </summary>
        public virtual void Cancel()
        {        
        }

       

        /// <summary>
        /// Shared instance returned by Canceled; every invocation through it reports cancellation.
        /// </summary>
        private class CanceledInvoker : BackgroundInvoker
        {
            public override TResult Invoke<TArg, TResult>(Callback<TArg, TResult> callback, TArg arg,
                                                          out bool canceled)
            {                              
                // The callback is never run; callers must check the flag because the result is
                // only the default of TResult.
                canceled = true;
                return default(TResult);
            }
        }

      
    }
}
