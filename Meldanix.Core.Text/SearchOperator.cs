/*
 * Comparison operators for a search term, with a long underlying type.
 */
namespace Meldanix.Core.Text
{
    internal enum SearchOperator : long
    {
        LessThan = 0x0,
        LessThanEqual = 0x1,
        GreaterThan = 0x2,
        GreaterThanEqual = 0x3,
        Equal = 0x4
    }
}
