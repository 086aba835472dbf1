using System;

namespace Meldanix.WorkView
{
  /// <summary>
  /// ConstrainToRelated is the only bit, so the value is either None or ConstrainToRelated.
  /// </summary>
  [Flags]
  public enum FilterExecution_BaseObjectMode
  {
    None = 0,
    ConstrainToRelated = 1,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Filter = 0x2,
    // The Canvas filter service's (127) name: the results constrained to the related objects.
    RelatedObjects = ConstrainToRelated,
  }
}
