/*
 * Select kinds numbered from one, so the zero default matches no member.
 */
namespace Meldanix.Data.Legacy
{
    internal enum SelectType
    {
        SelectCount = 1,
        SelectMin,
        SelectMax,
        SelectColumns,
        SelectDistinctCount,
        SelectSum
	}
}
