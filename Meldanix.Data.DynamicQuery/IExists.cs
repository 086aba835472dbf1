using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an exists condition in a where clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IExists {
        /// <summary>
        /// Both take a subquery and lead to the post-where value step.
        /// </summary>
        IDynamicPostWhereValue Exists(ISubQuery query);

        IDynamicPostWhereValue NotExists(ISubQuery query);
    }
}
