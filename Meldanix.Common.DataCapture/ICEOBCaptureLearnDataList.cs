namespace Meldanix.Common.DataCapture
{
    public class ICEOBCaptureLearnDataList
    {
    }
}
