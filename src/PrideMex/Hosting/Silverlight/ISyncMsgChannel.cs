/*
 * Contract for one named sync channel endpoint: identity, side, connection state and sending.
 */
namespace PrideMex.Hosting.Silverlight
{
    internal interface ISyncMsgChannel
    {
        string SyncChannelId { get; }
        bool IsSyncServer { get; }
        bool IsConnected { get;  }
        void SendSyncMsg(byte[] payload);
    }
}
