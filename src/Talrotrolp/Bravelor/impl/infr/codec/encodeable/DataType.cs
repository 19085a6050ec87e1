namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using Talrotrolp.Bravelor.impl.infr.codec.ber;

    /// <summary>
    /// Formatting modes named by the data type of an attribute, as some generated message classes
    /// pass them to AttributeInfo.
    /// </summary>
    public class DataType
    {
        public const int CHAR_ARRAY = BerConstants.TEXT;
        public const int BYTE_ARRAY = BerConstants.DEFAULT;
        public const int INT32 = BerConstants.DEC;
    }

    /// <summary>
    /// Formatting modes named by attribute kind, as other generated message classes pass them.
    /// </summary>
    public class AttributeType
    {
        public const int Int32 = BerConstants.DEC;
        public const int String = BerConstants.TEXT;
        public const int Choice = BerConstants.DEFAULT;
    }
}
