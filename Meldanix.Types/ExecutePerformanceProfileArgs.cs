/*
 * Carries timings and sizes collected while profiling one service call: when it started, XML size,
 * serialize, round-trip and deserialize durations, and profile results. TotalTime is computed from
 * three of the durations rather than stored.
 */
using System;
using Meldanix.Public;
using System.Xml.Serialization;
using System.Security;

namespace Meldanix.Types
{
    public class ExecutePerformanceProfileArgs
    {
        #region Constructor
        public ExecutePerformanceProfileArgs()
        {
            // Start time is taken at construction in local time, and SerializationOccurred
            // defaults to true until a caller clears it.
            this.ProfileStart = DateTime.Now;
            this.SerializationOccurred = true;
        }
        #endregion

        #region Properties
        public DateTime ProfileStart { get; private set; }
        public long XmlSize { get; set; }
        public TimeSpan SerializeRequestTime { get; set; }
        public ServiceProfileCollection ServiceProfileCollection { get; set; }
        public DateTime DeserializationStart { get; set; }
        public TimeSpan DeserializeResponseTime { get; set; }
        public bool SerializationOccurred { get; set; }
        public TimeSpan RoundTripTime { get; set; }
        /// <summary>
        /// Sums only the three durations; for example 10 ms serialize, 20 ms deserialize and 100 ms
        /// round trip give 130 ms, ignoring XmlSize and DeserializationStart.
        /// </summary>
        public TimeSpan TotalTime { get { return this.SerializeRequestTime + this.DeserializeResponseTime + this.RoundTripTime; } }
        #endregion
    }
}
