/*
 * Bits of a WorkView object generator's attribute value type, combined with bitwise OR in a long.
 */
using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a WorkView object generator's attribute configuration (its value type).
    /// </summary>
    [Flags]
    public enum WFGenXWVObjAttribConfig : long
    {
        GEN_VALUETYPE_CONSTANT = 0x1,
        GEN_VALUETYPE_DB_SEQ = 0x2,
        GEN_VALUETYPE_WV_SEQ = 0x4,
        GEN_VALUETYPE_PREFIX = 0x8,
        GEN_VALUETYPE_TIME = 0x10,
        GEN_VALUETYPE_YEAR = 0x20,
        GEN_VALUETYPE_LOCATION = 0x40,
        /// <summary>
        /// These bits start at 128, above the GEN_VALUETYPE bits, so UsePrefix and
        /// GEN_VALUETYPE_PREFIX are different bits.
        /// </summary>
        UseConstant = 128,
        UseDataSet = 256,
        UseDateRange = 512,
        UseNumericalConsecutive = 1024,
        UseNumericalRandom = 2048,
        UsePrefix = 4096,
        UseTime = 8192,
    }
}
