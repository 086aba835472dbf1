/*
 * Decorates another IEhrAuthorizationClient so every AuthorizeAsync call updates performance
 * counters: a running failure count, a five-minute failure ratio and a five-minute average
 * completion time. The wrapped client's result or exception passes through unchanged.
 */
using IdentityModel.Client;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{

    /// <summary>
    /// Wraps an authorization client and keeps track of its performance counters.
    /// </summary>
    internal sealed class PerformanceCounterEhrAuthorizationClient : IEhrAuthorizationClient
    {
        private readonly IEhrAuthorizationClient _client;

        private readonly IPerformanceCounter _failureCounter;
        private readonly IPerformanceCounter _failureFiveMinute;
        private readonly IPerformanceCounter _failureFiveMinuteBase;
        private readonly IPerformanceCounter _timeFiveMinute;
        private readonly IPerformanceCounter _timeFiveMinuteBase;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="client">The wrapped authorization client.</param>
        /// <param name="counterProvider">The provider of performance counters.</param>
        /// <exception cref="ArgumentNullException">
        /// Throws if <paramref name="client"/> or <paramref name="counterProvider"/> is null.
        /// </exception>
        public PerformanceCounterEhrAuthorizationClient(IEhrAuthorizationClient client, IPerformanceCounterProvider counterProvider)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));

            // The failure counter is fetched first, and a null provider or a null counter both
            // throw ArgumentNullException for counterProvider; the four five-minute counters come
            // from the same provider afterwards.
            var failureCounter = counterProvider?.GetPerformanceCounter("Failed EHR Client Requests");
            if (failureCounter is null)
                throw new ArgumentNullException(nameof(counterProvider));

            _failureCounter = failureCounter;
            _failureFiveMinute = counterProvider.GetFiveMinutePerformanceCounter(@"Failed EHR Client Requests % (last 5 minutes)", null);
            _failureFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter(@"Failed EHR Client Requests % (last 5 minutes) Base", null);

            _timeFiveMinute = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete EHR Requests (last 5 minutes)", null);
            _timeFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete EHR Requests (last 5 minutes) Base", null);
        }

        public async Task<EhrAuthorizationResponse> AuthorizeAsync(string issuer, string launch)
        {
            var stopwatch = new Stopwatch();
            try
            {
                // The ratio's base grows by one for every call, before the call can fail, and the
                // numerator by one per failure below, so one failure in four calls leaves 1 over
                // 4.
                _failureFiveMinuteBase.Increment();

                stopwatch.Start();
                var response = await _client.AuthorizeAsync(issuer, launch).ConfigureAwait(false);
                stopwatch.Stop();

                // Only successful calls add to the timing pair: the elapsed milliseconds go to the
                // time counter and 100 to its base.
                _timeFiveMinute.IncrementBy(stopwatch.ElapsedMilliseconds);
                _timeFiveMinuteBase.IncrementBy(100);

                return response;
            }
            catch
            {
                // The failure total and the five-minute failure count rise together; the exception
                // is then rethrown as is.
                _failureCounter.Increment();
                _failureFiveMinute.Increment();

                if (stopwatch.IsRunning)
                    stopwatch.Stop();

                throw;
            }
        }
    }

}
