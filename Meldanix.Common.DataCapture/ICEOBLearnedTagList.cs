namespace Meldanix.Common.DataCapture
{
    public class ICEOBLearnedTagList
    {
    }
}
