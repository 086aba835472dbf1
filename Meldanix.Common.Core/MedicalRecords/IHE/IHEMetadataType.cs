namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Limited is 0 and so the default; Full is 1.
    /// </summary>
    public enum IHEMetadataType
    {
        Limited,
        Full
    }
}
