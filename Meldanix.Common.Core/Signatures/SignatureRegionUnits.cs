namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// The units of a signature location's edges (regionunits). A location stored or updated
    /// without units is in page units; no source gives the number, so it is 0, the value of
    /// locations stored before the units were kept.
    /// </summary>
    public enum SignatureRegionUnits : long
    {
        PageUnits = 0,
    }
}
