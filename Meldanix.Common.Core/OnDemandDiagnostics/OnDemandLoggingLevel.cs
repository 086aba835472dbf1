/*
 * Logging levels; Debug, valued 0, is the only member.
 */
namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum OnDemandLoggingLevel {
        Debug = 0,
    }
}
