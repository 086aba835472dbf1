namespace Meldanix.Common.DataCapture.Configuration
{
    public class ICAPScanQueueConfiguration
    {
    }
}
