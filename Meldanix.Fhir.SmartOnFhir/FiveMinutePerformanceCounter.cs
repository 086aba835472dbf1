using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Provides implementation for counters that need to track information from the past 5 minutes. 
    /// </summary>
    internal class FiveMinutePerformanceCounter : PerformanceCounter
    {
        /// <summary>
        /// The timer fires about once a second while any increment is still inside the five-minute
        /// window.
        /// </summary>
        private readonly Timer _timer;
        private readonly ITimeProvider _timeProvider;
        private readonly object _lock = new object();

        /// <summary>
        /// Keyed by UTC ticks at the time of each increment; values are the amounts added, so each
        /// can be subtracted again once it ages out.
        /// </summary>
        internal IDictionary<long, long> IncrementTimes { get; }

        public FiveMinutePerformanceCounter(string counterName, ITimeProvider timeProvider, ILogger logger)
            : base(counterName, logger)
        {
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            IncrementTimes = new Dictionary<long, long>();

            _timer = new Timer
            {
                Interval = (int)TimeSpan.FromMilliseconds(1000).TotalMilliseconds
            };
            _timer.Elapsed += TimerTick;
        }

        /// <summary>
        /// Each tick drops entries older than five minutes and subtracts their amounts from the
        /// underlying counter, so it only reflects the last five minutes.
        /// </summary>
        private void TimerTick(object sender, ElapsedEventArgs e)
        {
            lock (_lock)
            {
                // Subtract 5 mins from now
                var fiveMinutesAgo = _timeProvider.GetCurrentUTCTime().AddMinutes(-5).Ticks;

                // Find increment values older than 5 mins
                var toRemove = IncrementTimes
                    .Where(l => l.Key < fiveMinutesAgo)
                    .ToList();

                // Decrement for all of the invocations that happened before the past 5 mins
                foreach (var missedIncrement in toRemove)
                {
                    // The pair is removed before the counter is lowered, so a given increment is
                    // subtracted at most once.
                    IncrementTimes.Remove(missedIncrement);
                    base.IncrementBy(-1 * missedIncrement.Value);
                }

                // Once we have no more increment times, we can stop the timer
                if (!IncrementTimes.Any())
                {
                    // With nothing left to expire, the timer is stopped; the next increment starts it
                    // again.
                    _timer.Stop();
                }
            }
        }

        public override void Increment()
        {
            lock (_lock)
            {
                // Don't start the timer until we actually have an increment
                if (!IncrementTimes.Any())
                {
                    // The timer only runs while there are pending increments.
                    _timer.Start();
                }

                // Two increments in the same tick share a key, so their amounts are summed.
                var ticks = _timeProvider.GetCurrentUTCTime().Ticks;
                IncrementTimes.TryGetValue(ticks, out var existing);
                IncrementTimes[ticks] = existing + 1;
                base.Increment();
            }
        }

        public override void IncrementBy(long value)
        {
            lock (_lock)
            {
                // Don't start the timer until we actually have an increment
                if (!IncrementTimes.Any())
                {
                    _timer.Start();
                }

                // The amount is stored as given, so a tick five minutes later subtracts it again, e.g.
                // IncrementBy(250) later becomes IncrementBy(-250).
                var ticks = _timeProvider.GetCurrentUTCTime().Ticks;
                IncrementTimes.TryGetValue(ticks, out var existing);
                IncrementTimes[ticks] = existing + value;
                base.IncrementBy(value);
            }
        }
    }
}
