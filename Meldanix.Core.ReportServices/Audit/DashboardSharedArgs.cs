/*
 * Audit entry for granting a user or a user group access to a dashboard. UserType chooses the
 * wording: zero selects the single-user message and any other value selects the user-group
 * message. When ColumnName and ColumnValue are both set, the message also describes the column.
 * For "roletype" it shows an access level, for "flags" a list of extra permissions, and for any
 * other column the raw column name and value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Common.Core.ReportServices.Flags;

namespace Meldanix.Core.ReportServices.Audit
{
    public class DashboardSharedArgs : DashboardConfigurationLogArgs
    {
        public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardShared;

        public long UserType { get; set; }

        public long UserNum { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// Must hold an ItemAccessLevel when ColumnName is "roletype" and an ItemXUserFlags when it
        /// is "flags", because the formatter casts it to those types and a boxed value of another
        /// type fails the cast.
        /// </summary>
        public object ColumnValue { get; set; }

        public DashboardSharedArgs(long dashboardID, long usernum, long usertype, string columnName = null, object columnValue = null)
            : base(dashboardID)
        {
            UserType = usertype;
            UserNum = usernum;
            ColumnName = columnName;
            ColumnValue = columnValue;
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            // If either column field is null, only the share itself is logged, with no column
            // detail.
            if (ColumnName != null && ColumnValue != null)
            {
                switch (ColumnName)
                {
                    // UserNum is the only identity shown. It is a number, not a name.
                    case "roletype":
                        if (UserType != 0L)
                        {
                            return Strings.GetString("STR_RS_LOGENTRY_ADDED_ACCESS_LEVEL_FOR_USERGROUP", culture, UserNum, Utilities.AccessLevelString((ItemAccessLevel)ColumnValue));
                        }
                        return Strings.GetString("STR_RS_LOGENTRY_ADDED_ACCESS_LEVEL_FOR_USER", culture, UserNum, Utilities.AccessLevelString((ItemAccessLevel)ColumnValue));
                    case "flags":
                        {
                            // Only Share, Edit and Export are translated, in that order. Other
                            // bits are ignored, and if none of the three is set, the list and the
                            // joined text are empty.
                            List<string> list = new List<string>();
                            ItemXUserFlags itemXUserFlags = (ItemXUserFlags)ColumnValue;
                            if (Meldanix.Common.FlagUtility.IsFlagSet(itemXUserFlags, ItemXUserFlags.Share))
                            {
                                list.Add(Strings.GetString("STR_RS_SHARE_DASHBOARD_PERMISSION", culture));
                            }
                            if (Meldanix.Common.FlagUtility.IsFlagSet(itemXUserFlags, ItemXUserFlags.Edit))
                            {
                                list.Add(Strings.GetString("STR_RS_ADD_REMOVE_DATA_PROVIDER_PERMISSION", culture));
                            }
                            if (Meldanix.Common.FlagUtility.IsFlagSet(itemXUserFlags, ItemXUserFlags.Export))
                            {
                                list.Add(Strings.GetString("STR_RS_EXPORT_PERMISSION", culture));
                            }
                            // For example, Share and Export set give the share text and the export
                            // text joined by ", ".
                            string arg = string.Join(", ", list);
                            if (UserType != 0L)
                            {
                                return Strings.GetString("STR_RS_LOGENTRY_ADDED_EXTRA_PERMISSIONS_FOR_USERGROUP", culture, UserNum, arg);
                            }
                            return Strings.GetString("STR_RS_LOGENTRY_ADDED_EXTRA_PERMISSIONS_FOR_USER", culture, UserNum, arg);
                        }
                }
                // Any other column name falls out of the switch to the generic message, which
                // shows the raw column name and value.
                if (UserType != 0L)
                {
                    return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_NEW_USERGROUP_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
                }
                return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_NEW_USER_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
            }
            // Reached when there is no column detail. Only UserNum and the user-or-group choice
            // appear in the message.
            if (UserType != 0L)
            {
                return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_USERGROUP", culture, UserNum);
            }
            return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_USER", culture, UserNum);
        }
    }
}
