/*
 * Parses a one-based page range string into a page range set.
 */
namespace Meldanix.Providers
{
    public interface IPageRangeSetProvider
    {
        IPageRangeSet FromOneBasedString(string range);
    }
}
