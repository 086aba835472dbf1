using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Wraps the System.Diagnostics.PerformanceCounter class. Allows for extending functionality @ Meldanix and makes it more unit test friendly.
    /// </summary>
    internal class PerformanceCounter : IPerformanceCounter
    {
        /// <summary>
        /// The .NET Framework Performance Counter
        /// </summary>
        protected readonly System.Diagnostics.PerformanceCounter _counter;

        /// <summary>
        /// <see cref="ILogger"/> implementation for logging.
        /// </summary>
        protected readonly ILogger _logger;

        /// <summary>
        /// If the Windows counter cannot be created, the failure is logged and _counter stays null,
        /// so every later call is a no-op.
        /// </summary>
        public PerformanceCounter(string counterName, ILogger logger)
        {
            Guard.StringIsNotNullOrWhitespace(counterName, nameof(counterName));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // BeginInit and EndInit bracket the property settings so the counter is set up once
            // with all of them in place.
            try
            {
                _counter = new System.Diagnostics.PerformanceCounter();
                _counter.BeginInit();
                _counter.CategoryName = "Meldanix - SMART on FHIR";
                _counter.CounterName = counterName;
                _counter.InstanceName = "SOF Service";
                // ReadOnly is false so this process can write values, not just read them.
                _counter.ReadOnly = false;
                // Process lifetime ties the instance to this process, so it goes away when the
                // process exits.
                _counter.InstanceLifetime = global::System.Diagnostics.PerformanceCounterInstanceLifetime.Process;
                _counter.EndInit();
            }
            catch (Exception e)
            {
                _logger.LogWarning("Unable to create Performance Counter {0}", counterName);
                _logger.LogException(e);
            }
        }

        /// <summary>
        /// Returns the counter value.
        /// </summary>
        public virtual long RawValue
        {
            get
            {
                try
                {
                    // Returns 0 both when the counter was never created and when reading it throws
                    // InvalidOperationException.
                    return _counter?.RawValue ?? 0;
                } 
                catch (InvalidOperationException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Decrements the performance counter by 1 unit.
        /// </summary>
        public virtual void Decrement()
        {
            // InvalidOperationException from the counter is swallowed so metrics never fail the
            // calling operation.
            try
            {
                _counter?.Decrement();
            }
            catch (InvalidOperationException)
            {

            }
        }

        /// <summary>
        /// Increments the performance counter by 1 unit.
        /// </summary>
        public virtual void Increment()
        {
            try
            {
                _counter?.Increment();
            }
            catch (InvalidOperationException)
            {

            }
        }

        /// <summary>
        /// Increments the Performance Counter by a given amount.
        /// </summary>
        /// <param name="value">The amount to increment by. Must be a nonzero number</param>
        public virtual void IncrementBy(long value)
        {
            try
            {
                // A negative value lowers the counter; the five-minute wrapper relies on this to
                // expire old amounts.
                _counter?.IncrementBy(value);
            }
            catch (InvalidOperationException)
            {

            }
        }
    }
}
