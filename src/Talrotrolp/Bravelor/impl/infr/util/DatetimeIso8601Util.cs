namespace Talrotrolp.Bravelor.impl.infr.util
{
    using System;
    using System.Globalization;
    using System.IO;
    using Talrotrolp.Bravelor.impl.infr.codec.encodeable;

    /// <summary>
    /// Writes and reads the ISO 8601 text that carries Datetime attributes on the wire, each form
    /// with its UTC offset.
    /// </summary>
    public class DatetimeIso8601Util
    {
        private const string DATETIME_FORMAT = "yyyy-MM-dd'T'HH:mm:ss.fffzzz";
        private const string DATE_FORMAT = "yyyy-MM-ddzzz";
        private const string TIME_FORMAT = "HH:mm:ss.fffzzz";

        public static string generateDatetimeTz(Datetime datetime)
        {
            return datetime.Value.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static string generateDateTz(Datetime datetime)
        {
            return datetime.Value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        public static string generateTimeTz(Datetime datetime)
        {
            return datetime.Value.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses text in the form the matching generate method writes; other text throws
        /// IOException.
        /// </summary>
        public static DateTimeOffset parse(string text, DateTimeType type)
        {
            string format = type == DateTimeType.DATE ? DATE_FORMAT
                          : type == DateTimeType.TIME ? TIME_FORMAT
                          : DATETIME_FORMAT;
            DateTimeOffset value;
            if (!DateTimeOffset.TryParseExact(text, format, CultureInfo.InvariantCulture,
                                              DateTimeStyles.None, out value))
            {
                throw new IOException("Bad datetime: " + text);
            }
            return value;
        }
    }
}
