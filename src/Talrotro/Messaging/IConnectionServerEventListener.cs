using System;

#pragma warning disable 1591

namespace Talrotro.Messaging
{
/// <summary>
	/// The IConnectionServerEventListener interface specifies the OnConnectionAccepted, 
	/// OnConnectionRemoved, and OnError methods must be implemented to handle the
	/// associated server events.
	/// </summary>
  public interface IConnectionServerEventListener
  {
		/// <summary>
		/// Notifies the event listener that a client connection is made.
		/// </summary>
		/// <param name="server">A back reference to the ConnectionServer object that called the listener.</param>
		/// <param name="connection">The connection handling callback for the client.</param>
    void OnConnectionAccepted(ConnectionServer server, IConnection connection);
		/// <summary>
		/// Notifies the event listener that a connection is removed.
		/// </summary>
		/// <param name="server">A back reference to the ConnectionServer object that called the method.</param>
		/// <param name="connection">The connection handling callback for the client.</param>
    void OnConnectionRemoved(ConnectionServer server, IConnection connection);
		/// <summary>
		/// Notifies the event listener that an error has been encountered.
		/// </summary>
    void OnError(ConnectionServer server, Exception error);
  
  };  // IConnectionServerEventListener
 } // namespace Talrotro.Messaging
