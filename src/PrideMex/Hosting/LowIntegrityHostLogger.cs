using System;

using PrideMex.Util;
using PrideMex.Hosting.Service.Messaging;


namespace PrideMex.Hosting
{

    /// <summary>
    /// This class is marshaled over the AppDomain boundary into the
    /// new low integrity sandbox. It is meant to retrieve log information
    /// from the low integrity sandbox and bring it to the low integrity host
    /// </summary>
    internal class LowIntegrityHostLogger : MarshalByRefObjectNoLifetime, IManagedLogger
    {
        //holds the repo client which does the writing of the logs
        AppRepositoryProxy _appRepoClient;
        //logging configurations for the log writter process
        bool _skipNullSource;

        /// <summary>
        /// The repository proxy is mandatory; skipNullSource decides whether entries with a null or
        /// empty source are dropped rather than forwarded.
        /// </summary>
        public LowIntegrityHostLogger( AppRepositoryProxy appRepoClient, bool skipNullSource )
        {
            if (appRepoClient == null) { throw new ArgumentNullException("appRepoClient"); }
            _appRepoClient = appRepoClient;
            _skipNullSource = skipNullSource;
        }

        /// <summary>
        /// Queue up log entries to be sent over an app domain transition
        /// this method does basic sanity checking by querying if a logging
        /// category and logging level get sent. If they do, then we send 
        /// the entry to the host. We skip transmitting to the host empty 
        /// source strings.
        /// </summary>
        /// <param name="category">category that logging pertains to</param>
        /// <param name="level">level that logging pertains to</param>
        /// <param name="message">logging content</param>
        /// <param name="source">caller that generated the log</param>
        public void LogEntry(ILoggingCategory category, ILoggingLevel level, string message, string source)
        {
            // Filtering happens here, before the cross-domain call, so dropped entries never cost
            // a marshaled round trip to the host.
            if (_skipNullSource && string.IsNullOrEmpty(source))
            {
                return;
            }
            _appRepoClient.WriteLogEntry(category, level, message, source); 
        }
    }
}
