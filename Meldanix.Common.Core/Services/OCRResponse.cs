namespace Meldanix.Common.Core.Services
{
    public class OCRResponse
    {
    }
}
