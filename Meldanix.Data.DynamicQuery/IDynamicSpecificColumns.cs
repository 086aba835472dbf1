using System.ComponentModel;

using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for specifically selecting columns of data from the database and optionally altering the
    /// FROM clause.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public interface IDynamicSpecificColumns {
        /// <summary>
        /// Alias is optional; when it is null no alias is given.
        /// </summary>
        IEndSelect From<T>(string @alias = null) where T : DataObject, new();

        IEndSelect From(DataObject dataObject, string @alias = null);

        /// <summary>
        /// Selecting from a query requires an alias.
        /// </summary>
        IEndSelect From( StaticQuery.IQuery query, string tableAlias );
    }
}
