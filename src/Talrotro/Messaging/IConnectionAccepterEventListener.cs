/*
 * Callback contract through which a ConnectionAccepter reports each accepted IConnection or an
 * error, passing itself as the first argument.
 */
using System;

namespace Talrotro.Messaging
{
  public interface IConnectionAccepterEventListener
  {
    void OnError(ConnectionAccepter accepter, Exception error);
    void OnConnectionAccepted(ConnectionAccepter accepter, IConnection connection);
  };
}  // namespace Talrotro.Messaging
