/*
 * Declares a WorkView class's linked server database name as an environment value held in the
 * rmclass LINKEDSERVERDBNAME column. The value is read by the base class, and GetRowId keys rows
 * by CLASSID.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewLinkedServerDBName : Helpers.ConditionalColumnValueDefinition, IRowIdentifier
  {
    private const int LinkedExternal = 16;

    public WorkViewLinkedServerDBName()
      : base(EnvironmentValueType.WorkViewLinkedServerDBName,
             MigrationItemType.WorkViewClass,
             rmclass.TableName,
             rmclass.Columns.LINKEDSERVERDBNAME,
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // A null row, or one whose FLAGS value lacks flag 16, is not an environment-value row.
      return row != null && FlagUtility.IsFlagSet(row.GetColumnAsLong(rmclass.Columns.FLAGS), LinkedExternal);
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return row.Data.GetValueAsLong(rmclass.Columns.CLASSID);
    }
  }
}
