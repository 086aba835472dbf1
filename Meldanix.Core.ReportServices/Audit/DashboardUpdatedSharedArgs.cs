using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a dashboard's share rights are updated.
    /// </summary>
    public class DashboardUpdatedSharedArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardUpdatedSharedArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard.</param>
        /// <param name="usernum">The user's ID.</param>
        /// <param name="usertype">The user's type.</param>
        /// <param name="columnName">Name of the database column that was updated.</param>
        /// <param name="columnValue">Value placed in the database column.</param>
        public DashboardUpdatedSharedArgs(long dashboardID, long usernum, long usertype, string columnName = null, object columnValue = null) : base(dashboardID)
        {
            // Only the column name and value may be null; when either one is missing, the message
            // loses its detail.
            this.UserType = usertype;
            this.UserNum = usernum;
            this.ColumnName = columnName;
            this.ColumnValue = columnValue;
        }

        /// <summary>
        /// Type of <see cref="DashboardLogActions"/>.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DashboardShareRightsUpdate;
            }
        }

        /// <summary>
        /// Type of user <see cref="UserGrouping"/>.
        /// </summary>
        public long UserType { get; set; }

        /// <summary>
        /// User whose permissions were updated.
        /// </summary>
        public long UserNum { get; set; }

        /// <summary>
        /// Database column name.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Value of the column.
        /// </summary>
        public object ColumnValue { get; set; }

        /// <summary>
        /// Gets a string which describes the logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>
        /// A string which describes the logged event.
        /// </returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // A column name and value are both needed for the detailed messages; if either is
            // null, the generic share-rights message is used instead.
            if (this.ColumnName != null && this.ColumnValue != null)
            {
                // Column names are compared case-sensitively, so "RoleType" would fall through to
                // the generic column message.
                if (this.ColumnName == "roletype")
                {
                    // Any non-zero user type is treated as a user group, and only zero means a
                    // single user.
                    if (this.UserType != 0)
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USERGROUP", culture, this.UserNum, Common.Core.ReportServices.Utilities.AccessLevelString((ItemAccessLevel)this.ColumnValue)); // For {0}, modified access level to {1}.
                    else
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USER", culture, this.UserNum, Common.Core.ReportServices.Utilities.AccessLevelString((ItemAccessLevel)this.ColumnValue)); // For {0}, modified access level to {1}.
                }
                else if (this.ColumnName == "flags")
                {
                    List<string> modifiedOptionalPermissions = new List<string>();
                    // The unbox cast needs ColumnValue to be boxed as ItemXUserFlags or its
                    // underlying type; any other boxed type throws InvalidCastException.
                    ItemXUserFlags flags = (ItemXUserFlags)this.ColumnValue;
                    if (Common.FlagUtility.IsFlagSet(flags, ItemXUserFlags.ShareAccess))
                        modifiedOptionalPermissions.Add(Localization.Strings.GetString("STR_RS_SHARE_DASHBOARD_PERMISSION", culture)); // Share Dashboard
                    if (Common.FlagUtility.IsFlagSet(flags, ItemXUserFlags.UpdateDataProviders))
                        modifiedOptionalPermissions.Add(Localization.Strings.GetString("STR_RS_ADD_REMOVE_DATA_PROVIDER_PERMISSION", culture)); // Add/Remove Data Providers
                    if (Common.FlagUtility.IsFlagSet(flags, ItemXUserFlags.ExportAccess))
                        modifiedOptionalPermissions.Add(Localization.Strings.GetString("STR_RS_EXPORT_PERMISSION", culture)); // Export
                    // If none of the three flags is set, the list is empty and the message ends
                    // with an empty permission list.
                    string modifiedOptionalPermissionsString = string.Join(", ", modifiedOptionalPermissions);
                    if (this.UserType != 0)
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_EXTRA_PERMISSIONS_FOR_USERGROUP", culture, this.UserNum, modifiedOptionalPermissionsString); // For {0}, modified extra permissions to: {1}.
                    else
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_EXTRA_PERMISSIONS_FOR_USER", culture, this.UserNum, modifiedOptionalPermissionsString); // For {0}, modified extra permissions to: {1}.
                }
                else
                {
                    // Columns other than roletype and flags are logged by their raw name and
                    // value, without translation.
                    if (this.UserType != 0)
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_USERGROUP_WITH_COLUMN", culture, this.UserNum, this.ColumnName, this.ColumnValue); // Share rights updated with usergroup {0}, {1} = {2}.
                    else
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_SHARED_WITH_USER_WITH_COLUMN", culture, this.UserNum, this.ColumnName, this.ColumnValue); // Share rights updated with user {0}, {1} = {2}.
                }
            }
            else
            {
                // The user type rule is the same here: non-zero selects the user-group wording.
                if (this.UserType != 0)
                    return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_SHARE_RIGHTS_FOR_USERGROUP", culture, this.UserNum); //Modified {0}'s share rights
                else
                    return Localization.Strings.GetString("STR_RS_LOGENTRY_MODIFIED_SHARE_RIGHTS_FOR_USER", culture, this.UserNum);//Modified {0}'s share rights
            }
        }
    }
}
