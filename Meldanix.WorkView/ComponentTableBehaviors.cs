#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;
    using Meldanix.WorkView.Shared.Attributes;

    /// <summary>
    /// Option flags for WorkView Tables
    /// </summary>
    [Flags()]
    public enum ComponentTableBehaviors
    {
        /// <summary>
        /// Only the combined border styles have localized labels besides None and
        /// ExteriorBordersOnly; Row and Column alone are internal building blocks.
        /// </summary>
        [LocalizationAttribute("STR_RC_NONE")]
        None = 0,
        [LocalizationAttribute("STR_WV_TABLE_EXTERIOR_BORDERS")]
        ExteriorBordersOnly = 0x1,
        /// <summary>
        /// The single-bit members combine into the named sets below.
        /// </summary>
        RowBordersOnly = 0x1 << 1,
        ColumnBordersOnly = 0x1 << 2,
        /// <summary>
        /// 1 | 2 | 4 = 7.
        /// </summary>
        [LocalizationAttribute("STR_WV_TABLE_ALL_BORDERS")]
        AllBorders = ExteriorBordersOnly | RowBordersOnly | ColumnBordersOnly,
        /// <summary>
        /// 2 | 1 = 3.
        /// </summary>
        [LocalizationAttribute("STR_WV_TABLE_ROWS_BORDERS")]
        RowBordersAndExterior = RowBordersOnly | ExteriorBordersOnly,
        /// <summary>
        /// 4 | 1 = 5.
        /// </summary>
        [LocalizationAttribute("STR_WV_TABLE_COLUMNS_BORDERS")]
        ColumnBordersAndExterior = ColumnBordersOnly | ExteriorBordersOnly,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Border = 0x8,
        BottomBorder = 0x10,
        InnerHorizontalBorders = 0x20,
        InnerVerticalBorders = 0x40,
        OutlineBorder = 0x80,
        RightBorder = 0x100,
        StandardRuleBorder = 0x200,
    }
}
