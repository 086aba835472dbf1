/*
 * Flags for where a task type is offered; the values combine bitwise.
 */
using System;

namespace Meldanix.Workflow.Tasks;

[Flags]
public enum TaskTypeAvailableIn
{
  /// <summary>
  /// Equals 1|2|4|8|16, the five lowest flags; API (32) and every higher bit fall outside it.
  /// </summary>
  All = 31, // 0x0000001F
  LegacyLifeCycles = 1,
  UnityLifeCycles = 2,
  /// <summary>
  /// Legacy and Unity life cycles together: 1|2 = 3.
  /// </summary>
  AllLifeCycles = LegacyLifeCycles | UnityLifeCycles, // 0x00000003
  LegacySystemTasks = 4,
  UnitySystemTasks = 8,
  /// <summary>
  /// Both system-task flags: 4|8 = 12.
  /// </summary>
  AllSystemTasks = UnitySystemTasks | LegacySystemTasks, // 0x0000000C
  WorkflowEvents = 16, // 0x00000010
  API = 32,
  Action = 64,
  Automation = 128,
  Capture = 256,
  Client = 512,
  Desktop = 1024,
  DocumentManager = 2048,
  Ecm = 4096,
  Event = 8192,
  Form = 16384,
  Griffin = 32768,
  HumanTask = 65536,
  ObjectAction = 131072,
  Processes = 262144,
  Server = 524288,
  ServerOnly = 1048576,
  TempQueue = 2097152,
  ValueList = 4194304,
  Web = 8388608,
  WebDataEntry = 16777216,
  WorkView = 33554432,
  WorkViewViewer = 67108864,
  Workflow = 134217728,
}
