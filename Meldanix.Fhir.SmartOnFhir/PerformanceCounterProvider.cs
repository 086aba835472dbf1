/*
 * Registers the "Meldanix - SMART on FHIR" performance counter category and its counters with the
 * operating system when constructed, then hands out counter wrappers for it. The constructor does
 * this setup once per provider instance. Each later call to GetPerformanceCounter or
 * GetFiveMinutePerformanceCounter builds a new wrapper, which looks up its counter by name in the
 * same category string, hard-coded both here and in PerformanceCounter. Setup failures are logged
 * and swallowed, so the provider is built even when the category cannot be created. Each wrapper
 * then logs its own warning if it cannot bind to its counter.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Provider for authenticated API runtime statistics
    /// </summary>
    internal sealed class PerformanceCounterProvider : IPerformanceCounterProvider
    {
        /// <summary>
        /// Passed to every counter this provider creates, so category setup warnings and
        /// per-counter warnings land in the same log.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes the PerformanceCounterProvider with a logger.
        /// </summary>
        /// <param name="logger"><see cref="ILogger"/> implementation used to emit log entries.</param>
        public PerformanceCounterProvider(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Category setup runs before any wrapper can be requested, so counters created later
            // find their category if registration succeeded.
            InitializePerformanceCounters();
        }

        /// <summary>
        /// Returns a <see cref="IPerformanceCounter" />
        /// for the given counter name. 
        /// <br />
        /// <br />
        /// An <see cref="IPerformanceCounter" />
        /// is a wrapper around the native <see cref="System.Diagnostics.PerformanceCounter" /> type.
        /// Each PerformanceCounter instance contains a CategoryName and a CounterName. Only the counter name
        /// is specified by users; the category name is specified by the provider that the consumer is dependending on.
        /// </summary>
        /// <param name="counterName">The name of the counter.</param>
        /// <returns></returns>
        public IPerformanceCounter GetPerformanceCounter(string counterName)
        {
            Guard.StringIsNotNullOrWhitespace(counterName, nameof(counterName));
            // Each call returns a new wrapper. Two calls with the same name give two wrappers that
            // target the same category, counter name and the fixed instance name set in
            // PerformanceCounter.
            return new PerformanceCounter(counterName, _logger);
        }

        /// <summary>
        /// Returns a PerfomanceCounter that wraps performance counters that are interested in a calculation over 5 minutes.
        /// </summary>
        /// <param name="counterName">The name of the counter.</param>
        /// <returns></returns>
        public IPerformanceCounter GetFiveMinutePerformanceCounter(string counterName, ITimeProvider provider = null)
        {
            Guard.StringIsNotNullOrWhitespace(counterName, nameof(counterName));
            // A null provider falls back to the real UTC clock. Tests can pass their own
            // ITimeProvider to control which recorded increments the one-second timer treats as
            // older than five minutes.
            provider = provider ?? new TimeProvider();
            // The returned wrapper keeps its own dictionary of increment times. Two five-minute
            // counters with the same name therefore each subtract only the amounts they added
            // themselves. For example, IncrementBy(4) at time T is reversed by IncrementBy(-4) on
            // the first tick after T plus five minutes.
            return new FiveMinutePerformanceCounter(counterName, provider, _logger);
        }

        private void InitializePerformanceCounters()
        {
            try
            {
                // The existing category is used as it is. Its counter set is not compared with the
                // list below, so adding a counter to that list has no effect on a machine where
                // the category is already registered.
                if (PerformanceCounterCategory.Exists("Meldanix - SMART on FHIR"))
                {
                    return;
                }

                // Each RawFraction counter is immediately followed by its " Base" counter of type
                // RawBase, and Windows pairs a fraction with the counter that follows it. Keep new
                // fraction counters adjacent to their bases. For example, a raw value of 3 over a
                // base of 60 displays as 5 percent.
                var counterDataCollection = new CounterCreationDataCollection
                {
                    {
                        new CounterCreationData(
                            "Failed IdP Requests",
                            "Failed IdP Requests",
                            PerformanceCounterType.NumberOfItems64
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed IdP Requests % (last 5 minutes)",
                            "Failed IdP Requests % (last 5 minutes)",
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed IdP Requests % (last 5 minutes) Base",
                            "Failed IdP Requests % (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete IdP Requests (last 5 minutes)", 
                            "Average Time (in ms) to Complete IdP Requests (last 5 minutes)", 
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete IdP Requests (last 5 minutes) Base",
                            "Average Time (in ms) to Complete IdP Requests (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed EHR Client Requests",
                            "Failed EHR Client Requests",
                            PerformanceCounterType.NumberOfItems64
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed EHR Client Requests % (last 5 minutes)",
                            "Failed EHR Client Requests % (last 5 minutes)",
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed EHR Client Requests % (last 5 minutes) Base",
                            "Failed EHR Client Requests % (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete EHR Requests (last 5 minutes)",
                            "Average Time (in ms) to Complete EHR Requests (last 5 minutes)",
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete EHR Requests (last 5 minutes) Base",
                            "Average Time (in ms) to Complete EHR Requests (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed SOF Launches",
                            "Failed SOF Launches",
                            PerformanceCounterType.NumberOfItems64
                        )
                    },
                    {
                        new CounterCreationData(
                            "Successful SOF Launches",
                            "Successful SOF Launches",
                            PerformanceCounterType.NumberOfItems64
                        )
                    },
                    {
                        new CounterCreationData(
                            "Total SOF Launches",
                            "Total SOF Launches",
                            PerformanceCounterType.NumberOfItems64
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed SOF Launches % (last 5 minutes)",
                            "Failed SOF Launches % (last 5 minutes)",
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Failed SOF Launches % (last 5 minutes) Base",
                            "Failed SOF Launches % (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete SOF Launch (last 5 minutes)",
                            "Average Time (in ms) to Complete SOF Launch (last 5 minutes)",
                            PerformanceCounterType.RawFraction
                        )
                    },
                    {
                        new CounterCreationData(
                            "Average Time (in ms) to Complete SOF Launch (last 5 minutes) Base",
                            "Average Time (in ms) to Complete SOF Launch (last 5 minutes) Base",
                            PerformanceCounterType.RawBase
                        )
                    }
                };

                // MultiInstance matches the wrappers, which always set an instance name with
                // process lifetime. Create registers the category and every counter in the
                // collection in one call. If it throws, for instance without sufficient rights,
                // the catch below handles it.
                PerformanceCounterCategory.Create(
                    "Meldanix - SMART on FHIR",
                    "Meldanix - SMART on FHIR",
                    PerformanceCounterCategoryType.MultiInstance,
                    counterDataCollection
                );
            }
            catch (Exception e)
            {
                // Failure is only logged. The constructor still returns normally and the provider
                // keeps handing out wrappers.
                _logger.LogWarning("Unable to create Performance Counter Category {0}", "Meldanix - SMART on FHIR");
                _logger.LogException(e);
            }
        }
    }
}
