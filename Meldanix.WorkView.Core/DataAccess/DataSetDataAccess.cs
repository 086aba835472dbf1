/*
 * Loads data sets and their values for a data source. GetDataSets joins each rmdataset row with
 * its optional external info. GetDataSetValues reads the stored values grouped by data set and in
 * sequence order. GetExternalDataSetValues reads values live from an external table instead of
 * from stored rows. With the Linked flag, it builds a dynamic query through CreateTableObject and
 * runs it on the data source's own connection. Otherwise, it builds SQL text and runs it over an
 * ODBC connection from the external data manager service. Both paths number the values from 1 and
 * log progress through a session logging helper.
 */
using Meldanix.Common;
using Select = Meldanix.Data.StaticQuery.Select;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.DataAccess.Utils;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using System;
using System.Collections.Generic;
using System.Data;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.WorkView.Core.DataAccess
{
  class DataSetDataAccess : DataAccessBase, IDataSetDataAccess, IDataSetValueDataAccess
	{
    #region Data Object Query Members
    private readonly IDataObjectHelper _dataObjectHelper;

    /// <summary>
    /// A left outer join keeps data sets that have no external info row. The external part then
    /// comes from the join's unmatched side.
    /// </summary>
    private readonly IQuery _queryAllDataSets = Select
                .Columns(rmdataset.Columns.All, rmexternaldatasetinfo.Columns.All)
                .From<rmdataset>()
                .LeftOuterJoin<rmexternaldatasetinfo>().On.Column(rmdataset.Columns.DATASETID).Equals.Column(rmexternaldatasetinfo.Columns.DATASETID)
                .EndQuery;

    /// <summary>
    /// Ordering by DATASETID then SEQUENCEID keeps each set's values together and in sequence.
    /// </summary>
    private readonly IQuery _queryAllDataSetValues = Select
                .Columns(rmdatasetvalue.Columns.All)
                .From<rmdatasetvalue>()
                .OrderAscendingBy.Column(rmdatasetvalue.Columns.DATASETID)
                .OrderAscendingBy.Column(rmdatasetvalue.Columns.SEQUENCEID)
                .EndQuery;

    public DataSetDataAccess(IDataObjectHelper dataObjectHelper)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
      _dataObjectHelper = dataObjectHelper;
    }

    #endregion

    public ICoreObjectList<IDataSet> GetDataSets(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      CoreObjectList<IDataSet> dataSets = new CoreObjectList<IDataSet>();

      var dc = GetNewDatabaseContext(dataSourceName);

      IEnumerable<AggregateDataObject> rmDataObjects = dc.Execute(_queryAllDataSets);

      foreach (var rmDataSet in rmDataObjects)
      {
        dataSets.Add(new DataSet(dataSourceName,
                                 rmDataSet.GetDataObject<rmdataset>(),
                                 rmDataSet.GetDataObject<rmexternaldatasetinfo>(),
                                 _dataObjectHelper));
      }

      return dataSets;
    }

    public ICoreObjectList<IDataSetValue> GetDataSetValues(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      CoreObjectList<IDataSetValue> dataSetValues = new CoreObjectList<IDataSetValue>();

      var dc = GetNewDatabaseContext(dataSourceName);

      IEnumerable<AggregateDataObject> rmDataObjects = dc.Execute(_queryAllDataSetValues);

      foreach (var rmDataSetValue in rmDataObjects)
      {
        dataSetValues.Add(new DataSetValue(rmDataSetValue.GetDataObject<rmdatasetvalue>()));
      }

      return dataSetValues;
    }

    /// <summary>
    /// Get external dataset values for external datas
    /// </summary>
    public ICoreObjectList<IDataSetValue> GetExternalDataSetValues(
            string dataSourceName,
            string dataSetName,
            long dataSetID,
            DataSetFlags flags,
            string extTableName,
            string extColumnName,
            string linkedServerName = null,
            string linkedServerDBName = null,            
            string odbcSourceName = null,
            string odbcUserName = null,
            string plainTextPassword = null)
    {
      // These four strings are rejected only when null or empty. The linked server parameters are
      // used only on the Linked path, and the ODBC parameters only on the other path.
      Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
      Guard.StringIsNotNullOrEmpty(dataSetName, nameof(dataSetName));
      Guard.StringIsNotNullOrEmpty(extTableName, nameof(extTableName));
      Guard.StringIsNotNullOrEmpty(extColumnName, nameof(extColumnName));

      var loggingHelper = _dataObjectHelper.GetLoggingHelper(dataSourceName, SessionLoggingType.EXTERNALDATASET);

      CoreObjectList<IDataSetValue> dataSetValues = new CoreObjectList<IDataSetValue>();

      // The Linked flag alone chooses the path. The ordering flags are read separately inside each
      // branch.
      if (flags.HasFlag(DataSetFlags.Linked))
      {  //Resolve linked external dataset values via direct SQL                   
         
        // The start message is written at ERROR level and only when the helper's level is at least
        // that value.
        if (loggingHelper.LoggingLevel >= (int)SessionLoggingLevel.ERROR)
        {
          loggingHelper.WriteToAll((int)SessionLoggingLevel.ERROR, string.Format("Resolving linked external dataset values for dataset {0} (#{1})", dataSetName, dataSetID));
        }

        string fqServerName = string.Empty;
        // The comparison ignores case. For "(local)" the server name stays empty, so the table is
        // not server-qualified. Any other name is bracketed with each "]" doubled, so SRV]1
        // becomes [SRV]]1].
        if (string.Compare(linkedServerName, "(local)", true) != 0)
        {
          fqServerName = "[" + linkedServerName?.Replace("]", "]]") + "]";
        }

        string escapedLinkedServerDBName = _dataObjectHelper.LegacyWorkView.WorkViewUtilities_EscapeDBNamePartsIfNecessary(linkedServerDBName);

        // On Oracle, the first row of global_name gives the current database name, and the loop
        // stops after that row.
        if (Meldanix.Data.Database.DatabasePropertiesCache.GetDatabaseProvider(dataSourceName) == DatabaseProvider.Oracle)
        {
          //linked external datasets don't make sense for Oracle; because we only support local database
          string currentDBName = string.Empty;
          string scriptToGetDBName = "select global_name from global_name";
          using (IDataReader reader = DatabaseProfileHelper.ExecuteReader(dataSourceName, scriptToGetDBName))
          {
            while (reader.Read())
            {
              currentDBName = Convert.ToString(reader.GetValue(0));
              break;
            }
          }

          // An empty linked database name passes. A non-empty one must match the current name,
          // ignoring case, or the call throws before any query is run.
          if (StringUtils.IsNotNullOrEmpty(escapedLinkedServerDBName)
            && !currentDBName.Equals(escapedLinkedServerDBName, StringComparison.CurrentCultureIgnoreCase))
          {
            throw new Exception("Oracle external datasets only work with a local database, your local database name is " + currentDBName + " please reconfigure it.");
          }         
        }

        // The table object declares a single Text column named after extColumnName, which is the
        // only column selected below.
        var dynEXObj = CreateTableObject(extTableName, extColumnName, fqServerName, escapedLinkedServerDBName);

        var extDataCol = DatabaseColumn.Create(extColumnName, dynEXObj.TableDefinition);

        var cols = new DatabaseColumn[] { extDataCol };

        var query = new DynamicQuery();

        // AscendingOrder is tested first, so it wins if both order flags are set. The ordered
        // forms use DISTINCT, while the unordered form keeps duplicates in database order.
        if (flags.HasFlag(DataSetFlags.AscendingOrder))
        {
          query.Add(Meldanix.Data.DynamicQuery.Select.Distinct
                      .Columns(cols)
                      .From(dynEXObj).End);
          query.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(extDataCol).End);
        }
        else if (flags.HasFlag(DataSetFlags.DescendingOrder))
        {
          query.Add(Meldanix.Data.DynamicQuery.Select.Distinct
                      .Columns(cols)
                      .From(dynEXObj).End);
          query.Add(Meldanix.Data.DynamicQuery.Order.DescendingBy.Column(extDataCol).End);
        }
        else
        {
          query.Add(Meldanix.Data.DynamicQuery.Select
                      .Columns(cols)
                      .From(dynEXObj).End);
        }

        // The compiled query is kept so the debug log below can print the same SQL.
        var staticQuery = query.Compile();

        var dc = GetNewDatabaseContext(dataSourceName);
        // The timer starts before execution, so the logged time includes reading every row.
        var startTime = System.DateTime.Now;
        using (IDisposableResults rs = dc.ExecuteDataReader(staticQuery))
        {
          // seq is incremented before use, so three rows get ids and sequences 1, 2 and 3. These
          // numbers are generated here, not read from stored rows.
          int seq = 0;
          while (rs.MoveNext())
          {
            // Convert.ToString turns a DBNull value into an empty string before trimming.
            var value = rs.DataRecord.GetValue(0);
            seq++;
            var rmv = new rmdatasetvalue()
            {
              dsvalueid = seq,
              datasetid = dataSetID,
              sequenceid = seq,
              datavalue = Convert.ToString(value).Trim()
            };
            dataSetValues.Add(new DataSetValue(rmv));
          }
        }
        if (loggingHelper.LoggingLevel >= (int)SessionLoggingLevel.DEBUG)
        {
          // Parameterization is suppressed only after the query has run, so that the debug string
          // shows values inline.
          staticQuery.SuppressParameterization = true;
          string debugSQL = staticQuery.GetDebugString(DatabasePropertiesCache.GetDatabaseProperties(dataSourceName));
          loggingHelper.WriteToAll((int)SessionLoggingLevel.DEBUG, string.Format("Retrieved {0} value in {1} ms via SQL: {2}",
                                                                  dataSetValues.Count,
                                                                  (DateTime.Now - startTime).TotalMilliseconds,
                                                                  debugSQL));
        }
      }
      else
      {  //Resolve unlinked ODBC external dataset values via direct SQL/ODBC                  
        // The ODBC path logs its start message under the same rule as the Linked path.
        if (loggingHelper.LoggingLevel >= (int)SessionLoggingLevel.ERROR)
        {
          loggingHelper.WriteToAll((int)SessionLoggingLevel.ERROR, string.Format("Resolving ODBC external dataset values for dataset {0} (#{1})", dataSetName, dataSetID));
        }

        string sql = string.Empty;
        // The same ordering rules apply as on the Linked path: ascending wins, and only the
        // ordered forms use distinct.
        if (flags.HasFlag(DataSetFlags.AscendingOrder))
        {
          sql = "Select distinct(" + extColumnName + ") from " + extTableName + " order by " + extColumnName + " asc";
        }
        else if (flags.HasFlag(DataSetFlags.DescendingOrder))
        {
          sql = "Select distinct(" + extColumnName + ") from " + extTableName + " order by " + extColumnName + " desc";
        }
        else
        {
          sql = "Select " + extColumnName + " from " + extTableName;
        }
        var startTime = System.DateTime.Now;
        // The connection is built from the ODBC source name and credentials, and the using block
        // disposes it after reading.
        using (IDbConnection connection = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateOdbcConnectionForExternalDataSource(odbcSourceName, odbcUserName, plainTextPassword))
        {
          connection.Open();
          using (IDbCommand command = connection.CreateCommand())
          {
            command.CommandType = CommandType.Text;
            command.CommandText = sql;

            using (IDataReader reader = command.ExecuteReader())
            {
              int seq = 0;
              while (reader.Read())
              {
                string value = string.Empty;
                // A null cell becomes an empty string, matching the Linked path.
                if (!reader.IsDBNull(0))
                {
                  value = reader.GetValue(0).ToString().Trim();
                }
                seq++;
                var rmv = new rmdatasetvalue()
                {
                  dsvalueid = seq,
                  datasetid = dataSetID,
                  sequenceid = seq,
                  datavalue = Convert.ToString(value).Trim()
                };
                dataSetValues.Add(new DataSetValue(rmv));
              }
            }
          }
        }
        // The logged SQL is the exact text sent over ODBC.
        if (loggingHelper.LoggingLevel >= (int)SessionLoggingLevel.DEBUG)
        {
          loggingHelper.WriteToAll((int)SessionLoggingLevel.DEBUG, string.Format("Retrieved {0} value in {1} ms via SQL: {2}",
                                                                   dataSetValues.Count,
                                                                   (DateTime.Now - startTime).TotalMilliseconds,
                                                                   sql));
        }
      }
      return dataSetValues;
    }

    /// <summary>
    /// Wraps the external table name, its one Text column and the optional server and database
    /// qualifiers into a DynamicExternalObject for the dynamic query.
    /// </summary>
    private DynamicExternalObject CreateTableObject(
                 string extTableName,
                 string extColumnName,
                 string serverName,
                 string escapedLinkedServerDBName)
    {
      List<Tuple<String, DataType>> extTableColumns = new List<Tuple<String, DataType>>()
      {
        Tuple.Create(extColumnName, DataType.Text)
      };
      return new DynamicExternalObject(extTableName, extTableColumns, serverName, escapedLinkedServerDBName);
    }
  }
}
