/*
 * Watches a dispatcher's queue depth and queuing delay, counts checks and breaches in a shared
 * Statistics object, and raises events when a configured watermark is crossed. Callers pass raw
 * values to CheckQueueDepth and CheckDelay. Each check returns early unless the matching event has
 * a subscriber and its watermark is positive. Otherwise it tracks the maximum with a lock-free
 * compare-and-set loop, counts the breach and notifies subscribers only when the throttle in
 * CanAlert allows. Delays arrive and are stored as Stopwatch ticks and are converted to
 * milliseconds through the tick rate in Config.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Text;

namespace Talrotro.Util
{
    public class DispatcherPerformanceMonitor : ThreadNeutralDispatcher.IPerformanceMonitor
    {
        public class Statistics
        {
            /// <summary>
            /// The check methods update these with Interlocked; the maxima and alert counts only
            /// move while the matching check is enabled.
            /// </summary>
            public int TotalQueueDepthCheck;
            public int MaxQueueDepth;
            public int QueueDepthAlerts;
            public int QueueDepthAlertsNotified;
            public int TotalDelayCheck;
            public long MaxDelayTicks;
            public int DelayAlerts;
            public int DelayAlertsNotified;

            public double MaxDelayMilliseconds
            {
                // Divides ticks by ticks per millisecond; e.g. with a 10,000,000 Hz Stopwatch,
                // 250,000 ticks read as 25 ms.
                get { return MaxDelayTicks / Config._freq_ms; }
            }

            public override string ToString()
            {
                var sb = new StringBuilder();
                sb.AppendFormat("TotalQueueDepthCheck     = {0}", TotalQueueDepthCheck).AppendLine();
                sb.AppendFormat("MaxQueueDepth            = {0}", MaxQueueDepth).AppendLine();
                sb.AppendFormat("QueueDepthAlerts         = {0}", QueueDepthAlerts).AppendLine();
                sb.AppendFormat("QueueDepthAlertsNotified = {0}", QueueDepthAlertsNotified).AppendLine();
                sb.AppendFormat("TotalDelayCheck          = {0}", TotalDelayCheck).AppendLine();
                sb.AppendFormat("MaxDelayMilliseconds     = {0}", MaxDelayMilliseconds).AppendLine();
                sb.AppendFormat("DelayAlerts              = {0}", DelayAlerts).AppendLine();
                sb.AppendFormat("DelayAlertsNotified      = {0}", DelayAlertsNotified).AppendLine();
                return sb.ToString();
            }
        }

        public class Config
        {
            /// <summary>
            /// Stopwatch ticks per millisecond; e.g. a 10,000,000 Hz frequency gives 10,000.
            /// </summary>
            internal readonly static double _freq_ms = Stopwatch.Frequency / 1000.0;

            // disabled when zero; set a positive value to enable
            public int QueueDepthWatermark;

            private int _delayMillisecondsWatermark;
            private long _delayTicksWatermark;

            // disabled when zero; set a positive value to enable
            public int DelayMillisecondsWatermark 
            { 
                get { return _delayMillisecondsWatermark; }
                set 
                { 
                    _delayMillisecondsWatermark = value;
                    // The tick threshold is recomputed on every set so CheckDelay can compare raw
                    // tick deltas; at 10,000 ticks per ms a 50 ms watermark becomes 500,000 ticks.
                    _delayTicksWatermark = (long)(value * _freq_ms); 
                }
            }

            internal long DelayTicksWatermark
            {
                get { return _delayTicksWatermark; }
            }

            // 1000ms throttle by default; throttle is disabled if set zero
            public int AlertThrottleMilliseconds = 1000;

            public Config(int queueDepthWatermark, int delayMillisecondsWatermark, int alertThrottleMilliseconds)
            {
                QueueDepthWatermark = queueDepthWatermark;
                DelayMillisecondsWatermark = delayMillisecondsWatermark;
                AlertThrottleMilliseconds = alertThrottleMilliseconds;
            }
        }

        public class QueueDepthAlertEventArgs : EventArgs
        {
            public readonly int QueueDepthWatermark;
            public readonly int QueueDepth;

            public QueueDepthAlertEventArgs(int queueDepth, int queueDepthWatermark)
            {
                QueueDepth = queueDepth;
                QueueDepthWatermark = queueDepthWatermark;
            }
        }

        public class DelayAlertEventArgs : EventArgs
        {
            public int DelayMillisecondsWatermark;
            public int DelayMilliseconds;

            public DelayAlertEventArgs(int delayMilliseconds, int delayMillisecondsWatermark)
            {
                DelayMilliseconds = delayMilliseconds;
                DelayMillisecondsWatermark = delayMillisecondsWatermark;
            }
        }

        public event EventHandler<QueueDepthAlertEventArgs> QueueDepthAlert;
        public event EventHandler<DelayAlertEventArgs> DelayAlert;

        public readonly Statistics Stats = new Statistics();

        private Config _config;
        private DateTime _prevQueueDepthAlertTime;
        private DateTime _prevDelayAlertTime;

        public DispatcherPerformanceMonitor(Config config)
        {
            _config = config;
        }

        public void CheckQueueDepth(int queueDepth)
        {
            Interlocked.Increment(ref Stats.TotalQueueDepthCheck);
            // The event is copied to a local, so a subscriber removed after the null check cannot
            // turn the call into a null dereference.
            var alert = QueueDepthAlert;
            var watermark = _config.QueueDepthWatermark;
            if (alert == null || watermark <= 0)
            {
                return;
            }

            CompareSetMax(ref Stats.MaxQueueDepth, queueDepth);
            // Depth alerts fire at the watermark itself, while delay alerts below must exceed it;
            // e.g. watermark 100 alerts on depth 100.
            if (queueDepth >= watermark)
            {
                Interlocked.Increment(ref Stats.QueueDepthAlerts);
                if (CanAlert(ref _prevQueueDepthAlertTime))
                {
                    Interlocked.Increment(ref Stats.QueueDepthAlertsNotified);
                    alert(this, new QueueDepthAlertEventArgs(queueDepth, watermark));
                }
            }
        }

        public void CheckDelay(long from, long to)
        {
            Interlocked.Increment(ref Stats.TotalDelayCheck);
            var alert = DelayAlert;
            var watermark = _config.DelayTicksWatermark;
            if (alert == null || watermark <= 0)
            {
                return;
            }

            var delta = to - from;
            CompareSetMax(ref Stats.MaxDelayTicks, delta);
            if (delta > watermark)
            {
                Interlocked.Increment(ref Stats.DelayAlerts);
                if (CanAlert(ref _prevDelayAlertTime))
                {
                    Interlocked.Increment(ref Stats.DelayAlertsNotified);
                    // Converts back to whole milliseconds for the event, truncating; e.g. 505,000
                    // ticks at 10,000 per ms report 50.
                    var delay = (long)(delta / Config._freq_ms);
                    alert(this, new DelayAlertEventArgs((int)delay, _config.DelayMillisecondsWatermark));
                }
            }
        }

        protected bool CanAlert(ref DateTime prevAlertTime)
        {
            if (_config.AlertThrottleMilliseconds <= 0)
            {
                // disabled, alert all the time
                return true;
            }

            var now = DateTime.Now;
            // The stored time starts at DateTime.MinValue, so the first breach always alerts.
            // After that, a breach alerts only when more than the throttle interval has passed
            // since the last notified one, and suppressed breaches leave the time unchanged.
            var canAlert = (now - prevAlertTime).TotalMilliseconds > _config.AlertThrottleMilliseconds;
            if (canAlert)
            {
                prevAlertTime = now;
            }
            return canAlert;
        }

        /// <summary>
        /// Raises location to value without a lock, rereading and retrying when another thread
        /// changed the slot between read and exchange; e.g. stored 7 and value 9 swaps and returns
        /// 9, while value 5 returns 7 without writing.
        /// </summary>
        private int CompareSetMax(ref int location, int value)
        {
            int stored;
            do
            {
                stored = location;
                if (value <= stored)
                {
                    return stored;
                }
            } while (Interlocked.CompareExchange(ref location, value, stored) != stored);
            return value;
        }

        /// <summary>
        /// Tick-valued twin of the int overload, used for the delay maximum.
        /// </summary>
        private long CompareSetMax(ref long location, long value)
        {
            long stored;
            do
            {
                stored = location;
                if (value <= stored)
                {
                    return stored;
                }
            } while (Interlocked.CompareExchange(ref location, value, stored) != stored);
            return value;
        }
    }
}
