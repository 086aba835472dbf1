using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows a GROUP BY column: another group column, HAVING, ORDER BY or the end of the query.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPostGroupBy : IGroupByClause, IHavingClause
    {
    }
}
