namespace Meldanix.Common.DataCapture
{
    public class ICEOBClaimList
    {
    }
}
