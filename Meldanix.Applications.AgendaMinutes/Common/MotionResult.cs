/*
 * A motion's outcome: failed, still pending, or passed.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum MotionResult {
        Failed = 0,
        Pending = 1,
        Passed = 2,
    }
}
