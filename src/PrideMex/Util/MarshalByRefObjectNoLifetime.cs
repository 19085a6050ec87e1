using System;

namespace PrideMex.Util
{
    /// <summary>
    /// A remotable object that lives as long as the process: its lease never expires, so proxies
    /// held in other app domains stay valid.
    /// </summary>
    public abstract class MarshalByRefObjectNoLifetime : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Raises an event of the host's domain from code running in an application's domain.
    /// </summary>
    public sealed class CrossAppDomainEventProxy : MarshalByRefObjectNoLifetime
    {
        private readonly EventHandler _handler;

        public CrossAppDomainEventProxy(EventHandler handler)
        {
            _handler = handler;
        }

        public void FireEvent(object sender, EventArgs e)
        {
            _handler(sender, e);
        }
    }
}
