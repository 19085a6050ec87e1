using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace PrideMex.Util
{
    /// <summary>
    /// An SC message as the terminal sends it: a raw header and a payload. The header is UTF-8
    /// text: the subject on the first line, then one "name=value" line per header.
    /// </summary>
    [Serializable]
    public sealed class SCMessage
    {
        public SCMessage(byte[] header, byte[] payload)
        {
            string[] lines = Encoding.UTF8.GetString(header).Split(new[] { '\n' }, StringSplitOptions.None);
            Subject = lines[0].Trim();
            Headers = new StringDictionary();
            for (int i = 1; i < lines.Length; i++)
            {
                int separator = lines[i].IndexOf('=');
                if (separator > 0)
                {
                    Headers[lines[i].Substring(0, separator).Trim()] = lines[i].Substring(separator + 1).Trim();
                }
            }
            Payload = payload;
        }

        public string Subject { get; private set; }

        public StringDictionary Headers { get; private set; }

        public byte[] Payload { get; private set; }
    }

    /// <summary>Receives the terminal's answer to a request for an image.</summary>
    public delegate void InternalScGetImageEventHandler(uint imageId, uint correlationId, string imagePath, string errorMessage);

    /// <summary>
    /// Routes the terminal's image answers to the callback registered for the image and
    /// correlation id. Each callback is called once. The callbacks are kept for the whole app
    /// domain: an answer reaches the application's own IProcessSCMessage, while ImageSourceService
    /// registers its callbacks with another one in the same domain.
    /// </summary>
    public sealed class GetImageByIdHelper
    {
        private static readonly Dictionary<KeyValuePair<uint, uint>, InternalScGetImageEventHandler> _callbacks =
            new Dictionary<KeyValuePair<uint, uint>, InternalScGetImageEventHandler>();

        public void RegisterProcessImageByIdCallback(uint imageId, uint correlationId, InternalScGetImageEventHandler callback)
        {
            lock (_callbacks)
            {
                _callbacks[new KeyValuePair<uint, uint>(imageId, correlationId)] = callback;
            }
        }

        public void ProcessImageById(uint imageId, uint correlationId, string imagePath, string errorMessage)
        {
            InternalScGetImageEventHandler callback;
            var key = new KeyValuePair<uint, uint>(imageId, correlationId);
            lock (_callbacks)
            {
                if (!_callbacks.TryGetValue(key, out callback))
                {
                    Logger.WriteLine(ILoggingLevel.Info, "No request in this domain for image {0}, correlation id {1}", imageId, correlationId);
                    return;
                }
                _callbacks.Remove(key);
            }
            callback(imageId, correlationId, imagePath, errorMessage);
        }
    }
}
