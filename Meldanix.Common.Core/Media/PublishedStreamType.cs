/*
 * Declares no members, so its only value without a cast is 0.
 */
namespace Meldanix.Common.Core.Media
{
    public enum PublishedStreamType
    {

    }
}
