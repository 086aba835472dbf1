/*
 * Defines an environment value for four export action types: the property value of the action
 * properties row whose property name is DefaultDirectory. The constructor gives the base class the
 * table, the value column and the IsEvRow filter. GetSourceValue applies the same filter to the
 * property rows it fetches by action number. GetRowId keys rows by that action number too.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WfActionPropsExportNetworkLocationDefaultDirectory : Helpers.ConditionalColumnValueDefinition, IRowIdentifier
  {
    /// <summary>
    /// Shared by every instance and passed to the base constructor, so the definition covers
    /// exactly these four action types.
    /// </summary>
    private static readonly MigrationItemType[] _allConfigTypes =
    {
      MigrationItemType.ActionCallExport,
      MigrationItemType.ActionLinkedExport,
      MigrationItemType.ActionQuickExportToFile,
      MigrationItemType.ActionQuickExportUnversioned
    };

    public WfActionPropsExportNetworkLocationDefaultDirectory()
      : base(EnvironmentValueType.WfActionPropsExportNetworkLocationDefaultDirectory,
             _allConfigTypes,
             actionprops.TableName,
             actionprops.Columns.PROPERTYVALUE,
             IsEvRow)
    {
    }

    private static bool IsEvRow(DatabaseRow row)
    {
      // The property name is compared ignoring case, so a row named defaultdirectory also
      // qualifies.
      return row.GetColumnAsString(actionprops.Columns.PROPERTYNAME).EqualsIgnoreCultureIgnoreCase("DefaultDirectory");
    }

    public override Models.ValueWrapper GetSourceValue(MigrationItemType configType,
                                                       DatabaseRow configItemRow,
                                                       IEnvironmentValueReader valueReader)
    {
      long id = configItemRow.GetColumnAsLong(action.Columns.ACTIONNUM);
      // Fetches all property rows of this action by ACTIONNUM and keeps only DefaultDirectory
      // rows, each wrapped with its value.
      var evRows = valueReader.GetRowsFromTable(actionprops.TableName, actionprops.Columns.ACTIONNUM, id)
                              .Where(IsEvRow)
                              .Select(p => new Models.ValueWrapper(p.GetColumnAsString(actionprops.Columns.PROPERTYVALUE)))
                              .ToList();
      // One action with two or more DefaultDirectory rows throws here instead of silently picking
      // one.
      if( evRows.Count > 1 )
      {
        throw new InvalidOperationException("The specified action property had more than one EV value");
      }

      // With zero matching rows SingleOrDefault yields null and the method returns NoValue.
      return evRows.SingleOrDefault() ?? Models.ValueWrapper.NoValue;
    }

    public long GetRowId(TestSystemCreation.TscRowWrapper row)
    {
      return (long)row.GetColumn(actionprops.Columns.ACTIONNUM).GetValue();
    }
  }
}
