namespace Meldanix.Common.DataCapture.Client
{
    public class ChosenVendorInformation
    {
    }
}
