namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    /// <summary>
    /// Describes one attribute of an Encodeable: its id (the context tag on the wire), its
    /// formatting mode, its name and, for lists, a prototype of the element type.
    /// </summary>
    public class AttributeInfo
    {
        private readonly int d_id;
        private readonly int d_formattingMode;
        private readonly string d_name;
        private readonly object d_elementPrototype;

        public AttributeInfo(int id, int formattingMode, string name, bool isOptional)
            : this(id, formattingMode, name, isOptional, null)
        {
        }

        public AttributeInfo(int id, int formattingMode, string name, bool isOptional, object elementPrototype)
        {
            d_id = id;
            d_formattingMode = formattingMode;
            d_name = name;
            d_elementPrototype = elementPrototype;
        }

        public int id()
        {
            return d_id;
        }

        public int formattingMode()
        {
            return d_formattingMode;
        }

        public string name()
        {
            return d_name;
        }

        /// <summary>
        /// The value that list elements are decoded from: its type picks the decoder, and
        /// sequences and choices are cloned from it.
        /// </summary>
        public object elementPrototype()
        {
            return d_elementPrototype;
        }

        public DateTimeType dateTimeType()
        {
            return DateTimeType.DATE_TIME;
        }

        public bool Unsigned { get; set; }

        public bool EnumerationType { get; set; }
    }
}
