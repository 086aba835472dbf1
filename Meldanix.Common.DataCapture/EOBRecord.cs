namespace Meldanix.Common.DataCapture
{
    public class EOBRecord
    {
    }
}
