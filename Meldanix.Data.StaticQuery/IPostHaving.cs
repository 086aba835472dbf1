using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows a completed HAVING condition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPostHaving : IHavingConnector, ISubQuery
    {
    }
}
