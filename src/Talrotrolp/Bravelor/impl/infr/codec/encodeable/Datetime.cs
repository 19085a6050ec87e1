namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    using System;

    /// <summary>
    /// A date and time with its offset from UTC, as a message attribute holds it. The decoder fills
    /// an instance in place.
    /// </summary>
    public class Datetime : ICloneable
    {
        public Datetime()
        {
        }

        public Datetime(DateTimeOffset value)
        {
            Value = value;
        }

        public DateTimeOffset Value { get; set; }

        public object Clone()
        {
            return new Datetime(Value);
        }

        public override string ToString()
        {
            return Value.ToString("o");
        }
    }
}
