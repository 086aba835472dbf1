/*
 * Declares a WorkView dataset's external ODBC source name as an environment value stored in
 * rmexternaldatasetinfo. GetSourceValue reads DATASETID from the dataset row it is given, looks up
 * the single external-info row with that id, and returns its source name. GetRowId keys rows by
 * the same DATASETID.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkviewDatasetsExternalODBCSourceName : Helpers.ConditionalColumnValueDefinition, IRowIdentifier
  {
    public WorkviewDatasetsExternalODBCSourceName()
      : base(EnvironmentValueType.WorkviewDatasetsExternalODBCSourceName,
             MigrationItemType.Dataset,
             rmexternaldatasetinfo.TableName,
             "rmextodbcsourcename",
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // A row qualifies only when its source name is a non-empty string, and a null row never
      // qualifies.
      return row != null && row.GetColumnAsString(rmexternaldatasetinfo.Columns.RMEXTODBCSOURCENAME).IsNotNullOrEmpty();
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmexternaldatasetinfo.Columns.DATASETID);
    }

    public override Models.ValueWrapper GetSourceValue(MigrationItemType configType,
                                                       DatabaseRow configItemRow,
                                                       IEnvironmentValueReader valueReader)
    {
      long id = configItemRow.GetColumnAsLong(rmdataset.Columns.DATASETID);
      // The lookup must yield exactly one row and that row must pass IsEvRow; otherwise, for
      // example when the dataset has no external-info row, NoValue is returned.
      if( valueReader.TryGetSingleRow(rmexternaldatasetinfo.TableName, rmexternaldatasetinfo.Columns.DATASETID, id, out var row) && IsEvRow(row) )
      {
        return new Models.ValueWrapper(row.GetColumnAsString(rmexternaldatasetinfo.Columns.RMEXTODBCSOURCENAME));
      }
      return Models.ValueWrapper.NoValue;
    }
  }
}
