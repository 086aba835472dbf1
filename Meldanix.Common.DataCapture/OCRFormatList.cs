namespace Meldanix.Common.DataCapture
{
    public class OCRFormatList
    {
    }
}
