namespace Meldanix.Common.DataCapture
{
    public class EOBClaim
    {
    }
}
