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
  }
}
