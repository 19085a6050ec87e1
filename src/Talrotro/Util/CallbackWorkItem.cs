/*
 * Holds one queued callback with its sender, user state and readiness flag.
 */
using System;

namespace Talrotro.Util
{
    public class CallbackWorkItem
    {
        public EventHandler<CallbackArgs> Callback;
        public object Sender;
        public object UserState;
        public bool IsReady = true;
    }
}
