namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Endpoint kinds; Registry is 0, so an unset EndPointType reads Registry.
    /// </summary>
    public enum IHEEndPointType
    {
        Registry,
        Recipient,
        Xds,
        DISPLAY,
        CCDADISPLAY
    }
}
