/*
 * Declares the callback that receives a message's subject, headers and raw payload.
 */
using System.Collections.Specialized;

namespace PrideMex.Hosting
{
    public delegate void MessageHandler(string subject, StringDictionary headers, byte[] payload);
}
