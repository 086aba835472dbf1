using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The bits of the split document action's FlagsProperty, as the workflow's SplitDocument
    /// TaskConfiguration.SplitDocFlags reads and writes them.
    /// </summary>
    [Flags]
    public enum SplitDocFlags : long
    {
        ByPageNumber = 1,
        BreakPerPage = 2,
        CustomKeywordFlow = 512,
        InheritNotes = 65536,
        InitiateWorkflow = 131072,
        DisplayKeywordingDlg = 262144,
        InheritKeywordTypes = 524288,
        FillDocHandleKeys = 1048576,
        DeleteCopiedPages = 2097152,
        AsPdf = 16777216,
    }
}
