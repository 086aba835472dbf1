using System;

namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>
    /// The bits of a document attachment job's Flags value: the attachment mode and the job's
    /// individual settings.
    /// </summary>
    [Flags]
    public enum DocumentAttachmentFlags : long
    {
        None = 0,
        mrDocAttachJobUseGlobalAttachmentSetting = 0x1,
        mrDocAttachJobAlwaysForceAttachment = 0x2,
        mrDocAttachJobAttachBasedOnDIPFormat = 0x4,
        BatchMode = 0x8,
        ExistingInDb = 0x10,
        ExistingNeedsProcessing = 0x20,
        AttachOfflineNotYetImportedDocuments = 0x40,
        RespectToDate = 0x100,
        RespectFromDate = 0x200,
        UseInactiveIdentifiers = 0x400,
        PerformAFKSExpansion = 0x800
    }
}
