namespace Meldanix.Common.DataCapture
{
    public class OCRLog
    {
    }
}
