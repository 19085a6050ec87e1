/*
 * Holds a single CallbackHandler in a static field shared within the application domain. Instances
 * have no state, and the property sets or returns the handler, which is null until assigned.
 */
using System.Runtime;
using System.Runtime.Remoting;

using PrideMex.Util;     

namespace PrideMex.Hosting
{
    public sealed class HandleCallbackImpl
    {
        public HandleCallbackImpl()
        {
        }

        public static CallbackHandler Callback
        {
            set
            {
                _handleCallback = value;
            }

            get
            {
                return _handleCallback;
            }
        }

        private static CallbackHandler _handleCallback = null;
    }
}
