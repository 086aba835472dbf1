namespace Meldanix.Common.DataCapture
{
    public class ICEOBPayorIdentifier
    {
    }
}
