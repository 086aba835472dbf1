using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows the opening of a WHERE scope: its first condition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhereBeginScope : IWhereColumn<IWhereOperator>
    {
    }
}
