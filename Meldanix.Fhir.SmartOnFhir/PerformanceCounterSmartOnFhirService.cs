/*
 * Decorates an ISmartOnFhirService with launch counters. Each Launch or LaunchAsync call raises
 * the total and the failure-rate base, times the inner call, and adds the elapsed milliseconds to
 * the average-time counter and 100 to its base. It then raises either the success counter or the
 * failure counters, depending on response.IsError. The synchronous and asynchronous paths update
 * the same counters in the same order and return the inner response unchanged.
 */
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <seealso cref="ISmartOnFhirService" />
    public sealed class PerformanceCounterSmartOnFhirService : ISmartOnFhirService
    {
        private readonly ISmartOnFhirService _service;
        private readonly IPerformanceCounter _totalCounter;
        private readonly IPerformanceCounter _successCounter;
        private readonly IPerformanceCounter _failureCounter;
        private readonly IPerformanceCounter _failedFiveMinute;
        private readonly IPerformanceCounter _failedFiveMinuteBase;
        private readonly IPerformanceCounter _totalTimeFiveMinute;
        private readonly IPerformanceCounter _totalTimeFiveMinuteBase;

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceCounterSmartOnFhirService"/> class.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="counterProvider">The counter provider.</param>
        /// <exception cref="ArgumentNullException">Thrown when <see cref="service"/> is null; Thrown when <see cref="counterProvider"/> is null</exception>
        public PerformanceCounterSmartOnFhirService(ISmartOnFhirService service, IPerformanceCounterProvider counterProvider)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            // The assignment inside the condition both stores the first counter and tests it. A
            // null provider or a missing "Total SOF Launches" counter therefore raises
            // ArgumentNullException for counterProvider, while the other six lookups are not
            // null-checked.
            if((_totalCounter = counterProvider?.GetPerformanceCounter("Total SOF Launches")) == null)
            {
                throw new ArgumentNullException(nameof(counterProvider));
            }
            _successCounter = counterProvider.GetPerformanceCounter("Successful SOF Launches");
            _failureCounter = counterProvider.GetPerformanceCounter("Failed SOF Launches");
            _failedFiveMinute = counterProvider.GetFiveMinutePerformanceCounter("Failed SOF Launches % (last 5 minutes)");
            _failedFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter("Failed SOF Launches % (last 5 minutes) Base");
            _totalTimeFiveMinute = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete SOF Launch (last 5 minutes)");
            _totalTimeFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete SOF Launch (last 5 minutes) Base");
        }

        /// <summary>
        /// Launches the specified application (via SMART).
        /// </summary>
        /// <param name="issuer">The issuer.</param>
        /// <param name="launch">The launch.</param>
        /// <param name="omitCorrelationId">Indicates if the correlation Id should be omitted</param>
        /// <returns>ISmartOnFhirResponse.</returns>
        public ISmartOnFhirResponse Launch(string issuer, string launch, bool omitCorrelationId = false)
        {
            // Total and base are counted before the call. If the inner service throws, those two
            // have grown, no time, success or failure is recorded, and the exception propagates.
            _totalCounter.Increment();

            _failedFiveMinuteBase.Increment();
            Stopwatch sw = Stopwatch.StartNew();
            var response = _service.Launch(issuer, launch, omitCorrelationId);
            sw.Stop();

            // Time is recorded for failed and successful responses alike. For example, launches of
            // 120 ms and 480 ms add 600 to the time counter and 200 to its base.
            _totalTimeFiveMinute.IncrementBy(sw.ElapsedMilliseconds);
            _totalTimeFiveMinuteBase.IncrementBy(100);

            // A response reporting an error counts as a failed launch in both the lifetime and
            // five-minute counters, but it is still returned rather than thrown.
            if (response.IsError)
            {
                _failureCounter.Increment();
                _failedFiveMinute.Increment();
                return response;
            }

            _successCounter.Increment();
            return response;
        }

        /// <summary>
        /// Launches the asynchronous.
        /// </summary>
        /// <param name="issuer">The issuer.</param>
        /// <param name="launch">The launch.</param>
        /// <param name="omitCorrelationId">Indicates if the correlation Id should be omitted</param>
        /// <returns>Task&lt;ISmartOnFhirResponse&gt;.</returns>
        public async Task<ISmartOnFhirResponse> LaunchAsync(string issuer, string launch, bool omitCorrelationId = false)
        {
            _totalCounter.Increment();

            // Mirrors Launch with the inner call awaited; a thrown exception likewise leaves only
            // the total and base raised.
            _failedFiveMinuteBase.Increment();
            Stopwatch stopwatch = Stopwatch.StartNew();
            var response = await _service.LaunchAsync(issuer, launch, omitCorrelationId).ConfigureAwait(false);
            stopwatch.Stop();

            _totalTimeFiveMinute.IncrementBy(stopwatch.ElapsedMilliseconds);
            _totalTimeFiveMinuteBase.IncrementBy(100);

            if (response.IsError)
            {
                _failureCounter.Increment();
                _failedFiveMinute.Increment();
            }
            else
            {
                _successCounter.Increment();
            }
            return response;
        }
    }
}
