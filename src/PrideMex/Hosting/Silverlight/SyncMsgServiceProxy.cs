/*
 * Bridges one hosted app and SyncMsgService. Frames from the app subscribe, unsubscribe, or carry
 * data for a named channel; data arriving on a subscribed channel is sent back to the app with a
 * matching header. Each frame holds two int32 lengths, then a header with subtype, UTF-16 channel
 * id and a server flag, then the payload for data frames. The proxy remembers the channel it
 * subscribed to last, so that Dispose can unsubscribe it.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using Talrotro.Messaging;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Talrotro.Util;

namespace PrideMex.Hosting.Silverlight
{
    internal sealed class SyncMsgServiceProxy : IDisposable
    {
        /// <summary>
        /// These values are the int32 written first in every header.
        /// </summary>
        private enum SyncMsgSubType
        {
            Data = 0,
            Subscribe = 1,
            Unsubscribe = 2
        }

        private SilverApplicationHost _host;
        private string _syncChannelId;
        private bool _isSyncServer;
        private bool _disposed;

        public SyncMsgServiceProxy(SilverApplicationHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Reads int32 header length, int32 payload length and the header bytes. Payload bytes are
        /// read only for Data. Any exception, such as a rejected duplicate Subscribe or a short
        /// stream, is traced and the frame dropped; after Dispose, frames are ignored.
        /// </summary>
        public void OnSyncMsgFromSLApp(BinaryReader reader)
        {
            if (_disposed) { return; }

            try
            {
                int headerLen = reader.ReadInt32();
                int payloadLen = reader.ReadInt32();

                SyncMsgSubType msgSubType;
                string syncChannelId;
                bool isSyncServer;

                byte[] hdrBytes = reader.ReadBytes(headerLen);
                DecodeHeader(hdrBytes, out msgSubType, out syncChannelId, out isSyncServer);

                switch (msgSubType)
                {
                    case SyncMsgSubType.Subscribe:
                        // Subscribe throws before the fields change, so a rejected duplicate
                        // leaves the remembered channel as it was.
                        OnSubscribe(syncChannelId, isSyncServer);
                        break;

                    case SyncMsgSubType.Unsubscribe:
                        OnUnsubscribe(syncChannelId, isSyncServer);
                        break;

                    case SyncMsgSubType.Data:
                        byte[] payload = reader.ReadBytes(payloadLen);
                        OnSyncMsgFromSLApp(syncChannelId, isSyncServer, payload);
                        break;

                    default:
                        Trace.TraceWarning(string.Format("Invalid SyncMsgSubType - {0}", msgSubType));
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning(ex.ToString());
            }
        }

        /// <summary>
        /// Only the most recently subscribed channel is unsubscribed here; one replaced by a later
        /// Subscribe stays registered in the service.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) { return; }
            _disposed = true;

            if (!string.IsNullOrEmpty(_syncChannelId))
            {
                SyncMsgService.Instance.Unsubscribe(_syncChannelId, _isSyncServer);
            }
        }

        private void OnSubscribe(string syncChannelId, bool isSyncServer)
        {
            SyncMsgService.Instance.Subscribe(syncChannelId, isSyncServer, OnSyncMsgFromSyncMsgService);
            _syncChannelId = syncChannelId;
            _isSyncServer = isSyncServer;
        }

        /// <summary>
        /// The remembered channel is forgotten only when both the id and the side match it.
        /// </summary>
        private void OnUnsubscribe(string syncChannelId, bool isSyncServer)
        {
            SyncMsgService.Instance.Unsubscribe(syncChannelId, isSyncServer);
            if (syncChannelId == _syncChannelId && isSyncServer == _isSyncServer)
            {
                _syncChannelId = null;
            }
        }

        /// <summary>
        /// Data for a channel not registered on that side is dropped without notice.
        /// </summary>
        private void OnSyncMsgFromSLApp(string syncChannelId, bool isSyncServer, byte[] payload)
        {
            ISyncMsgChannel msgChannel = SyncMsgService.Instance.Find(syncChannelId, isSyncServer);
            if (null != msgChannel)
            {
                msgChannel.SendSyncMsg(payload);
            }
        }

        /// <summary>
        /// Called by the channel's listener for each pipe message; the header repeats the channel
        /// id and side the message arrived on.
        /// </summary>
        private void OnSyncMsgFromSyncMsgService(ISyncMsgChannel channel, byte[] payload)
        {
            var header = EncodeHeader(SyncMsgSubType.Data, channel.SyncChannelId, channel.IsSyncServer);
            _host.SendSyncMessage(header, payload);
        }

        /// <summary>
        /// Example: subtype 1, id "ab", server gives int32 1, int32 4, the 4 bytes of "ab", then
        /// int32 1, for 16 bytes in total. Any positive flag means server.
        /// </summary>
        private static void DecodeHeader(byte[] headerBytes, out SyncMsgSubType syncMsgSubType, out string syncChannelId, out bool isSyncServer)
        {
            using (var memoryStream = new MemoryStream(headerBytes))
            using (var reader = new BinaryReader(memoryStream))
            {
                syncMsgSubType = (SyncMsgSubType)reader.ReadInt32();
                int byteLen = reader.ReadInt32();
                byte[] chanIdBytes = reader.ReadBytes(byteLen);
                // Encoding.Unicode is UTF-16 little-endian, so each character here takes two
                // bytes.
                syncChannelId = Encoding.Unicode.GetString(chanIdBytes, 0, byteLen);
                isSyncServer = reader.ReadInt32() > 0;
            }
        }

        /// <summary>
        /// Produces the same layout DecodeHeader reads, for frames going to the app.
        /// </summary>
        private static byte[] EncodeHeader(SyncMsgSubType syncMsgSubType, string syncChannelId, bool isSyncServer)
        {
            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write((int)syncMsgSubType);
                byte[] chanIdBytes = Encoding.Unicode.GetBytes(syncChannelId);
                writer.Write(chanIdBytes.Length);
                writer.Write(chanIdBytes);
                writer.Write(isSyncServer ? 1 : 0);
                return memoryStream.ToArray();
            }
        }
    }
}
