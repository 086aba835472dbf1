using System.Collections.Generic;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data
{
    /// <summary>
    /// The queries a <see cref="DatabaseContext"/> runs against its data source, for callers that
    /// hold the context by its interface.
    /// </summary>
    public interface IDatabaseContext
    {
        /// <summary>
        /// Runs a select query with the values of its placeholders, in order.
        /// </summary>
        IEnumerable<AggregateDataObject> Execute(IQuery query, params object[] parameters);

        /// <summary>
        /// Runs an insert, update or delete query with the values of its placeholders, in order;
        /// returns the number of rows it changed.
        /// </summary>
        long Execute(IModifierQuery query, params object[] parameters);

        /// <summary>
        /// Counts the rows a select query returns.
        /// </summary>
        long ExecuteCount(IQuery query, params object[] parameters);

        /// <summary>
        /// Inserts the data object's values into its table; with failOnConstraintViolation false, a
        /// row that breaks a unique constraint gives false instead of an exception.
        /// </summary>
        bool Insert<T>(T dataObject, bool overrideMaxNumKey = false, bool failOnConstraintViolation = true) where T : DataObject;
    }
}
