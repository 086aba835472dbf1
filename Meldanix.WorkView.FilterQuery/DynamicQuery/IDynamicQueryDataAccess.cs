using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.WorkView.FilterQuery.DynamicQuery
{
  /// <summary>
  /// Database access used by dynamic queries: building SQL, running it fully or with a cursor, and
  /// counting, for both the main database and ODBC external sources.
  /// </summary>
  public interface IDynamicQueryDataAccess
  {
    /// <summary>
    /// Gets the OnBaseDatabase object for the DataSet for which this DynamicQueryDataAccess is configured with.
    /// </summary>
    /// <returns>OnBaseDatabase object configured for the DataSet.</returns>
    OnBaseDatabase GetDatabase();

    /// <summary>
    /// Executes the constructed query and returns the results.
    /// </summary>
    /// <param name="command">The generic data connection command to execute.</param>
    /// <returns>A list of results.</returns>
    IEnumerable<AggregateDataObject> ExecuteDynamicQuery(IQuery query);

    /// <summary>
    /// Executes the query, limiting the lifetime and memory consumption of IDataConnections.
    /// </summary>
    /// <param name="query">Query to execute to retrieve results.</param>
    /// <returns>An AggregateDataObject representing the query results.</returns>
    IEnumerable<AggregateDataObject> ExecuteCursorDynamicQuery(IQuery query);

    /// <summary>
    /// The count comes back as an aggregate data object rather than as a number.
    /// </summary>
    AggregateDataObject ExecuteDynamicQueryForCount(IQuery query);

    /// <summary>
    /// Constructs the SQL to execute on OnBase database.
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    string GetSQL(IQuery query);

    /// <summary>
    /// Executes a for count query (for known/new issue doc cnt > 0 cases).
    /// </summary>
    /// <param name="whereClause"></param>
    /// <returns></returns>
    long ExecuteForCount_WithoutObjectID(IQuery query, string countAlias, string countAliasInDynamicQuery, bool isParameterSuppressionRequired);

    /// <summary>
    /// Counts by wrapping the query in a subquery and reading the result through the countAlias
    /// column.
    /// </summary>
    long ExecuteForCount_WrapQueryInSubQuery(IQuery query, string countAlias);

    /// <summary>
    /// Executes the constructed SQL for ODBC External sources.
    /// </summary>
    /// <param name="wvClass"></param>
    /// <param name="tableDef"></param>
    /// <param name="whereClause"></param>
    /// <param name="orderClause"></param>
    /// <param name="maxResults"></param>
    /// <param name="externalDatabaseType"></param>
    /// <param name="ObjectIDIsDisplayColumn">Allows the Object ID to be forced in the Select list as the First column</param>
    /// <param name="session"></param>
    /// <returns></returns>
    GenericDataObjectList ExecuteOdbcExternalQuery(IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, long maxResults, DatabaseProvider externalDatabaseType, bool ObjectIDIsDisplayColumn, ISession session = null);

    /// <summary>
    /// Executes a cursoring query against ODBC external sources.
    /// </summary>
    /// <param name="wvClass"></param>
    /// <param name="tableDef"></param>
    /// <param name="whereClause"></param>
    /// <param name="orderClause"></param>
    /// <param name="externalDatabaseType"></param>
    /// <param name="session"></param>
    /// <returns></returns>
    GenericDataObjectList ExecuteCursorOdbcExternalQuery(IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, DatabaseProvider externalDatabaseType, ISession session = null);

    /// <summary>
    /// Counts rows in an external table using only the given where clause.
    /// </summary>
    long ExecuteOdbcExternalQueryForCount(IClass wvClass, TableDefinition tableDef, string whereClause);

    /// <summary>
    /// Reads the column definitions for a table from the schema information table.
    /// </summary>
    ColumnDefinition[] GetColumnDefinitionFromSchemaInformationTable(string tableName);
    /// <summary>
    /// Appends a ColumnDefinition to a StringBuilder.
    /// Encodes the column name and factors in the ColumnType.
    /// </summary>
    /// <param name="builder">The StringBuilder to append the definition.</param>
    /// <param name="columnDef">The ColumnDefinition to encode.</param>
    void AppendColumnToQueryStringBuilder(StringBuilder builder, ColumnDefinition columnDef);
  }
}
