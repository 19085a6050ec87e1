/*
 * Multiplexes named channels over one bound connection, or runs in passthrough mode with a single
 * unnamed channel; the two modes never coexist. Outgoing streams from AllocateOutMsgStream get a
 * header made of a protocol word, an address mask and optional length-prefixed UTF-8 channel
 * names, and SendMsg writes them to the connection. Incoming streams come back through
 * OnMsgStreamArrived, where the header is read and the stream is routed to the channel named as
 * its target. The channel tables are guarded by _syncObj, and Bind must run before any send or
 * Connection access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    internal class ChannelMultiplexer : IChannelContainer, IConnectionEventListener
    {
        /// <summary>
        /// Flag bits for the header's second word; only the two address bits are written or read
        /// here.
        /// </summary>
        private class ControlBits
        {
            public const int IncludeTargetAddress = 0x01;
            public const int IncludeSourceAddress = 0x02;
            public const int Ping = 0x00010000;
            public const int PingAck = 0x00020000;
            public const int PingNegAck = 0x00040000;
        }

        private const int ProtocolSignature = 0x55550000;
        private const int ProtocolVersion = 0x00000000;
        /// <summary>
        /// An incoming header is accepted only when its first word equals this combined value
        /// exactly.
        /// </summary>
        private const int Protocol = ProtocolSignature | ProtocolVersion;

        /// <summary>
        /// Private marker subclass: SendMsg accepts only this type, so every sent stream went
        /// through AllocateOutMsgStream and carries its header.
        /// </summary>
        private class InternalOutMsgStream : OutMsgStream
        {
        }
        #region Constructors

        public ChannelMultiplexer()
        {
        }
        #endregion

        #region Implementationo f IChanneling

        public IConnection Connection
        {
            get { return _connection; }
        }

        public void Bind(IConnection connection)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException();
            }
            _connection = connection;
            // Registers this multiplexer as the connection's listener so that arriving streams
            // reach OnMsgStreamArrived.
            connection.EventListener = this;
        }

        public void ResetChannels()
        {
            lock (_syncObj)
            {
                // In passthrough mode only the passthrough channel is reset, since named channels
                // can't exist alongside it.
                if (_passthroughChannel != null)
                {
                    _passthroughChannel.Reset();
                    return;
                }
                foreach(Channel ch in _channels.Values)
                {
                    ch.Reset();
                }
            }
        }

        public int ChannelCount
        {
            get
            {
                lock (_syncObj)
                {
                    if (_passthroughChannel != null)
                    {
                        // Passthrough mode always counts as exactly one channel.
                        return 1;
                    }
                    return _channels.Count;
                }
            }
        }

        public IChannel GetPassthroughChannel()
        {
            lock (_syncObj)
            {
                if (_passthroughChannel != null)
                {
                    return _passthroughChannel;
                }
                // Passthrough is allowed only while no named channel exists; repeated calls return
                // the same channel.
                if (_channels.Count > 0)
                {
                    throw new InvalidOperationException("Cannot create passthrough channel");
                }
                _passthroughChannel = new Channel("", this);
                return _passthroughChannel;
            }
        }

        public IChannel CreateChannel(string name)
        {
            lock (_syncObj)
            {
                if (_passthroughChannel != null)
                {
                    throw new InvalidOperationException("Passthrough channel is already created");
                }
                // The Channel is built before the checks below; if one of them throws, it is
                // simply discarded.
                var channel = new Channel(name, this);
                
                // A null or empty name makes the new channel the passthrough channel instead of a
                // named one.
                if (string.IsNullOrEmpty(name))
                {
                    if (_channels.Count > 0)
                    {
                        throw new InvalidOperationException("Cannot create passthrough channel");
                    }
                    _passthroughChannel = channel;
                }
                else
                {
                    // Names compare case-insensitively, so adding "Foo" when "foo" exists makes
                    // Dictionary.Add throw ArgumentException.
                    _channels.Add(name, channel);
                }
                return channel;
            }            
        }
        public int RemoveChannel(IChannel channel)
        {
            // The cast throws InvalidCastException for any IChannel not created as a Channel.
            var channelImpl = (Channel)channel;
            lock (_syncObj)
            {
                if (_passthroughChannel == channelImpl)
                {
                    _passthroughChannel = null;
                    return 0;
                }
                
                // The indexer throws KeyNotFoundException when no channel has this name, and a
                // different channel registered under the same name is rejected instead of removed.
                if (_channels[channelImpl.Name] != channelImpl)
                {
                    throw new InvalidOperationException("address not match");
                }
                _channels.Remove(channelImpl.Name);
                // Returns the number of named channels left, or 0 after removing the passthrough
                // channel.
                return _channels.Count;
            }
        }

        public void ClearChannels()
        {
            lock (_syncObj)
            {
                // Drops all channel references without resetting them or raising status events.
                _passthroughChannel = null;
                _channels.Clear();
            }
        }

        public void SendMsg(OutMsgStream msgStream)
        {
            if (!(msgStream is InternalOutMsgStream))
            {
                throw new ArgumentException("msgStream must be created from AllocateOutMsgStream");
            }
            // Writes asynchronously on the bound connection, so it throws if Bind has not been
            // called.
            _connection.WriteAsync(msgStream);
        }

        public OutMsgStream AllocateOutMsgStream(string targetChannelName, string sourceChannelName)
        {
            var msgStream = new InternalOutMsgStream();
            // The header is written at allocation, so any payload the caller writes afterwards
            // follows it.
            WriteMsgHeader(msgStream, targetChannelName, sourceChannelName);
            return msgStream;
        }

        public void SetStatusOnAllEndPoints(EndPointStatus status)
        {
            // Channels are copied under the lock and updated outside it, so status listeners don't
            // run while _syncObj is held, and channels added or removed meanwhile don't disturb
            // the loop.
            var channels = new List<Channel>();

            lock (_syncObj)
            {
                if (_passthroughChannel != null)
                {
                    channels.Add(_passthroughChannel);
                }
                else
                {
                    channels.AddRange(_channels.Values);
                }
            }

            foreach (Channel channel in channels)
            {
                channel.EndPointStatus = status;
            }
        }

        public void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs args)
        {
            string targetChannel, ignored;
            InMsgStream msgStream = args.MsgStream;
            // A stream with an unsupported protocol word is dropped here; otherwise the header has
            // already been consumed, so the channel sees only the payload.
            if (!ReadMsgHeader(msgStream, out targetChannel, out ignored))
            {
                return;
            }

            Channel channel;
            // A header without a target address yields a null name, which TryGetChannel maps to
            // the passthrough channel; in named mode that is null, so the stream is dropped with a
            // trace.
            if (!TryGetChannel(targetChannel, out channel))
            {
                Trace.WriteLine(string.Format("msg dropped because target channel '{0}:{1}' can't be found",
                    Connection.Name,
                    targetChannel
                    ));
                return;
            }
            channel.RaiseMsgStreamArrivedEvent(args);
        }

        private bool TryGetChannel(string name, out Channel channel)
        {
            channel = null;

            lock (_syncObj)
            {
                if (string.IsNullOrEmpty(name))
                {
                    // passthrough
                    channel = _passthroughChannel;
                }
                else
                {
                    _channels.TryGetValue(name, out channel);
                }
            }
            return channel != null;
        }

        #endregion

        #region Private methods

        private void WriteMsgHeader(OutMsgStream msgStream, string targetChannelName, string sourceChannelName)
        {
            // Both header methods skip the header in passthrough mode, so the reading side must be
            // in the same mode as the writing side, or the first payload word would be read as the
            // protocol word.
            if (_passthroughChannel != null)
            {
                // passthrough: don't bother
                return;
            }

            // Example: target "chat" with no source gives mask 0x01, so the header is Protocol,
            // then 0x01, then "chat" with its length.
            bool hasTarget = !string.IsNullOrEmpty(targetChannelName);
            bool hasSource = !string.IsNullOrEmpty(sourceChannelName);
            int mask = 0;
            if (hasTarget)
            {
                mask |= ControlBits.IncludeTargetAddress;
            }
            if (hasSource)
            {
                mask |= ControlBits.IncludeSourceAddress;
            }
            msgStream.WriteInt32(Protocol);
            msgStream.WriteInt32(mask);
            if (hasTarget)
            {
                msgStream.WriteUtf8StringWithLen(targetChannelName);
            }
            if (hasSource)
            {
                msgStream.WriteUtf8StringWithLen(sourceChannelName);
            }
        }
        private bool ReadMsgHeader(InMsgStream msgStream, out string targetChannelName, out string sourceChannelName)
        {
            targetChannelName = sourceChannelName = null;

            if (_passthroughChannel != null)
            {
                // passthrough: don't bother
                return true;
            }
            
            // Fields are read in the order WriteMsgHeader wrote them: protocol, mask, then the
            // target if bit 0x01 is set and the source if bit 0x02 is set.
            int protocol = msgStream.ReadInt32();
            if (!CheckProtocol(protocol))
            {
                Trace.WriteLine("msg dropped because protocol vesion not supported");
                return false;
            }

            int mask = msgStream.ReadInt32();
            if ((mask & ControlBits.IncludeTargetAddress) != 0)
            {
                targetChannelName = msgStream.ReadUtf8StringWithLen();
            }
            if ((mask & ControlBits.IncludeSourceAddress) != 0)
            {
                sourceChannelName = msgStream.ReadUtf8StringWithLen();
            }
            return true;
        }

        private bool CheckProtocol(int protocol)
        {
            return protocol == Protocol;
        }
        #endregion

        #region Fields
        // name->responder
        readonly Dictionary<string, Channel> _channels = 
            new Dictionary<string, Channel>(StringComparer.OrdinalIgnoreCase);

        readonly Object _syncObj = new Object();

        private const string LogCategory = "Messaging";
        #endregion
        #region Data Members
        /// <summary>
        /// Set by Bind and null until then.
        /// </summary>
        IConnection _connection;
        /// <summary>
        /// Non-null only in passthrough mode; its presence alone switches header writing and
        /// reading off.
        /// </summary>
        Channel _passthroughChannel;
        #endregion

    }
}
