/*
 * Three fixed instances select which date or time text BerEncoderUtil_Imp writes; the private
 * constructor allows no others, so reference comparison identifies them.
 */
namespace Talrotrolp.Bravelor.impl.infr.codec.encodeable
{
    public class DateTimeType
    {
        private string d_name;

        public static readonly DateTimeType DATE_TIME = new DateTimeType("DATE_TIME");
        public static readonly DateTimeType DATE = new DateTimeType("DATE");
        public static readonly DateTimeType TIME = new DateTimeType("TIME");

        private DateTimeType(string name)
        {
            this.d_name = name;
        }

        public override string ToString()
        {
            return this.d_name;
        }
    }
}
