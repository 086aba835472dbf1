namespace Meldanix.Common.DataCapture
{
    public class EOBClaimDetail
    {
    }
}
