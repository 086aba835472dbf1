/*
 * Contexts in which keywords are shown, given as twelve distinct bits that can be combined.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum KeywordDisplayContext
    {
        KDC_INLINE_BATCH_KEYWORDS = 1 << 0,
        KDC_INLINE_DOCUMENT_EDIT_KEYWORDS = 1 << 1,
        FileImport = 1 << 2,
        Reindex = 1 << 3,
        ScanIndex = 1 << 4,
        WorkflowClient = 1 << 5,
        /// <summary>
        /// KDC_IMPORT and KDC_REINDEX are bits of their own, separate from FileImport and Reindex,
        /// so a test for one does not match the other.
        /// </summary>
        KDC_IMPORT = 1 << 6,
        KDC_REINDEX = 1 << 7,
        EpicIntegrationTenant = 1 << 8,
        EpicIntegrationGeneral = 1 << 9,
        EditWorkflow = 1 << 10,
        IsFlagSet = 1 << 11,
    }
}
