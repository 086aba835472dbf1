/*
 * Declares generator options as a long-backed [Flags] enum. Each member is its own power of two,
 * so options combine with OR and are tested with AND.
 */
using System;

namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Flags of a workflow item generator.
    /// </summary>
    [Flags]
    public enum WFGeneratorFlags : long
    {
        /// <summary>
        /// No member is zero, so a value with no options set has no name.
        /// </summary>
        AddToFirstState = 0x1,
        AddToSelectedState = 0x2,
        ExecSystemWork = 0x4,
        GeneratorAttachLCToDestinationState = 0x8,
        GeneratorAttachLCToInitialState = 0x10,
        GeneratorIndexWFWhenModifiedStateCreated = 0x20,
        RunWholeProcessImmediately = 0x40,
        UseConstantDate = 0x80,
        UseCurrentDate = 0x100,
        UseDateRange = 0x200,
        UseDateRangeForOnBase = 0x400,
        UseEntryToQueueDate = 0x800,
        UseEntryToQueueDateForOnBase = 0x1000,
    }
}
