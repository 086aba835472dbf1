/*
 * Extension methods on DatabaseContext that run an IQuery with positional parameters and turn each
 * result row into a typed DataObject through GetDataObject, sometimes placed in a new
 * DataObjectWrapper. The list variants read and convert every row before returning. The enumerable
 * variant returns a deferred projection, so rows are converted only when the caller enumerates.
 * The ExecuteAs variants keep only the first row. Update and Insert unwrap a wrapper and hand its
 * DataObject to the context. The count helpers read a column count from the first row and fall
 * back to 0.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataObjects;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.DataAccess.Extensions
{
    /// <summary>
    /// Provides a set of static methods for querying a <see cref="DatabaseContext"/>.
    /// </summary>
    internal static class DataAccessExtensions
    {
        /// <summary>
        /// Executes the query and returns the query results.
        /// </summary>
        /// <typeparam name="DataObjectT">The type of <see cref="DataObject"/> to create.</typeparam>
        /// <typeparam name="DataObjectWrapperT">The type of <see cref="DataObjectWrapper{DataObjectT}"/> to create.</typeparam>
        /// <param name="dbContext">The database context.</param>
        /// <param name="query">The <see cref="IQuery"/> to execute.</param>
        /// <param name="parameters">Object parameters to pass to the query.</param>
        /// <returns>A list of wrappers, one for each result row.</returns>
        internal static List<DataObjectWrapperT> ExecuteListAs<DataObjectT, DataObjectWrapperT>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where DataObjectT : DataObject
            where DataObjectWrapperT : DataObjectWrapper<DataObjectT>, new()
        {
            // ToList converts and wraps every row before returning, so an empty result gives an
            // empty list rather than null.
            return dbContext.Execute(query, parameters)
                        .Select(
                            ado => new DataObjectWrapperT { DataObject = ado.GetDataObject<DataObjectT>() }
                            ).ToList();
        }

        /// <summary>
        /// Same as ExecuteListAs but returns the bare data objects without wrapping them.
        /// </summary>
        internal static List<DataObjectT> ExecuteList<DataObjectT>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where DataObjectT : DataObject
        {
            return dbContext.Execute(query, parameters)
                        .Select(ado => ado.GetDataObject<DataObjectT>()).ToList();
        }

        /// <summary>
        /// There is no ToList, so wrappers are built only while the caller enumerates, and each new
        /// enumeration runs the projection again and creates new wrapper instances.
        /// </summary>
        internal static IEnumerable<DataObjectWrapperT> ExecuteEnumerableAs<DataObjectT, DataObjectWrapperT>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where DataObjectT : DataObject
            where DataObjectWrapperT : DataObjectWrapper<DataObjectT>, new()
        {
            return dbContext.Execute(query, parameters)
                        .Select(
                            ado => new DataObjectWrapperT { DataObject = ado.GetDataObject<DataObjectT>() }
                            );
        }

        /// <summary>
        /// FirstOrDefault stops after the first element, so later rows are never converted; it
        /// returns null when the query yields no rows.
        /// </summary>
        internal static DataObjectT ExecuteAs<DataObjectT>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where DataObjectT : DataObject
        {
            return dbContext.Execute(query, parameters)
                        .Select(
                            ado => ado.GetDataObject<DataObjectT>()
                            ).FirstOrDefault();
        }

        /// <summary>
        /// Wrapper form of the method above: null when there are no rows, otherwise a new wrapper
        /// around the first row's object.
        /// </summary>
        internal static DataObjectWrapperT ExecuteAs<DataObjectT, DataObjectWrapperT>(this DatabaseContext dbContext, IQuery query, params object[] parameters)
            where DataObjectT : DataObject
            where DataObjectWrapperT : DataObjectWrapper<DataObjectT>, new()
        {
            return dbContext.Execute(query, parameters)
                        .Select(
                            ado => new DataObjectWrapperT { DataObject = ado.GetDataObject<DataObjectT>() }
                            ).FirstOrDefault();
        }
        /// <summary>
        /// Only the wrapped DataObject reaches the context's Update, and its long result is
        /// returned unchanged.
        /// </summary>
        internal static long Update<DataObjectT>(this DatabaseContext dbContext, DataObjectWrapper<DataObjectT> wrapper)
            where DataObjectT : DataObject
        {
            return dbContext.Update(wrapper.DataObject);
        }

        /// <summary>
        /// Passes only the wrapped DataObject to the context's Insert and returns its bool result.
        /// </summary>
        internal static bool Insert<DataObjectT>(this DatabaseContext dbContext, DataObjectWrapper<DataObjectT> wrapper)
            where DataObjectT : DataObject
        {
            return dbContext.Insert(wrapper.DataObject);
        }

        /// <summary>
        /// The ?. and ?? operators together map an empty result to 0; only the first row is read
        /// and any further rows are ignored.
        /// </summary>
        internal static long GetSqlCount(this DatabaseContext dbContext, DatabaseColumn column, IQuery query, params object[] parameters)
        {
            return dbContext.Execute(query, parameters).FirstOrDefault()?.GetSqlCount(column) ?? 0;
        }

        /// <summary>
        /// Same as GetSqlCount, but reads the distinct count of the column from the first row.
        /// </summary>
        internal static long GetSqlDistinctCount(this DatabaseContext dbContext, DatabaseColumn column, IQuery query, params object[] parameters)
        {
            return dbContext.Execute(query, parameters).FirstOrDefault()?.GetSqlDistinctCount(column) ?? 0;
        }
    }
}
