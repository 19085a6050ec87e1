namespace Talrotrolp.Bravelor.impl.infr.codec
{
    using Talrotrolp.Bravelor.impl.infr.codec.ber;

    /// <summary>
    /// The formatting mode an attribute is encoded with, by value kind.
    /// </summary>
    public enum EncoderType
    {
        OBJECT = BerConstants.DEFAULT,
        INT32 = BerConstants.DEC,
        STRING = BerConstants.TEXT
    }
}
