namespace Meldanix.Common.DataCapture
{
    public class ICLearnedTag
    {
    }
}
