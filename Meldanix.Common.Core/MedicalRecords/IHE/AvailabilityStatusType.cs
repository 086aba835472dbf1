namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Two availability statuses; Approved is 0 and so the default.
    /// </summary>
    public enum AvailabilityStatusType
    {
        Approved,
        Deprecated
    }
}
