/*
 * Bits of a document generator's keyword value type, combined with bitwise OR in a long.
 */
using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a document generator's keyword configuration (its value type).
    /// </summary>
    [Flags]
    public enum WFGenDocXKeywordConfigFlags : long
    {
        WFGenDocXKWConfigUseStringConstant = 0x1,
        WFGenDocXKWConfigUseSequenceNumber = 0x2,
        WFGenDocXKWConfigUseRangeNumber = 0x4,
        WFGenDocXKWConfigUseRangeDate = 0x8,
        WFGenDocXKWConfigUseCurrentValue = 0x10,
        WFGenDocXKWConfigUsePrefix = 0x20,
        WFGenDocXKWConfigFlagsUseTime = 0x40,
        WFGenDocXKWConfigUseCurrency = 0x80,
        /// <summary>
        /// These names take bits 256 to 8192, apart from the prefixed ones, so PrefixSet does not
        /// test WFGenDocXKWConfigUsePrefix (0x20).
        /// </summary>
        Code = 256,
        Constant = 512,
        DateRange = 1024,
        KeywordType = 2048,
        PrefixSet = 4096,
        Range = 8192,
    }
}
