namespace Meldanix.Common.DataCapture
{
    public class ICAPVendorIdentifier
    {
    }
}
