/*
 * Creates the internal PerformanceCounterProvider by reflection and takes a five-minute counter
 * from it on an ITimeProvider that always returns the same UTC instant. Two increments at that
 * instant, 1 and 100, must land in a single pending entry of 101 in the non-public IncrementTimes
 * map, so neither is lost when both share one time key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Fhir.SmartOnFhir;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>The SMART on FHIR counters over the last five minutes, on a fixed clock.</summary>
    public class FiveMinutePerformanceCounterTests
    {
        private sealed class FixedClock : ITimeProvider
        {
            /// <summary>
            /// Every call returns the same instant, so all increments fall on the same tick.
            /// </summary>
            public DateTime GetCurrentUTCTime() => new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        }

        [Fact]
        public void IncrementsInTheSameTickAreAllKeptToExpire()
        {
            var provider = (IPerformanceCounterProvider)Activator.CreateInstance(
                typeof(ITimeProvider).Assembly.GetType("Meldanix.Fhir.SmartOnFhir.PerformanceCounterProvider", true),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { Meldanix.Logging.Logger.ILogger }, null);
            IPerformanceCounter counter = provider.GetFiveMinutePerformanceCounter("SOF Launches (last 5 minutes)", new FixedClock());

            counter.Increment();
            counter.IncrementBy(100);

            var pending = (IDictionary<long, long>)counter.GetType()
                .GetProperty("IncrementTimes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(counter);
            // Single fails if the two increments were stored under separate keys, and the value
            // 101 shows the second increment was added to the first, not written over it.
            Assert.Equal(101, pending.Single().Value);
        }
    }
}
