namespace Talrotro.Messaging.EventBus.Msg
{
  /// <summary>
  /// The open mode as the wire carries it, by name.
  /// </summary>
  public enum OpenTopicMode
  {
    MODE_CREATE_NEW,
    MODE_OPEN_ALWAYS,
    MODE_OPEN_EXISTING
  }
}
