namespace Meldanix.Common.Core.Adapters
{
    public class KeysetValueSkeletonList
    {
    }
}
