namespace Meldanix.Common.DataCapture
{
    public class ICCaptureConfiguration
    {
    }
}
