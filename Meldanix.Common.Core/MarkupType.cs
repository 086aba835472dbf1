/*
 * Names three markup kinds, implicitly numbered 0, 1 and 2.
 */
namespace Meldanix.Common.Core
{
    public enum MarkupType
    {
        Document,
        Cloud,
        Polygon,
    }
}
