namespace Meldanix.Common.DataCapture
{
    public class ICAPVendor
    {
    }
}
