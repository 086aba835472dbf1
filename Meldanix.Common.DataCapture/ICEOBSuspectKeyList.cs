namespace Meldanix.Common.DataCapture
{
    public class ICEOBSuspectKeyList
    {
    }
}
