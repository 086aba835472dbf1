/*
 * Audit log entry kinds, with explicit values zero to two.
 */
namespace Meldanix.Common.Core.Scheduler {
    public enum AuditLogEventType {
        TaskEvent = 0,
        ScheduleEvent = 1,
        ExecutionWindowEvent = 2,
    }
}
