/*
 * Bit flags on an ROI request, each its own power of two and combined with OR; SentToWorkflow (1)
 * and IsSentToWorkflow (8) are separate bits.
 */
using System;

namespace Meldanix.Common.MedicalRecords.ROI
{
    [Flags]
    public enum RequestFlags
    {
        None = 0,
        SentToWorkflow = 1,
        SentToHL7 = 2,
        IsFullPacketArchived = 4,
        IsSentToWorkflow = 8,
        IsSentToHL7 = 16,
        CreateMultiplePackets = 32,
        ShowAttachedPatients = 64,
        UseFacilityDefaultDueDate = 128
    }
}
