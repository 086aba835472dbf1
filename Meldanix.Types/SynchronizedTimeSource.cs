/*
 * Provides two clock sources: one returns the local UTC clock, the other adds an offset learned
 * from the application server. The offset and last sync time are static, so all
 * SynchronizedTimeSource instances share them. A read more than one day after the last sync
 * triggers a new server round trip.
 */
using System;
using Meldanix.Public;

namespace Meldanix.Types
{
    public class DefaultTimeSource : ITimeSource
    {
        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }

    public class SynchronizedTimeSource : ITimeSource
    {
        private static readonly TimeSpan MaxTimeSinceLastSync = new TimeSpan(1, 0, 0, 0);
        private static DateTime _lastSyncUTC = DateTime.MinValue;
        private static TimeSpan _offset;
        private static readonly object _lock = new object();
        private readonly ServiceClient _serviceClient;

        public SynchronizedTimeSource(IServiceClient client)
        {
            _serviceClient = new ServiceClient(client, String.Empty);
        }

        public DateTime UtcNow
        {
            get
            {
                lock (_lock)
                {
                    // The last sync time starts at DateTime.MinValue, so the first read always
                    // synchronizes. The lock is reentrant, so SynchronizeTime's own lock does not
                    // block here.
                    if (DateTime.UtcNow - _lastSyncUTC > MaxTimeSinceLastSync)
                        SynchronizeTime();

                    return DateTime.UtcNow + _offset;
                }
            }
        }

        public void SynchronizeTime()
        {
            DateTime requestUtcNow = DateTime.UtcNow;
            DateTime serverUtcNow = GetAppServerUtcNow();
            DateTime responseUtcNow = DateTime.UtcNow;

            DateTime processedUtcNow = responseUtcNow;

            //naively, we assume that time takes the same amount of time up as it does down
            var roundTripTime = new TimeSpan((responseUtcNow - requestUtcNow).Ticks / 2);

            lock (_lock)
            {
                // Example: a request sent at local 0.0 s, a response at 0.2 s and a server
                // reporting 5.0 s give a half round trip of 0.1 s and an offset of 5.1 - 0.2 = 4.9
                // s.
                _offset = (serverUtcNow + roundTripTime) - processedUtcNow;
                _lastSyncUTC = requestUtcNow;
            }
        }

        private DateTime validateTimeResponse(IResponse response)
        {
            // A missing UtcNow parameter gives 0, because Convert.ToInt64 returns 0 for null; text
            // that is not an integer throws.
            return Utility.EpochToDateTime(Convert.ToInt64(response.Parameters.Values["UtcNow"]));
        }

        public DateTime GetAppServerUtcNow()
        {
            var request = (Request)_serviceClient.GetRequest("Utility", "GetTime");
            request.AddParameter("Encrypt", true); // tells us that caller can accept ciphered responses
            IResponse response = _serviceClient.Execute(request);
            return validateTimeResponse(response);
        }
    }
}
