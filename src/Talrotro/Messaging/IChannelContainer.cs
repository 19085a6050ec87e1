/*
 * Declares a store of channels: a count, a pass-through channel, creation by name, and removal
 * returning an int result.
 */
#pragma warning disable 1591

namespace Talrotro.Messaging
{
  public interface IChannelContainer
  {
    int ChannelCount { get; } 
    IChannel GetPassthroughChannel();
    IChannel CreateChannel(string name);
    int RemoveChannel(IChannel channel);
  };
} // Talrotro.Messaging
