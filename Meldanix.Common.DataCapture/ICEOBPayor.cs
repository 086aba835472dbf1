namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayor
    {
    }
}
