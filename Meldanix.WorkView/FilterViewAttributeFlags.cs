using System;

namespace Meldanix.WorkView
{
  /// <summary>
  /// LeftJustified is 0, so left justification is the state in which neither justification bit is
  /// set, and HasFlag(LeftJustified) is always true.
  /// </summary>
  [Flags]
  public enum FilterViewAttributeFlags
  {
    LeftJustified = 0,
    RightJustified = 1,
    CenterJustified = 2,
    /// <summary>
    /// Summary bits are independent of the justification bits and of each other, so several
    /// summaries can be set at once.
    /// </summary>
    SummaryByAverage = 4,
    SummaryByCount = 8,
    SummaryByMaximum = 16, // 0x00000010
    SummaryByMinimum = 32, // 0x00000020
    SummaryBySum = 64, // 0x00000040
    IsHiddenColumn = 128, // 0x00000080

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    CenterJust = 0x100,
    HorizontalCenter = 0x200,
    HorizontalRight = 0x400,
    None = 0,
    RightJust = 0x1000,
    Selectable = 0x2000,
    DeepData = 0x4000,
    // The Canvas filter service's (127) names for the justifications.
    AlignLeft = LeftJustified,
    AlignRight = RightJustified,
    AlignCenter = CenterJustified,
  }
}
