namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Online is 0 and so the default; Offline is 1.
    /// </summary>
    public enum DocumentAvailabilityType
    {
        Online,
        Offline
    }
}
