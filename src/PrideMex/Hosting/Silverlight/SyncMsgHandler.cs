/*
 * A callback that receives one sync payload together with the channel it arrived on.
 */
namespace PrideMex.Hosting.Silverlight
{
    internal delegate void SyncMsgHandler(ISyncMsgChannel channel, byte[] payload);
}
