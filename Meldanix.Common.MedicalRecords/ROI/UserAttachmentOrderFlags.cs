/*
 * Bit flags for ordering a user's attachments, each its own power of two from one; none is zero,
 * so zero means no flag set.
 */
using System;

namespace Meldanix.Common.MedicalRecords.ROI
{
    [Flags]
    public enum UserAttachmentOrderFlags
    {
        ManualFlag = 1,
        DefaultFlag = 2,
        SaveAsNewFlag = 4,
        GroupByPatientFlag = 8,
        GroupByDocTypeFlag = 16,
        CustomSortFlagsFlag = 32,
        DateAddedAscFlag = 64,
        DocumentDateAscFlag = 128,
        KeywordFlag = 256
    }
}
