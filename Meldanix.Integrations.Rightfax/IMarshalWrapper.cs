namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Releases the RightFax COM objects the connector is done with (a seam for tests).
    /// </summary>
    internal interface IMarshalWrapper
    {
        int ReleaseComObject(object comObject);
    }
}
