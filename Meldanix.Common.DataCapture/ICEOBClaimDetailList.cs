namespace Meldanix.Common.DataCapture
{
    public class ICEOBClaimDetailList
    {
    }
}
