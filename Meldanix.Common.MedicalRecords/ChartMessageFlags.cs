/*
 * Bit flags for chart messages. Each member is one bit, so ExternalMessage | RouteChart is 9, and
 * no member names 0.
 */
using System;

namespace Meldanix.Common.MedicalRecords
{
    [Flags]
    public enum ChartMessageFlags
    {
        ExternalMessage = 1,
        InternalMessage = 2,
        RouteAnalysis = 4,
        RouteChart = 8,
        RouteReanalysis = 16,
        RouteReanalysisDeficiency = 32
    }
}
