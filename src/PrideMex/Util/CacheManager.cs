using System;
using System.Collections.Generic;
using Talrotro.Util;

namespace PrideMex.Util
{
    /// <summary>
    /// Caches values that are fetched asynchronously. A value is fetched on the first Get of its
    /// key and kept until it expires or is invalidated.
    /// </summary>
    public sealed class CacheManager<TKey, TValue>
    {
        public enum CacheExpirationStrategy
        {
            /// <summary>A value expires a fixed time after it was fetched.</summary>
            AbsoluteTimeInterval
        }

        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> _entries = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();
        private readonly TimeSpan _expiration;

        public CacheManager(int expirationMilliseconds, CacheExpirationStrategy strategy)
        {
            _expiration = TimeSpan.FromMilliseconds(expirationMilliseconds);
        }

        public IAsyncResult BeginGet(TKey key,
                                     Func<TKey, AsyncCallback, object, IAsyncResult> beginFetch,
                                     Func<IAsyncResult, TValue> endFetch,
                                     AsyncCallback callback, object state)
        {
            var result = new AsyncResult<TValue>(callback, state);
            lock (_entries)
            {
                KeyValuePair<DateTime, TValue> entry;
                if (_entries.TryGetValue(key, out entry) && DateTime.UtcNow - entry.Key < _expiration)
                {
                    result.Complete(entry.Value, true);
                    return result;
                }
            }
            beginFetch(key, ar =>
            {
                try
                {
                    TValue value = endFetch(ar);
                    lock (_entries)
                    {
                        _entries[key] = new KeyValuePair<DateTime, TValue>(DateTime.UtcNow, value);
                    }
                    result.Complete(value, ar.CompletedSynchronously);
                }
                catch (Exception e)
                {
                    result.Fail(e, ar.CompletedSynchronously);
                }
            }, state);
            return result;
        }

        /// <summary>Waits for the value; throws TimeoutException when it does not come in time.</summary>
        public TValue EndGet(IAsyncResult ar, int timeoutMilliseconds)
        {
            return ((AsyncResult<TValue>)ar).End(timeoutMilliseconds);
        }

        public void Invalidate(TKey key)
        {
            lock (_entries)
            {
                _entries.Remove(key);
            }
        }
    }

    /// <summary>How the Silverlight host process ended, or the status it answered with.</summary>
    public enum SlExitCode
    {
        Ok = 0,
        SL_EXIT_ERROR_NONE = 0,
        SL_EXIT_INVALID_RESPONSE = 1,
        ApplicationFileAccess = 2
    }

    /// <summary>Settings the terminal keeps in the registry.</summary>
    public static class TalrotroWin32Registry
    {
        private const string SmartClientKey = @"HKEY_CURRENT_USER\SOFTWARE\Talrotro L.P.\SmartClient";

        /// <summary>
        /// The Silverlight flags; 0 when the key or value is absent, as on Mono, whose registry is
        /// empty.
        /// </summary>
        public static uint GetSLFlags()
        {
            object value = Microsoft.Win32.Registry.GetValue(SmartClientKey, "SLFlags", null);
            return value == null ? 0u : Convert.ToUInt32(value);
        }
    }
}
