using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a column in a where clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereColumn<TInterface> : IExists {
        TInterface Column(DatabaseColumn name);

        TInterface Column(string tableAlias, DatabaseColumn name);

        /// <summary>
        /// Caps the number of rows returned and ends the where clause.
        /// </summary>
        IEndWhere MAXROWCOUNT( int rowCount );
    }
}
