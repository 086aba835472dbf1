/*
 * Bit flags on an unsigned 64-bit value, so both bits can be combined.
 */
using System;

namespace Meldanix.Core.Scheduler.Flags;

[Flags]
public enum SchedulerTaskPropsFlags : ulong
{
  IsRepositoryItemType = 0x1,
  IsArray = 0x2
}
