namespace Meldanix.Common.DataCapture
{
    public class StreamedResponse
    {
    }
}
