/*
 * Defines bit flags for a rule table, kept together in one long. They cover how documents are
 * handled, which day a rule checks, logging, and how a property comparison is made. Some members
 * share a value and act as the same bit under different names.
 */
namespace Meldanix.Workflow.Cca.Data.Flags;
using System;

[Flags]
internal enum RuleTableFlags : long
{
    /// <summary>
    /// AnyValueCanMatch, RequireCommonKWsPresent and RefreshDocument all use bit 0x1, so setting or
    /// testing any one of them sets or tests the others.
    /// </summary>
    AnyValueCanMatch        = 0x00000000_00000001L,
    RequireCommonKWsPresent = 0x00000000_00000001L,
    UseCurrentDisplayedDoc  = 0x00000000_00000002L,
    RefreshDocument         = 0x00000000_00000001L,

    HasContentTypeSet       = 0x00000000_00000040L,
        
    LockRelatedDocument     = 0x00000000_00000080L,

    OnCurrentDay            = 0x00000000_00000100L,
    OnSpecificDay           = 0x00000000_00000200L,

    AbortTaskListOnly       = 0x00000000_00000400L,

    AllowWildCards          = 0x00000000_00000800L,
    UseDocumentHandle       = 0x00000000_00001000L,
    UseEntryDate            = 0x00000000_00002000L,
    Use_ChartData           = 0x00000000_00002000L,
    Disabled                = 0x00000000_00004000L,
    HideCancel              = 0x00000000_00008000L,

    UseRelatedForTasks      = 0x00000000_00010000L,

    Breakpoint              = 0x00000000_00020000L,

    UseKeyword              = 0x00000000_00040000L,
    OnChartData             = 0x00000000_00040000L,

    LogExecution            = 0x00000000_00080000L,

    HasPortfolioRelatedConfiguration = 0x00000000_00100000L,
    AllMIKSInstances        = 0x00000000_00200000L,
    CompareCountToProperty  = 0x00000000_00200000L,
    AnywhereInWorkflow      = 0x00000000_00400000L,
    HasDocumentRelatedConfiguration = 0x00000000_00400000L,

    /// <summary>
    /// The int cast sign-extends when the value widens to long, so PropMask is 0xFFFFFFFF_FF800000
    /// and covers bit 23 and above. For example, 0x01200000 &amp; PropMask gives 0x01000000, which
    /// keeps PropIsMoreThan and drops CompareCountToProperty.
    /// </summary>
    PropMask                = unchecked((int)0xff800000),
    PropCaseInsensitive     = 0x00000000_00800000L,
    PropIsMoreThan          = 0x00000000_01000000L,
    PropFalls               = 0x00000000_02000000L,
    PropCompareProp         = 0x00000000_04000000L,
    PropCompareQueueDate    = 0x00000000_08000000L,
    PropCompareToProperty   = 0x00000000_10000000L,
    PropCompareToKeyword    = 0x00000000_20000000L,
    PropCompareToConstValue = 0x00000000_40000000L,
    PropCompareToCurDate    = unchecked((int)0x00000000_80000000L),
}
