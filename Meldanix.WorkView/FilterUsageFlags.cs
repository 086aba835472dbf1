using System;

namespace Meldanix.WorkView
{
  /// <summary>
  /// None (0) means the filter has no extra usage; ExposeToWFInbox is the only bit.
  /// </summary>
  [Flags]
  public enum FilterUsageFlags
  {
    None = 0,
    ExposeToWFInbox = 1,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    WorkflowInbox = 0x2,
    // The names 120's configuration items give these values.
    ShowInQueueConfiguration = ExposeToWFInbox,
  }
}
