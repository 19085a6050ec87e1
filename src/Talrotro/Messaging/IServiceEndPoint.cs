using System;

namespace Talrotro.Messaging
{
  /// <summary>
  /// Invokes requests and waits for their responses; hands requests that arrive to its listener.
  /// </summary>
  public interface IServiceEndPoint
  {
    IServiceMsgEndPoint ServiceMsgEndPoint { get; }
    IChannel Channel { get; }
    IServiceMsgFactory ServiceMsgFactory { get; set; }
    IServiceEndPointEventListener EventListener { get; set; }
    bool EnableMsgTrace { get; set; }
    int DefaultInvokeTimeoutMilliseconds { get; set; }
    IAsyncResult BeginInvokeRequest(IRequest request, AsyncCallback callback, object state);
    IResponse EndInvokeRequest(IAsyncResult ar);
    IResponse EndInvokeRequest(IAsyncResult ar, int timeoutMilliseconds);
    IResponse InvokeRequest(IRequest request);
    IResponse InvokeRequest(IRequest request, int timeoutMilliseconds);
    void SendOneWayRequest(IRequest request);
    void SendResponse(IResponse response);
  }

  public interface IServiceEndPointEventListener
  {
    void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args);
    void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args);
  }
}
