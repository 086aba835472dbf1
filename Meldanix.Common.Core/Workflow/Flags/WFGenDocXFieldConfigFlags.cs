/*
 * Bits of a document generator's field value type, combined with bitwise OR in a long. PrefixSet
 * (128) and UseTime (256) are bits of their own, apart from WFGenDocXFieldConfigFlagsUsePrefix
 * (0x20) and WFGenDocXFieldConfigFlagsUseTime (0x40).
 */
using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a document generator's field configuration (its value type).
    /// </summary>
    [Flags]
    public enum WFGenDocXFieldConfigFlags : long
    {
        WFGenDocXFieldConfigFlagsUseStringConstant = 0x1,
        WFGenDocXFieldConfigFlagsUseSequenceNumber = 0x2,
        WFGenDocXFieldConfigFlagsUseRangeNumber = 0x4,
        WFGenDocXFieldConfigFlagsUseRangeDate = 0x8,
        WFGenDocXFieldConfigCurrentValue = 0x10,
        WFGenDocXFieldConfigFlagsUsePrefix = 0x20,
        WFGenDocXFieldConfigFlagsUseTime = 0x40,
        PrefixSet = 128,
        UseTime = 256,
    }
}
