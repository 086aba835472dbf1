namespace Meldanix.Common.Core.Media
{
    public class MediaPublisher
    {
    }
}
