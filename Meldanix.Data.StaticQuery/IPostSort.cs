using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows an ORDER BY column: another sort column or the end of the query.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPostSort : ISortOrder, IEndOfQuery
    {
    }
}
