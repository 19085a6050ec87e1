/*
 * Declares a disposable policy manager that is told of login changes and raises policy events.
 */
using System;

namespace PrideMex.Hosting.Office.SessionMgr
{
    internal interface IPolicyMgr : IDisposable
    {
        void SessionEvent(bool loggedIn);

        event EventHandler<PolicyEventArgs> OnPolicyEvent;
    }
}
