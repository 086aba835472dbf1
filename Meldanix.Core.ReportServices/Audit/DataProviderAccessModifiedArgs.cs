/*
 * Builds the audit message for a change to a user's or user group's access to a data provider. The
 * record holds the provider id, the affected user or group number, a type value where non-zero
 * means group, and optionally the changed column with its new value. DataProviderLogAuditEntry.Log
 * reads its action kind and user fields and calls GetFormattedMessage with the server log locale.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  public class DataProviderAccessModifiedArgs : DataProviderArgs
  {
    public DataProviderAccessModifiedArgs(long dataProviderID, long usernum,
                                          long usertype, string columnName = null,
                                          object columnValue = null)
      : base(dataProviderID)
    {
      UserNum = usernum;
      UserType = usertype;
      ColumnName = columnName;
      ColumnValue = columnValue;
    }

    public long UserNum { get; set; }
    public long UserType { get; set; }
    public string ColumnName { get; set; }
    public object ColumnValue { get; set; }
    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.ACCESS_MODIFIED; } }

    /// <summary>
    /// Picks one of three message shapes. A column-specific message needs both ColumnName and
    /// ColumnValue to be non-null; if either is null, the generic message naming only UserNum is
    /// used. In every shape, UserType 0 selects user wording and any other value selects group
    /// wording.
    /// </summary>
    public override string GetFormattedMessage(CultureInfo culture)
    {
      if (ColumnName != null && ColumnValue != null)
      {
        if (ColumnName == "flags")
        {
          // For the "flags" column, ColumnValue is unboxed to DataProviderXUserFlags, so it must
          // hold that enum or its underlying integer type, or the cast throws. A value with
          // EXECUTE_ONLY set reads as execute-only; every other value, including no flags at all,
          // reads as full control.
          string userAccessString = FlagUtility.IsFlagSet((DataProviderXUserFlags) ColumnValue, DataProviderXUserFlags.EXECUTE_ONLY) ? Strings.GetString(StringResources.STR_RS_EXECUTE_ONLY)
                                                                                                                                     : Strings.GetString(StringResources.STR_RS_FULL_CONTROL);

          return (UserType != 0) ? Strings.GetString(StringResources.STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USERGROUP, culture, UserNum, userAccessString)
                                  : Strings.GetString(StringResources.STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USER, culture, UserNum, userAccessString);
        }

        // Any other column is reported with its name and its raw value, formatted by the localized
        // template.
        return (UserType != 0) ? Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_MODIFIED_ACCESS_RIGHTS_FOR_USERGROUP_WITH_COLUMN, culture, UserNum, ColumnName, ColumnValue)
                                : Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_MODIFIED_ACCESS_RIGHTS_FOR_USER_WITH_COLUMN, culture, UserNum, ColumnName, ColumnValue);
      }

      return (UserType != 0) ? Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_MODIFIED_ACCESS_RIGHTS_FOR_USERGROUP, culture, UserNum)
                              : Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_MODIFIED_ACCESS_RIGHTS_FOR_USER, culture, UserNum);
    }
  }
}
