namespace Meldanix.Common.DataCapture
{
    public class VendorImportStatistics
    {
    }
}
