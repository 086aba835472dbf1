using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for another column in a query
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public interface IDynamicColumnReference {
        /// <summary>
        /// In addition to the obvious implementations for the static query, the tablealias may reference virtual tables if such exist
        /// </summary>
        IDynamicPostWhereValue Column(DatabaseColumn column);
        /// <summary>
        /// The alias chooses which table in the query supplies the column, including virtual
        /// tables.
        /// </summary>
        IDynamicPostWhereValue Column(string tableAlias, DatabaseColumn column);
    }
}
