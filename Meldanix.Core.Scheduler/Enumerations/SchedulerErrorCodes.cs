/*
 * Scheduler error codes, where 0 means no error and each nonzero value names one failure.
 */
namespace Meldanix.Core.Scheduler.Enumerations;

public enum SchedulerErrorCodes
{
  None = 0,
  EmptySchedule = 1,
  InvalidPeriod = 2,
  InvalidBusinessCalendar = 3,
  InvalidSchedule = 4
}
