/*
 * Declares the WorkviewDatasetsLinkedServerName environment value: a dataset's linked server name
 * stored in rmexternaldatasetinfo. GetSourceValue reads DATASETID from the dataset row it is
 * given, looks up the single external-info row with that id, and returns its linked server name.
 * GetRowId keys rows by the same DATASETID.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkviewDatasetsValueDefinition : Helpers.ConditionalColumnValueDefinition, IRowIdentifier
  {
    public WorkviewDatasetsValueDefinition()
      : base(EnvironmentValueType.WorkviewDatasetsLinkedServerName,
             MigrationItemType.Dataset,
             rmexternaldatasetinfo.TableName,
             "linkedservername",
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // A row qualifies only when its linked server name is a non-empty string, and a null row
      // never qualifies.
      return row != null && row.GetColumnAsString(rmexternaldatasetinfo.Columns.LINKEDSERVERNAME).IsNotNullOrEmpty();
    }

    public override Models.ValueWrapper GetSourceValue(MigrationItemType configType,
                                                       DatabaseRow configItemRow,
                                                       IEnvironmentValueReader valueReader)
    {
      long id = configItemRow.GetColumnAsLong(rmdataset.Columns.DATASETID);
      // The lookup must yield exactly one row and that row must pass IsEvRow; otherwise, for
      // example when the dataset has no external-info row, NoValue is returned.
      if( valueReader.TryGetSingleRow(rmexternaldatasetinfo.TableName, rmexternaldatasetinfo.Columns.DATASETID, id, out var row)
          && IsEvRow(row) )
      {
        return new Models.ValueWrapper(row.GetColumnAsString(rmexternaldatasetinfo.Columns.LINKEDSERVERNAME));
      }
      return Models.ValueWrapper.NoValue;
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmexternaldatasetinfo.Columns.DATASETID);
    }
  }
}
