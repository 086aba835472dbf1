/*
 * Session logging types; Trace, valued 0, is the only member.
 */
namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum SessionLoggingTypes {
        Trace = 0,
    }
}
