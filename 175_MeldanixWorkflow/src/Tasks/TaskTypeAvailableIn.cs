using System;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Bit flags; All is 31, every single bit from 1 to 16 combined.
/// </summary>
[Flags]
public enum TaskTypeAvailableIn
{
  /// <summary>
  /// Equal to AllLifeCycles, AllSystemTasks and WorkflowEvents together.
  /// </summary>
  All = 31, // 0x0000001F
  LegacyLifeCycles = 1,
  UnityLifeCycles = 2,
  AllLifeCycles = LegacyLifeCycles | UnityLifeCycles, // 0x00000003
  LegacySystemTasks = 4,
  UnitySystemTasks = 8,
  AllSystemTasks = UnitySystemTasks | LegacySystemTasks, // 0x0000000C
  WorkflowEvents = 16, // 0x00000010
}
