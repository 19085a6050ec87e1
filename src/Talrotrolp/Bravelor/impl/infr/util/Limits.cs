namespace Talrotrolp.Bravelor.impl.infr.util
{
    /// <summary>
    /// Bit widths of the integral types the BER codec writes.
    /// </summary>
    public class Limits
    {
        public const int INTEGER_NUM_BITS = 32;
        public const int LONG_NUM_BITS = 64;
    }
}
