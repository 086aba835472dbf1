using System;

namespace Meldanix.Core.Scheduler.Flags;

/// <summary>
/// Bits of a scheduler service's flags column.
/// </summary>
[Flags]
public enum SchedulerServiceFlags : long
{
  SCHEDULER_SERVICE_FLAG_INSTITUTIONAL = 0x1,
  SCHEDULER_SERVICE_FLAG_DEACTIVATED = 0x2
}
