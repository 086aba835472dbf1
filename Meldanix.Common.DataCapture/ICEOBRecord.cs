namespace Meldanix.Common.DataCapture
{
    public class ICEOBRecord
    {
    }
}
