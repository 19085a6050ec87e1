using System;

namespace Talrotro.Messaging
{
  /// <summary>
  /// Creates endpoints on connections shared by their connection information, and destroys them.
  /// </summary>
  public interface IEndPointManager
  {
    IAsyncResult BeginCreateMsgStreamEndPoint(string name, IMsgStreamEndPointEventListener eventListener, ConnectionInfo connInfo, AsyncCallback callback, object state);
    IMsgStreamEndPoint EndCreateMsgStreamEndPoint(IAsyncResult ar);
    IMsgStreamEndPoint CreateMsgStreamEndPoint(string name, IMsgStreamEndPointEventListener eventListener, ConnectionInfo connInfo);
    IAsyncResult BeginCreateMsgEndPoint(string name, IMsgFactory msgFactory, IMsgEndPointEventListener eventListener, ConnectionInfo connInfo, AsyncCallback callback, object state);
    IMsgEndPoint EndCreateMsgEndPoint(IAsyncResult ar);
    IMsgEndPoint CreateMsgEndPoint(string name, IMsgFactory msgFactory, IMsgEndPointEventListener eventListener, ConnectionInfo connInfo);
    IAsyncResult BeginCreateServiceMsgEndPoint(string name, IServiceMsgFactory serviceMsgFactory, IServiceMsgEndPointEventListener eventListener, ConnectionInfo connInfo, AsyncCallback callback, object state);
    IServiceMsgEndPoint EndCreateServiceMsgEndPoint(IAsyncResult ar);
    IServiceMsgEndPoint CreateServiceMsgEndPoint(string name, IServiceMsgFactory serviceMsgFactory, IServiceMsgEndPointEventListener eventListener, ConnectionInfo connInfo);
    IAsyncResult BeginCreateServiceEndPoint(string name, IServiceMsgFactory serviceMsgFactory, IServiceEndPointEventListener eventListener, ConnectionInfo connInfo, AsyncCallback callback, object state);
    IServiceEndPoint EndCreateServiceEndPoint(IAsyncResult ar);
    IServiceEndPoint CreateServiceEndPoint(string name, IServiceMsgFactory serviceMsgFactory, IServiceEndPointEventListener eventListener, ConnectionInfo connInfo);
    void DestroyEndPoint(IMsgStreamEndPoint endPoint);
    void DestroyEndPoint(IMsgEndPoint endPoint);
    void DestroyEndPoint(IServiceMsgEndPoint endPoint);
    void DestroyEndPoint(IServiceEndPoint endPoint);
    void ClearAllEndPoints();
  }
}
