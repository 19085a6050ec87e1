namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using Talrotrolp.Bravelor.impl.infr.codec.ber;

    /// <summary>
    /// BER tag classes, the top two bits of an identifier octet.
    /// </summary>
    public enum BerTagClass
    {
        ber_universal_cl = BerConstants.UNIVERSAL
    }
}
