namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Creates the RightFax COM server object a RightFaxServer wraps (a seam for tests).
    /// </summary>
    internal interface IFaxServerFactory
    {
        RFCOMAPILib.FaxServer GetFaxServer();
    }
}
