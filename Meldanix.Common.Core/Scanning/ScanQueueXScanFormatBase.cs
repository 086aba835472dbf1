namespace Meldanix.Common.Core.Scanning
{
    public class ScanQueueXScanFormatBase
    {
    }
}
