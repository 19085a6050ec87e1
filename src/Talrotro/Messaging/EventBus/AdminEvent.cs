/*
 * Defines the admin event kinds, a plain record for one event, and helpers that turn the enum,
 * bool and int values into strings and back. The enum parse throws on bad input, while the bool
 * and int parses fall back to a default the caller gives.
 */
using System;
using System.Collections.Generic;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Kinds of admin event: queries a client sends, and the answers the broker gives.
    /// </summary>
    public enum AdminEventType
    {
        QUERY_TOPIC,
        QUERY_BROKER,
        TOPIC_INFO,
        BROKER_INFO
    }

    public class AdminEvent
    {
        public AdminEventType EventType;
        public string SessionId;
        public string Topic;
        public IDictionary<string, string> Properties;
    }

    internal static class AdminEventUtil
    {
        public static AdminEventType FromString(string str)
        {
            AdminEventType result;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so "1" yields
            // QUERY_BROKER while "query_broker" throws.
            if (!Enum.TryParse(str, out result))
            {
                throw new ApplicationException(string.Format("Invalid AdminEventType string '{0}'", str));
            }
            return result;
        }

        public static string ToString(AdminEventType adminEventType)
        {
            return string.Format("{0}", adminEventType);
        }

        public static bool FromString(string str, bool defaultValue)
        {
            var result = defaultValue;
            if (!bool.TryParse(str, out result))
            {
                // A failed TryParse leaves result false rather than the default, so the default is
                // put back; ("yes", true) returns true.
                result = defaultValue;
            }
            return result;
        }

        public static string ToString(bool val)
        {
            return string.Format("{0}", val);
        }

        public static int FromString(string str, int defaultValue)
        {
            var result = defaultValue;
            if (!int.TryParse(str, out result))
            {
                // The same restore applies for int: ("abc", 5) returns 5 rather than the 0 a
                // failed TryParse leaves.
                result = defaultValue;
            }
            return result;
        }

        public static string ToString(int val)
        {
            return string.Format("{0}", val);
        }
    }
}
