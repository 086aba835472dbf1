/*
 * Bits of an action's second flags field that can be combined, so each one is tested with a mask
 * or HasFlag rather than by equality.
 */
using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The second flags field of an action (ACTION.FLAGS2).
    /// </summary>
    [Flags]
    public enum ActionFlags2 : long
    {
        RequireAllKeywords = 0x1,
        RelatedPortfolio = 0x4,
        RelatedDocumentSearch = 0x20,
        UseKeywordQueryForRelated = 0x80,
        /// <summary>
        /// These are listed out of numeric order: 0x8 and 0x10 fill the gap below 0x20, and 0x2 and
        /// 0x40 have no name.
        /// </summary>
        SendIfNoDocuments = 0x8,
        HideGlobalNotifications = 0x10,
        TrimAttachment = 0x100,
        ConsecutiveRename = 0x200,
        SendToSub = 0x400,
        ContentTypeWasCalculated = 0x800,
        ActionRelatedIsPortfolioTask = 0x1000,
        ActionRelatedQueryFolderTypeID = 0x2000,
        ActionPropogatesValuesOnMultiItems = 0x4000,
        BulkActionRunsOnSinglePortfolioTask = 0x8000,
    }
}
