namespace Meldanix.Common.DataCapture
{
    public class AsyncResponse<T>
    {
    }
}
