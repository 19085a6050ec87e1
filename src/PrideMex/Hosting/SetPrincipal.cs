/*
 * Sets the thread's principal for the span of a using block, and restores the principal saved at
 * construction when disposed on that thread.
 */
using System;
using System.Threading;
using System.Security.Principal;

namespace PrideMex.Hosting
{
    class SetPrincipal : IDisposable
    {
        private readonly IPrincipal _principal;

        public SetPrincipal(IPrincipal principal)
        {
            _principal = Thread.CurrentPrincipal;
            Thread.CurrentPrincipal = principal;
        }

        public void Dispose()
        {
            Thread.CurrentPrincipal = _principal;
        }
    }
}
