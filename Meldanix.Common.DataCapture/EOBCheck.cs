namespace Meldanix.Common.DataCapture
{
    public class EOBCheck
    {
    }
}
