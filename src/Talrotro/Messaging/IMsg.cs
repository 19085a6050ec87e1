using Talrotro.Util;

namespace Talrotro.Messaging
{
  /// <summary>
  /// An application-level message that writes itself to, and reads itself from, a message stream.
  /// </summary>
  public interface IMsg
  {
    void Serialize(OutMsgStream outStream);
    void Deserialize(InMsgStream inStream);
    string dump();
  }

  /// <summary>
  /// A request: its correlation id pairs it with its response; a one-way request gets none.
  /// </summary>
  public interface IRequest : IMsg
  {
    int CorrelationId { get; set; }
    bool IsOneWay { get; set; }
    bool IsCancelled { get; set; }
  }

  /// <summary>
  /// A response, carrying the correlation id of its request.
  /// </summary>
  public interface IResponse : IMsg
  {
    int CorrelationId { get; set; }
  }

  /// <summary>
  /// Creates the application-level message an arrived stream holds.
  /// </summary>
  public interface IMsgFactory
  {
    IMsg CreateMsg(InMsgStream msgStream);
  }

  /// <summary>
  /// Creates requests and responses from the body of an arrived service message.
  /// </summary>
  public interface IServiceMsgFactory
  {
    IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream);
    IResponse CreateResponse(int correlationId, InMsgStream inMsgStream);
  }
}
