namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Creates RightFax's COM server object.
    /// </summary>
    internal class FaxServerFactory : IFaxServerFactory
    {
        public RFCOMAPILib.FaxServer GetFaxServer()
        {
            return new RFCOMAPILib.FaxServerClass();
        }
    }
}
