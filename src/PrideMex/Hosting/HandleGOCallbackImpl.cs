/*
 * Holds a single HandleGOCallbackHandler in a static field shared within the application domain.
 * Instances have no state, and the property sets or returns the handler, which is null until
 * assigned.
 */
using System.Runtime;
using System.Runtime.Remoting;

using PrideMex.Util;

namespace PrideMex.Hosting
{
    public sealed class HandleGOCallbackImpl
    {
        public HandleGOCallbackImpl()
        {
        }

        public static HandleGOCallbackHandler HandleGOCallback
        {
            set
            {
                _handleGOCallback = value;
            }

            get
            {
                return _handleGOCallback;
            }
        }

        private static HandleGOCallbackHandler _handleGOCallback = null;
    }
}
