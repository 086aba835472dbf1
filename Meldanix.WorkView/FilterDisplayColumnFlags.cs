/*
 * Display flags for a filter column: bits 0–1 set alignment and bits 2–6 choose summaries, so a
 * right-aligned sum is 0x41.
 */
namespace Meldanix.WorkView
{
    using System;

    [Flags]
    public enum FilterDisplayColumnFlags
    {
        // Alignment
        Justify_Right = 0x1,
        Justify_Center = 0x1 << 1,

        // Summaries
        Summary_Average = 0x1 << 2,
        Summary_Count = 0x1 << 3,
        Summary_Max = 0x1 << 4,
        Summary_Min = 0x1 << 5,
        Summary_Sum = 0x1 << 6
    }
}
