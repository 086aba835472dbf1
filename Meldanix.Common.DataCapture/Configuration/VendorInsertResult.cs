namespace Meldanix.Common.DataCapture.Configuration
{
    public class VendorInsertResult
    {
    }
}
