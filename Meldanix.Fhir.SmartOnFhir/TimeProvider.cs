using System;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Class that encapsulates DateTime.UtcNow
    /// </summary>
    internal sealed class TimeProvider : ITimeProvider
    {
        /// <summary>
        /// Wraps the system clock so the five-minute window can be tested with a fixed time.
        /// </summary>
        public DateTime GetCurrentUTCTime()
        {
            return DateTime.UtcNow;
        }
    }
}
