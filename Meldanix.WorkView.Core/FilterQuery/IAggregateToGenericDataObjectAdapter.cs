using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.FilterQuery
{
    /// <summary>
    /// This is an adapter to allow a single class implementations for the two AggregateToGenericDataObjectAdapter interfaces.
    /// As time goes on we have plans to completely remove the legacy soultion and this should be a temporary solution.
    /// </summary>
    internal interface IAggregateToGenericDataObjectAdapter
    {
        /// <summary>
        /// Use only for non-grid queries
        ///
        /// Converts an AggregateDataObject to a Generic Data Object.
        /// </summary>
        /// <param name="wvDynamicQuery">WorkView Dynamic Query</param>
        /// <param name="tableDef">Table definition with the query columns</param>
        /// <param name="rowNum">The row number</param>
        /// <returns>A Generic Data Object with the values retrieved from an AggregateDataObject type</returns>
        Dictionary<string, object> AggregateToGenericDataObject(IDynamicQueryBase wvDynamicQuery, TableDefinition tableDef, int rowNum);

        /// <summary>
        /// Converts AggregateDataObjects to a list of Generic Data Objects.
        /// </summary>
        /// <param name="dataObjectHelper"></param>
        /// <param name="agdoList">The list of Aggregate Data Objects that need to be converted.</param>
        /// <param name="wvDynamicQuery">WorkView Dynamic Query</param>
        /// <returns></returns>
        IList<Dictionary<string, object>> AggregateToGenericDataObjectList(IDataObjectHelper dataObjectHelper, IEnumerable<AggregateDataObject> agdoList, IDynamicQueryBase wvDynamicQuery);

        /// <summary>
        /// Creates a table definition based of off the dynamic query.
        /// </summary>
        /// <param name="dataObjectHelper"></param>
        /// <param name="wvDynamicQuery">WorkView Dynamic Query</param>
        /// <returns>A table definition based off the query columns.</returns>
        TableDefinition InitTableDefinition(IDataObjectHelper dataObjectHelper, IDynamicQueryBase wvDynamicQuery);
    }
}
