/*
 * Pairs a session logging type with the levels the console offers for it, which UIManager writes
 * under that type's key.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.OnDemandDiagnostics;

namespace Meldanix.Core.OnDemandDiagnostics.UI
{
    public class UIDiagnosticsLoggingType
    {
        public UIDiagnosticsLoggingType(SessionLoggingType loggingType, IEnumerable<UIDiagnosticsLoggingLevel> availableLevels)
        {
            LoggingType = loggingType;
            AvailableLevels = availableLevels;
        }

        public SessionLoggingType LoggingType { get; set; }
        public IEnumerable<UIDiagnosticsLoggingLevel> AvailableLevels { get; set; }
    }
}
