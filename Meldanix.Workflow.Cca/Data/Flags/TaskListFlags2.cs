/*
 * Holds a second set of task-list flags, for API task outcomes.
 */
namespace Meldanix.Workflow.Cca.Data.Flags;
using System;

[Flags]
internal enum TaskListFlags2 : ulong
{
    ApiTaskOnFoundTaskList = 0x00_00000000_00000001,
    ApiTaskOnNotFoundTaskList = 0x00_00000000_00000002,
}
