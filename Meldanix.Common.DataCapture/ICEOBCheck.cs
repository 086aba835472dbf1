namespace Meldanix.Common.DataCapture
{
    public class ICEOBCheck
    {
    }
}
