/*
 * Declares a WorkView dataset's external ODBC password as a sensitive, encrypted environment value
 * stored in rmexternaldatasetinfo. GetSourceValue takes DATASETID from the dataset row it is given
 * and fetches the single matching external-info row. It returns that row's password only when
 * IsEvRow accepts the row. GetRowId keys rows by the same DATASETID, and the last two members name
 * the crypto context and the encryption type column.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkviewDatasetsExternalODBCPassword : Helpers.ConditionalColumnValueDefinition,
                                                      IRowIdentifier,
                                                      Helpers.IEncryptedValue
  {
    public WorkviewDatasetsExternalODBCPassword()
      : base(EnvironmentValueType.WorkviewDatasetsExternalODBCPassword,
             MigrationItemType.Dataset,
             rmexternaldatasetinfo.TableName,
             "rmextodbcpassword",
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // A row qualifies only when its password column holds a non-empty string, and a null row
      // never qualifies.
      return row != null && row.GetColumnAsString(rmexternaldatasetinfo.Columns.RMEXTODBCPASSWORD).IsNotNullOrEmpty();
    }

    public override Models.ValueWrapper GetSourceValue(MigrationItemType configType,
                                                       DatabaseRow configItemRow,
                                                       IEnvironmentValueReader valueReader)
    {
      long id = configItemRow.GetColumnAsLong(rmdataset.Columns.DATASETID);
      // With no single matching row, or an empty password, the result is NoValue. The password
      // comes from the external-info row, never from the dataset row passed in.
      if( valueReader.TryGetSingleRow(rmexternaldatasetinfo.TableName, rmexternaldatasetinfo.Columns.DATASETID, id, out var row) && IsEvRow(row) )
      {
        return new Models.ValueWrapper(row.GetColumnAsString(rmexternaldatasetinfo.Columns.RMEXTODBCPASSWORD));
      }
      return Models.ValueWrapper.NoValue;
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmexternaldatasetinfo.Columns.DATASETID);
    }

    public override bool IsSensitiveValue => true;

    public CryptoContext Context => CryptoContext.RMEXTERNALDATASETODBCPASSWORD;

    public DatabaseColumn TypeColumn => rmexternaldatasetinfo.Columns.ENCRYPTIONTYPE;
  }
}
