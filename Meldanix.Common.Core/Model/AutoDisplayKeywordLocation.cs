/*
 * Placement of auto-display keywords, which AutoDisplayKeywordsModel stores as a long; it declares
 * no members.
 */
namespace Meldanix.Common.Core.Model
{
    public enum AutoDisplayKeywordLocation
    {

    }
}
