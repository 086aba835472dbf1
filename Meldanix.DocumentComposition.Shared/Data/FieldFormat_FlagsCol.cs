/*
 * Bit flags stored as a 64-bit column value.
 */
using System;

namespace Meldanix.DocumentComposition.Shared.Data
{
    [Flags]
    public enum FieldFormat_FlagsCol : long
    {
        None = 0,
        IsExclusiveEdit = 1,
        HideBarcodeText = 2
    }
}
