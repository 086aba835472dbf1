/*
 * Declares a WorkView class's external ODBC password as a sensitive, encrypted environment value
 * read straight from the rmclass row. IsEvRow serves both as the base-class row filter and as a
 * guard in GetSourceValue, so only classes with flag 8 set in FLAGS yield a value. GetRowId keys
 * rows by CLASSID, and the last two members name the crypto context and the column holding the
 * encryption type.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;
using System;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewClassExternalODBCPassword : Helpers.ConditionalColumnValueDefinition,
                                                   IRowIdentifier,
                                                   Helpers.IEncryptedValue
  {
    private const Int32 ODBCExternal = 8;

    public WorkViewClassExternalODBCPassword()
      : base(EnvironmentValueType.WorkViewClassExternalODBCPassword,
             MigrationItemType.WorkViewClass,
             rmclass.TableName,
             rmclass.Columns.RMEXTODBCPASSWORD,
             IsEvRow)
    {
    }

    private static Boolean IsEvRow(DatabaseRow row)
    {
      // A null row never qualifies, and FlagUtility tests flag 8 against the FLAGS column.
      return row != null && FlagUtility.IsFlagSet(row.GetColumnAsLong(rmclass.Columns.FLAGS), ODBCExternal);
    }

    public override Models.ValueWrapper GetSourceValue(MigrationItemType configType,
                                                       DatabaseRow configItemRow,
                                                       IEnvironmentValueReader valueReader)
    {
      string value = configItemRow.GetColumnAsString(rmclass.Columns.RMEXTODBCPASSWORD);
      // Both conditions must hold: an unflagged class, or a null or empty password, gives NoValue.
      if( IsEvRow(configItemRow) && value.IsNotNullOrEmpty() )
      {
        return new Models.ValueWrapper(value);
      }
      return Models.ValueWrapper.NoValue;
    }

    public Int64 GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmclass.Columns.CLASSID);
    }

    public override Boolean IsSensitiveValue => true;

    public CryptoContext Context => CryptoContext.RMEXTODBCPASSWORD;

    public DatabaseColumn TypeColumn => rmclass.Columns.ENCRYPTIONTYPE;
  }
}
