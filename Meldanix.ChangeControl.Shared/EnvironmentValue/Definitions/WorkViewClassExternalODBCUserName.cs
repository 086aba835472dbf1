/*
 * Declares a WorkView class's external ODBC user name as an environment value held in the rmclass
 * RMEXTODBCUSERNAME column. The value is read by the base class, and GetRowId keys rows by
 * CLASSID.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewClassExternalODBCUserName : Helpers.ConditionalColumnValueDefinition, IRowIdentifier
  {
    private const int ODBCExternal = 8;

    public WorkViewClassExternalODBCUserName()
      : base(EnvironmentValueType.WorkViewClassExternalODBCUserName,
             MigrationItemType.WorkViewClass,
             rmclass.TableName,
             rmclass.Columns.RMEXTODBCUSERNAME,
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // A null row, or one whose FLAGS value lacks flag 8, is not an environment-value row.
      return row != null && FlagUtility.IsFlagSet(row.GetColumnAsLong(rmclass.Columns.FLAGS), ODBCExternal);
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmclass.Columns.CLASSID);
    }
  }
}
