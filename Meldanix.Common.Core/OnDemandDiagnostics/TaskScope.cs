/*
 * Task scopes; System is the only member and has the value 0.
 */
namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum TaskScope {
        System = 0,
    }
}
