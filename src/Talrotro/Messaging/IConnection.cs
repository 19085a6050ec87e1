/*
 * Declares a connection that is also a channel container and disposable. It offers a Begin/End
 * connect with an autoStart flag and an optional timeout in milliseconds, plus Start and Stop.
 * Write, WriteAsync and a Begin/End pair send OutMsgStream buffers the connection allocates, and
 * write-only listeners receive arriving messages and errors.
 */
using System;
using Talrotro.Util;

namespace Talrotro.Messaging
{
  public interface IConnection : IChannelContainer, IDisposable
  {
    string Name { get; }
	IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state);
	IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state, int timeoutMilliseconds);
    void EndConnect(IAsyncResult ar);
    void Start();
    void Stop();
    void Write(OutMsgStream msg);
    void WriteAsync(OutMsgStream msg);
    IAsyncResult BeginWrite(OutMsgStream msg, AsyncCallback callback, object state);
    void EndWrite(IAsyncResult ar);
    bool IsConnected { get; }
    IConnectionEventListener EventListener { set; }
    IConnectionStatusEventListener StatusEventListener { set; }
    OutMsgStream AllocateOutMsgStream();
  }
  
} // namespace Talrotro.Messaging
