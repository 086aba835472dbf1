/*
 * Wraps another IIdentityProviderClient, records request failures and timings in counters from the
 * provider, and rethrows every exception unchanged. The JWT bearer exchange is timed on its own.
 * The token and addendum exchanges share the stopwatch field: DoTokenExchangeAsync starts it, and
 * DoAddendumExchangeAsync stops, records and resets it. The recorded time therefore spans both
 * calls and depends on them being made in that order on the same instance.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal class PerformanceCounterIdentityProviderClient : IIdentityProviderClient
    {
        private readonly IIdentityProviderClient _client;
        private readonly IPerformanceCounter _failedRequests;
        private readonly IPerformanceCounter _failedFiveMinute;
        private readonly IPerformanceCounter _failedFiveMinuteBase;
        private readonly IPerformanceCounter _totalTimeFiveMinute;
        private readonly IPerformanceCounter _totalTimeFiveMinuteBase;
        private Stopwatch stopwatch;

        public PerformanceCounterIdentityProviderClient(IIdentityProviderClient client, IPerformanceCounterProvider counterProvider)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));

            // A null provider and a missing "Failed IdP Requests" counter both raise
            // ArgumentNullException for counterProvider; the remaining counters are not
            // null-checked.
            if ((_failedRequests = counterProvider?.GetPerformanceCounter("Failed IdP Requests")) == null)
            {
                throw new ArgumentNullException(nameof(counterProvider));
            }

            _failedFiveMinute = counterProvider.GetFiveMinutePerformanceCounter("Failed IdP Requests % (last 5 minutes)");
            _failedFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter("Failed IdP Requests % (last 5 minutes) Base");
            _totalTimeFiveMinute = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete IdP Requests (last 5 minutes)");
            _totalTimeFiveMinuteBase = counterProvider.GetFiveMinutePerformanceCounter("Average Time (in ms) to Complete IdP Requests (last 5 minutes) Base");
        }

        public async Task<string> DoAddendumExchangeAsync(string meldanixAccessToken, string metadata)
        {
            try
            {
                var result = await _client.DoAddendumExchangeAsync(meldanixAccessToken, metadata).ConfigureAwait(false);

                // Time is recorded only after a token exchange has started the shared stopwatch;
                // otherwise the addendum adds nothing to the time counters. After Reset the field
                // stays non-null, so a second addendum without a new token exchange records 0 ms
                // and adds another 100 to the base.
                if (stopwatch != null)
                {
                    stopwatch.Stop();
                    _totalTimeFiveMinute.IncrementBy(stopwatch.ElapsedMilliseconds);
                    // Each timed request adds 100 to the base. For example, requests of 250 ms and
                    // 350 ms add 600 to the time counter and 200 to its base.
                    _totalTimeFiveMinuteBase.IncrementBy(100);
                    stopwatch.Reset();
                }

                return result;
            }
            catch
            {
                _failedRequests.Increment();
                _failedFiveMinute.Increment();
                throw;
            }
        }

        public async Task<ISmartOnFhirResponse> DoJWTBearerExchangeAsync(string fhirAuthClientId, string fhirAuthScope)
        {
            Stopwatch bearerStopwatch = Stopwatch.StartNew();
            try
            {
                _failedFiveMinuteBase.Increment();
                var result = await _client.DoJWTBearerExchangeAsync(fhirAuthClientId, fhirAuthScope).ConfigureAwait(false);

                bearerStopwatch.Stop();
                _totalTimeFiveMinute.IncrementBy(bearerStopwatch.ElapsedMilliseconds);
                _totalTimeFiveMinuteBase.IncrementBy(100);

                return result;
            }
            catch
            {
                bearerStopwatch.Stop();
                _failedRequests.Increment();
                _failedFiveMinute.Increment();
                throw;
            }
        }

        public async Task<string> DoTokenExchangeAsync(string ehrIdToken)
        {
            try
            {
                // The failure-rate base grows here and in the bearer exchange but not in the
                // addendum exchange, although addendum failures still raise the failure counters.
                _failedFiveMinuteBase.Increment();
                stopwatch = Stopwatch.StartNew();

                return await _client.DoTokenExchangeAsync(ehrIdToken).ConfigureAwait(false);
            }
            catch
            {
                _failedRequests.Increment();
                _failedFiveMinute.Increment();
                stopwatch?.Stop();
                throw;
            }
        }
    }
}
