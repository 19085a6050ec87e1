// Stand-in for a Silverlight application running in the Silverlight host process (see Program),
// which is another program and not part of this product. As a Silverlight application that talks
// to its host does, it takes the port from its initParams, asks the policy server of the loopback
// (port 943) for the socket policy and checks that it grants the port, connects, and reports
// AppStarted. Frames to the host are size, id, type and body; frames from the host are size, id,
// type, then header and body lengths (-1 for neither) and the two. It logs each SC message it gets
// ("got SC <subject>: <body>") and acts on the header lines after the subject:
//
//   echo=<text>                  an SC message back (subject "silverlight") with the text
//   log=<text>                   a log line
//   file=<path>                  asks the host for the file: "file <path>: <n> bytes" or "file <path>: missing" comes back
//   image=<id>                   asks for the image: "image <id>: <path>" or "image <id>: error <message>" comes back
//   sync=server|client:<channel> subscribes to the sync channel; "sync <channel>: <text>" comes back for each message
//   syncdata=<text>              sends the text on the channel subscribed to
//
// A command that fails is reported to the host as an unhandled exception.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SilverlightHost
{
    sealed class SilverlightApp
    {
        private const byte SC = 2, UnhandledException = 3, Log = 4, File = 5, AppStarted = 6, SyncMessage = 7, GetImageById = 8;

        private readonly Dictionary<string, string> _initParams;
        private readonly Dictionary<int, string> _fileRequests = new Dictionary<int, string>();
        private TcpClient _client;
        private Stream _stream;
        private int _nextId;
        private string _syncChannel;
        private bool _isSyncServer;

        public SilverlightApp(string initParams)
        {
            _initParams = initParams.Split(',').Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        }

        public void Start()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            TcpClient client = _client;
            if (client != null)
            {
                client.Close();
            }
        }

        private void Run()
        {
            try
            {
                int port = int.Parse(_initParams["Port"]);
                CheckPolicy(port);
                _client = new TcpClient();
                _client.Connect(IPAddress.Loopback, port);
                _stream = _client.GetStream();
                Send(0, AppStarted, new byte[0]);
                var reader = new BinaryReader(_stream);
                while (true)
                {
                    var frame = new BinaryReader(new MemoryStream(reader.ReadBytes(reader.ReadInt32())));
                    int id = frame.ReadInt32();
                    byte type = frame.ReadByte();
                    int headerLength = frame.ReadInt32();
                    int bodyLength = headerLength < 0 ? 0 : frame.ReadInt32();
                    byte[] header = headerLength < 0 ? null : frame.ReadBytes(headerLength);
                    byte[] body = headerLength < 0 ? null : frame.ReadBytes(bodyLength);
                    try
                    {
                        OnMessage(id, type, header, body);
                    }
                    catch (Exception e)
                    {
                        Send(0, UnhandledException, Encoding.UTF8.GetBytes(e.Message + "\0"));
                    }
                }
            }
            catch (Exception e)
            {
                Program.Log("application ended: " + e.Message);
            }
        }

        /// <summary>The policy server answers with the policy and closes.</summary>
        private static void CheckPolicy(int port)
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, 943);
                byte[] request = Encoding.UTF8.GetBytes("<policy-file-request/>");
                client.GetStream().Write(request, 0, request.Length);
                string policy = new StreamReader(client.GetStream()).ReadToEnd();
                if (!XDocument.Parse(policy).Descendants("socket-resource").Select(r => ((string)r.Attribute("port")).Split('-').Select(int.Parse).ToArray())
                    .Any(r => r[0] <= port && port <= r[r.Length - 1]))
                {
                    throw new UnauthorizedAccessException("The socket policy grants no access to port " + port);
                }
            }
        }

        private void OnMessage(int id, byte type, byte[] header, byte[] body)
        {
            switch (type)
            {
                case SC:
                    string[] lines = Encoding.UTF8.GetString(header).Split('\n');
                    SendLog(string.Format("got SC {0}: {1}", lines[0], Encoding.UTF8.GetString(body)));
                    foreach (string[] command in lines.Skip(1).Select(l => l.Split(new[] { '=' }, 2)).Where(c => c.Length == 2))
                    {
                        Run(command[0].Trim(), command[1].Trim());
                    }
                    break;
                case File:
                    string path;
                    lock (_fileRequests)
                    {
                        path = _fileRequests[id];
                        _fileRequests.Remove(id);
                    }
                    Reply(body == null ? string.Format("file {0}: missing", path) : string.Format("file {0}: {1} bytes", path, body.Length));
                    break;
                case GetImageById:
                    XElement result = XElement.Parse(Encoding.UTF8.GetString(body));
                    string error = (string)result.Element("ErrorMessage");
                    Reply(string.Format("image {0}: {1}", (string)result.Element("ImageId"), error.Length > 0 ? "error " + error : (string)result.Element("ImagePath")));
                    break;
                case SyncMessage:
                    Reply(string.Format("sync {0}: {1}", ReadSyncHeader(header), Encoding.UTF8.GetString(body)));
                    break;
            }
        }

        private void Run(string command, string argument)
        {
            switch (command)
            {
                case "echo":
                    Reply(argument);
                    break;
                case "log":
                    SendLog(argument);
                    break;
                case "file":
                    int id = Interlocked.Increment(ref _nextId);
                    lock (_fileRequests)
                    {
                        _fileRequests[id] = argument;
                    }
                    byte[] name = Encoding.UTF8.GetBytes(argument);
                    Send(id, File, Concat(BitConverter.GetBytes(name.Length), name));
                    break;
                case "image":
                    Send(0, GetImageById, Concat(BitConverter.GetBytes(uint.Parse(argument)), BitConverter.GetBytes((uint)Interlocked.Increment(ref _nextId))));
                    break;
                case "sync":
                    _isSyncServer = argument.StartsWith("server:");
                    _syncChannel = argument.Substring(argument.IndexOf(':') + 1);
                    SendSync(1, new byte[0]);
                    break;
                case "syncdata":
                    SendSync(0, Encoding.UTF8.GetBytes(argument));
                    break;
                default:
                    throw new NotSupportedException("Unknown command " + command);
            }
        }

        /// <summary>A sync frame: its header (subtype, channel, role) and the payload.</summary>
        private void SendSync(int subtype, byte[] payload)
        {
            byte[] channel = Encoding.Unicode.GetBytes(_syncChannel);
            byte[] header = Concat(BitConverter.GetBytes(subtype), BitConverter.GetBytes(channel.Length), channel, BitConverter.GetBytes(_isSyncServer ? 1 : 0));
            Send(0, SyncMessage, Concat(BitConverter.GetBytes(header.Length), BitConverter.GetBytes(payload.Length), header, payload));
        }

        private static string ReadSyncHeader(byte[] header)
        {
            int length = BitConverter.ToInt32(header, 4);
            return Encoding.Unicode.GetString(header, 8, length);
        }

        private void SendLog(string text)
        {
            Send(0, Log, Encoding.UTF8.GetBytes("INF" + text));
        }

        /// <summary>An SC message to the terminal, of the subject "silverlight".</summary>
        private void Reply(string text)
        {
            byte[] header = Encoding.UTF8.GetBytes("silverlight");
            byte[] body = Encoding.UTF8.GetBytes(text);
            Send(0, SC, Concat(BitConverter.GetBytes(header.Length), BitConverter.GetBytes(body.Length), header, body));
        }

        private void Send(int id, byte type, byte[] body)
        {
            byte[] frame = Concat(BitConverter.GetBytes(5 + body.Length), BitConverter.GetBytes(id), new[] { type }, body);
            lock (_initParams)
            {
                _stream.Write(frame, 0, frame.Length);
            }
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }
    }
}
