using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Bits of the ROI system settings flags column (ROISystemSettings.Flags).
    /// </summary>
    [Flags]
    public enum ROISystemSettingsFlags : long
    {
        UseFacilityApproval = 0x00000001,
        UseUnity = 0x00000002,
        IsROILite = 0x00000004,
        OnHoldPushesDueDate = 0x00000008,
        EnableGatherExternalDoc = 0x00000010,
        FilterDocTypes = 0x00000020,
        StandardizePacketPages = 0x00000040,
        DeleteExternalDocuments = 0x00000080
    }
}
