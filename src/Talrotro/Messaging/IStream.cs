using System;

namespace Talrotro.Messaging
{
  /// <summary>
  /// A byte stream under a connection. Name reads like ConnectionInfo.ToString(), for example
  /// [pipe][name][client] or [tcp][host:port][server].
  /// </summary>
  public interface IStream : IDisposable
  {
    string Name { get; }
    bool IsOpen { get; }
    void Open();
    IAsyncResult BeginOpen(AsyncCallback callback, object state);
    IAsyncResult BeginOpen(AsyncCallback callback, object state, int timeoutMilliseconds);
    void EndOpen(IAsyncResult ar);
    void Close();
    int Read(byte[] buffer, int offset, int count);
    IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state);
    int EndRead(IAsyncResult ar);
    void Write(byte[] buffer, int offset, int count);
    IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state);
    void EndWrite(IAsyncResult ar);
  }

  /// <summary>
  /// Accepts streams until stopped, handing each to its listener.
  /// </summary>
  public interface IStreamAccepter
  {
    IStreamAccepterEventListener EventListener { set; }
    void Start();
    void Stop();
  }

  public interface IStreamAccepterEventListener
  {
    void OnError(IStreamAccepter accepter, Exception error);
    void OnStreamAccepted(IStreamAccepter accepter, IStream stream);
  }
}
