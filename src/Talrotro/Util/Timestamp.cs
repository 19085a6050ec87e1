/*
 * Gives DateTime.Now-like times with Stopwatch resolution by adding elapsed Stopwatch ticks,
 * converted to 100 ns ticks, to a clock reading taken once at type initialization.
 */
using System;
using System.Diagnostics;

namespace Talrotro.Util
{
    public class Timestamp
    {
        #region Constructors

        static Timestamp()
        {
            // Stopwatch ticks per 100 ns; e.g. a Frequency of 3,000,000 gives 0.3, so 3 elapsed
            // ticks become 10 DateTime ticks.
            _freq_100ns = (double) Stopwatch.Frequency/1e7d;
            _startTime = DateTime.Now;
            _tsStartTime = Stopwatch.GetTimestamp();
        }

        #endregion

        #region Public methods

        public static DateTime Now
        {
            get
            {
                if (!Stopwatch.IsHighResolution)
                {
                    return DateTime.Now;
                }

                long ts = (long)((double)(Stopwatch.GetTimestamp() - _tsStartTime) / _freq_100ns);
                return _startTime.AddTicks(ts);
            }
        }

        #endregion

        #region Data Members

        private static DateTime _startTime;
        private static long	_tsStartTime;
        private static readonly double _freq_100ns;
        #endregion
    }
}
