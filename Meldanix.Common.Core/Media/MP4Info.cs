namespace Meldanix.Common.Core.Media
{
    public class MP4Info
    {
    }
}
