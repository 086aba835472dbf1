using System;

namespace Meldanix.Configuration.Repository.Items.Workflow
{
  /// <summary>
  /// The bits of a workflow event property's flags (wfeventprops.flags). No caller or data
  /// shows their numbers; each is one bit.
  /// </summary>
  [Flags]
  public enum EWFEventPropertyFlags : long
  {
    Required = 1L << 0,
    ReadOnly = 1L << 1,
    Hidden = 1L << 2,
  }
}
