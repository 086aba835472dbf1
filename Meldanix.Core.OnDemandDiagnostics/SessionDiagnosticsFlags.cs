/*
 * Verbosity values kept in a privilege token's flags column, where AddLoggingToken casts the
 * requested verbosity number straight in.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnDemandDiagnostics;

namespace Meldanix.Core.OnDemandDiagnostics
{
    public enum SessionDiagnosticsFlags
    {
        Verbosity1 = 1,
        Verbosity2 = 2,
        Verbosity3 = 3,
        Verbosity4 = 4,
        ElevatedLogging = 0x008,
    }
}
