namespace Meldanix.Common.DataCapture
{
    public class ICTrainedTag
    {
    }
}
