using System;

namespace Talrotro.Messaging
{
/// <summary>
	/// The IConnectionStatusEventListener interface specifies the OnError method that handles
	/// connection error events.
	/// </summary>
  public interface IConnectionStatusEventListener
  {
		/// <summary>
		/// Notifies the event listener that an error has been encountered.
		/// </summary>
		/// <param name="sender">The sender.</param>
    void OnError(IConnection sender, Exception error);
  };  // IConnectionStatusEventListener
 } // namespace Talrotro.Messaging
