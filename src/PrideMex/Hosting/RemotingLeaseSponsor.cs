using System;
using System.Runtime.Remoting.Lifetime;

namespace PrideMex.Hosting
{
    /// <summary>
    /// ISponsor is used by clients that are recieving events from a remote object.
    /// Providing an ISponsor implementation allows the client object to control 
    /// the interval - in send time - where keepAlive messages are sent to the 
    /// server.
    /// </summary>
    internal class RemotingLeaseSponsor : ISponsor
    {
        private readonly TimeSpan _renewEvery;
        private ILease _lease;

        public RemotingLeaseSponsor(TimeSpan renewEvery)
        {
            _renewEvery = renewEvery;
        }

        #region ISponsor

        /// <summary>
        /// Called by remoting once we have attached to the remote object.
        /// </summary>
        /// <param name="service">The remote object.</param>
        /// <returns>The remote object.</returns>
        public object Attach(object service)
        {
            // Only the first lease is sponsored; later calls return the object unchanged.
            if (_lease != null)
                return service;

            _lease = (ILease)service;
            _lease.InitialLeaseTime = _renewEvery;
            // Zero means remote calls do not extend the lease; lifetime comes only from this
            // sponsor's renewals.
            _lease.RenewOnCallTime = TimeSpan.Zero;

            // Tell the lease to ask us for time
            _lease.Register(this);

            return service;
        }

        /// <summary>
        /// Called when we disconnect from the remote object.
        /// </summary>
        public void Detach()
        {
            if (_lease != null)
            {
                // Detach leaves the lease field set, so a later Attach still returns early.
                _lease.Unregister(this);
            }
        }
 

        /// <summary>
        /// Called after time has expired and we need to renew.
        /// </summary>
        /// <param name="lease">The lease we are sponsoring.</param>
        /// <returns>How much long from NOW would we like to be called again ?</returns>
        TimeSpan ISponsor.Renewal(ILease lease)
        {
            // Each renewal grants the same fixed span, so the object lives as long as the sponsor
            // can be reached.
            return _renewEvery;
        }

        #endregion
    }
}
