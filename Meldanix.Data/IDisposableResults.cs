using System;
using System.Collections.Generic;

namespace Meldanix.Data
{
    /// <summary>
    /// Results over a database query.
    /// </summary>
   /// <remarks>
   /// Note that instances of this interface are returned by <see cref="Database.ExecuteForwardOnlyQuery(Meldanix.Data.ISubQuery, Meldanix.Data.StaticQuery.AggregateDataObject, DBLockType, DatabaseLocations)"/>.  These methods specify a locktype parameter, which defaults to <see cref="DBLockType.Plain"/>, but should typically be specified with a different value.
   /// </remarks>
    public interface IDisposableResults : System.Collections.Generic.IEnumerable<StaticQuery.AggregateDataObject>, System.Collections.IEnumerable, System.IDisposable, IEnumerator<StaticQuery.AggregateDataObject>, System.Collections.IEnumerator
    {
        /// <summary>
        /// Indicates whether or not the result enumerator is closed or not.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Number of columns in the returned result.
        /// </summary>
        int FieldCount { get; }

        /// <summary>
        /// Access to the raw underlying data results.
        /// </summary>
        IDataResult DataRecord { get; }

        /// <summary>
        /// Get the result column name by the column ordinal.
        /// </summary>
        /// <param name="ordinal">The column ordinal.</param>
        string GetName(int ordinal);
    }
}
