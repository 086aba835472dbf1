/*
 * Names three kinds of join: inner, left outer and right outer.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal enum JoinType
    {
        Inner,
        LeftOuter,
        RightOuter
    }
}
