using System;
using System.Threading;

namespace Talrotro.Messaging
{
    using SchemaElementIdType = System.Int32;
    using HandleType = System.Int32;

    /// <summary>
    /// Manage creation of unique correlation ID
    /// </summary>
    class CorrelationIdManager
    {
        #region Public

        /// <summary>
        /// A default manager
        /// </summary>
        public static readonly CorrelationIdManager Default = new CorrelationIdManager();

        /// <summary>
        /// Gets the next Id
        /// </summary>
        public int Next
        {
            // Returns only positive ids, so 0 and negative values stay free to mark an invalid id,
            // as IsValid checks.
            get
            {
                while (true)
                {
                    int newVal = Interlocked.Increment(ref _seq);
                    if (newVal > 0)
                        return newVal;

                    // After overflow past int.MaxValue the counter is reset to 0 once; if another
                    // thread already moved it, the compare fails and the loop just increments
                    // again. Ids then restart from 1 and may repeat.
                    Interlocked.CompareExchange(ref _seq, 0, newVal);
                }
            }
        }

        /// <summary>
        /// Checks the validity of correlation ID
        /// </summary>
        /// <param name="correlationId">correlation id</param>
        /// <returns>true if valid otherwise false</returns>
        public static bool IsValid(int correlationId)
        {
            // Zero and all negative values are invalid; Next never produces them.
            return (correlationId > 0);
        }

        #endregion

        #region Private

        private int _seq;

        #endregion
    }//CorrelationIdManager
}
