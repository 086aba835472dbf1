/*
 * Trace levels; Error, valued 0, is the only member.
 */
namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum MeldanixTraceLevels {
        Error = 0,
    }
}
