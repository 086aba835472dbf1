using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Base for report log arguments: each subclass fixes the action code and builds its own
    /// message for a given culture.
    /// </summary>
    public abstract class ReportConfigurationLogArgs
    {
        public ReportConfigurationLogArgs(long reportID)
        {
            ReportID = reportID;
        }

        /// <summary>
        /// Gets the log action that will be logged to the ReportConfiguration Log.
        /// </summary>
        public abstract ReportLogActions ReportLogAction { get; }

        /// <summary>
        /// Report ID
        /// </summary>
        public long ReportID { get; set; }

        /// <summary>
        /// Retrieves the Log Message for the Report Configuration action that was taken.
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        public abstract string GetFormattedMessage(CultureInfo culture);
    }
    /// <summary>
    /// Logs creation of a report, using the dashboard-created message text with the report name.
    /// </summary>
    public class ReportCreatedArgs : ReportConfigurationLogArgs
    {
        public ReportCreatedArgs(long reportID, string reportName) : base(reportID)
        {
            ReportName = reportName;
        }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportCreated; }
        }

        public string ReportName { get; private set; }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_CREATED", culture, ReportName);
        }
    }

    /// <summary>
    /// Logs deletion of a report; the name is passed in because the report no longer exists.
    /// </summary>
    public class ReportDeletedArgs : ReportConfigurationLogArgs
    {
        public ReportDeletedArgs(long reportID, string reportName) : base(reportID)
        {
            ReportName = reportName;
        }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportDeleted; }
        }

        public string ReportName { get; private set; }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_DELETED", culture, ReportName);
        }
    }

    public class ReportUpdatedArgs : ReportConfigurationLogArgs
    {
        public ReportUpdatedArgs(long reportID, string reportName, string columnName = null, object value = null) : base(reportID)
        {
            ReportName = reportName;
            ColumnName = columnName;
            ColumnValue = value;
        }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportUpdated; }
        }

        public string ReportName { get; private set; }
        public string ColumnName { get; private set; }
        public object ColumnValue { get; private set; }

        /// <summary>
        /// Both a column name and a value are needed for the detailed message; if either is null
        /// only the report name is logged.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            if (ColumnName == null || ColumnValue == null)
            {
                return Strings.GetString("STR_RS_LOGENTRY_REPORT_UPDATED", culture, ReportName);
            }
            return Strings.GetString("STR_RS_LOGENTRY_REPORT_UPDATED_WITH_COLUMN", culture, ReportName, GetReadableColumnName(ColumnName), ColumnValue);
        }

        /// <summary>
        /// Maps stored column names to localized labels; the labels use the default culture, not
        /// the culture passed to GetFormattedMessage, and unlisted columns show the unknown label.
        /// </summary>
        private string GetReadableColumnName(string columnName)
        {
            switch (columnName)
            {
                case "createdate":
                    return Strings.GetString("STR_RS_CREATE_DATE");
                case "dashboardmode":
                    return Strings.GetString("STR_RS_REPORT_MODE");
                case "dashboardname":
                    return Strings.GetString("STR_RS_REPORT_NAME");
                case "dashboardnum":
                    return Strings.GetString("STR_RS_REPORT_ID");
                case "description":
                    return Strings.GetString("STR_RS_DESCRIPTION");
                case "flags":
                    return Strings.GetString("STR_RS_FLAGS");
                case "iconnum":
                    return Strings.GetString("STR_RS_ICON_ID");
                case "lastmodified":
                    return Strings.GetString("STR_RS_MODIFIED_DATE");
                case "obblobnum":
                    return Strings.GetString("STR_RS_STORAGE_ID");
                case "refreshrate":
                    return Strings.GetString("STR_RS_REFRESH_RATE");
                case "usernum":
                    return Strings.GetString("STR_RS_CREATE_USER");
            }
            return Strings.GetString("STR_RS_UNKNOWN");
        }
    }

    /// <summary>
    /// Logs a change to a report's flags as a comma-separated list of their localized names.
    /// </summary>
    public class ReportFlagsUpdatedArgs : ReportConfigurationLogArgs
    {
        public ReportFlagsUpdatedArgs(long reportID, string reportName, ItemFlags value) : base(reportID)
        {
            ReportName = reportName;
            ColumnValue = value;
        }

        public string ReportName { get; private set; }
        public ItemFlags ColumnValue { get; private set; }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportUpdated; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            System.Text.StringBuilder flags = new System.Text.StringBuilder();
            // Goes through every defined flag, skipping None so it never shows up next to real
            // flags.
            foreach (ItemFlags value in Enum.GetValues(typeof(ItemFlags)))
            {
                if (value != ItemFlags.None && Meldanix.Common.FlagUtility.IsFlagSet(ColumnValue, value))
                {
                    // Adds a separator only between names, e.g. two set flags give "A,B" with no
                    // trailing comma.
                    if (flags.Length > 0)
                    {
                        flags.Append(",");
                    }
                    flags.Append(Meldanix.Common.Core.ReportServices.Utilities.LocalizedString(value));
                }
            }
            // When no flag is set the message shows the localized None name instead of an empty
            // list.
            if (flags.Length == 0)
            {
                flags.Append(Meldanix.Common.Core.ReportServices.Utilities.LocalizedString(ItemFlags.None));
            }
            // The flags column label uses the default culture while the surrounding message uses
            // the given culture.
            return Strings.GetString("STR_RS_LOGENTRY_REPORT_UPDATED_WITH_COLUMN", culture, ReportName, Strings.GetString("STR_RS_FLAGS"), flags.ToString());
        }
    }

    #region Sharing

    /// <summary>
    /// Report shared.
    /// </summary>
    public class ReportSharedArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSharedArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="usernum">Usernum.</param>
        /// <param name="usertype">Usertype.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        public ReportSharedArgs(long reportID, long usernum, long usertype, string columnName = null, object columnValue = null) : base(reportID)
        {
            UserType = usertype;
            UserNum = usernum;
            ColumnName = columnName;
            ColumnValue = columnValue;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportShared; }
        }

        /// <summary>
        /// Gets or sets the type of the user.
        /// </summary>
        /// <value>The type of the user.</value>
        public long UserType { get; set; }

        /// <summary>
        /// Gets or sets the user num.
        /// </summary>
        /// <value>The user num.</value>
        public long UserNum { get; set; }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; } = null;

        /// <summary>
        /// Gets or sets the column value.
        /// </summary>
        /// <value>The column value.</value>
        public object ColumnValue { get; set; } = null;

        /// <summary>
        /// The column value may only be null when the column name is null too; with both set a
        /// detailed message is built, otherwise a plain shared message is used.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            if (ColumnName != null && ColumnValue != null)
            {
                switch (ColumnName)
                {
                    case "roletype":
                        // For "roletype" the column value must be an ItemAccessLevel (or its boxed
                        // form); any other type makes the unboxing cast throw.
                        string accessLevel = Meldanix.Common.Core.ReportServices.Utilities.AccessLevelString((Meldanix.ReportingDashboards.Shared.Enumerations.ItemAccessLevel)ColumnValue);
                        // A nonzero user type means UserNum identifies a user group; 0 means a
                        // single user.
                        if (UserType != 0)
                        {
                            return Strings.GetString("STR_RS_LOGENTRY_ADDED_ACCESS_LEVEL_FOR_USERGROUP", culture, UserNum, accessLevel);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_ADDED_ACCESS_LEVEL_FOR_USER", culture, UserNum, accessLevel);
                    case "flags":
                        var permissionsList = new System.Collections.Generic.List<string>();

                        // For "flags" the value must be a boxed ItemXUserFlags; only the share,
                        // data provider and export permissions are listed, and with none set the
                        // list is empty.
                        var flags = (Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags)ColumnValue;
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.ShareReport))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_SHARE_REPORT_PERMISSION", culture));
                        }
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.AddRemoveDataProviders))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_ADD_REMOVE_DATA_PROVIDER_PERMISSION", culture));

                        }
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.ExportData))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_EXPORT_REPORT_PERMISSION", culture));
                        }

                        string permissions = string.Join(", ", permissionsList);
                        if (UserType != 0)
                        {
                            return Strings.GetString("STR_RS_LOGENTRY_ADDED_EXTRA_PERMISSIONS_FOR_USERGROUP", culture, UserNum, permissions);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_ADDED_EXTRA_PERMISSIONS_FOR_USER", culture, UserNum, permissions);
                    default:
                        if (UserType != 0)
                        {
                            // Other columns show their raw name and value without localization.
                            return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_NEW_USERGROUP_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_NEW_USER_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
                }
            }

            // Reached when the column name or value is missing: only the recipient is logged.
            if (UserType != 0)
            {
                return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_USERGROUP", culture, UserNum);
            }

            return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_USER", culture, UserNum);
        }
    }

    /// <summary>
    /// Report unshared.
    /// </summary>
    public class ReportUnSharedArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUnSharedArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="usernum">Usernum.</param>
        /// <param name="usertype">Usertype.</param>
        public ReportUnSharedArgs(long reportID, long usernum, long usertype) : base(reportID)
        {
            UserType = usertype;
            UserNum = usernum;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportUnshared; }
        }

        /// <summary>
        /// Gets or sets the type of the user.
        /// </summary>
        /// <value>The type of the user.</value>
        public long UserType { get; set; }

        /// <summary>
        /// Gets or sets the user num.
        /// </summary>
        /// <value>The user num.</value>
        public long UserNum { get; set; }

        /// <summary>
        /// Unsharing records only the recipient and whether it is a user group (nonzero user type)
        /// or a single user.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            if (UserType != 0)
            {
                return Strings.GetString("STR_RS_LOGENTRY_REPORT_UNSHARED_FROM_USERGROUP", culture, UserNum);
            }

            return Strings.GetString("STR_RS_LOGENTRY_REPORT_UNSHARED_FROM_USER", culture, UserNum);
        }
    }

    /// <summary>
    /// Report updated shared.
    /// </summary>
    public class ReportUpdatedSharedArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUpdatedSharedArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="usernum">Usernum.</param>
        /// <param name="usertype">Usertype.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        public ReportUpdatedSharedArgs(long reportID, long usernum, long usertype, string columnName = null, object columnValue = null) : base(reportID)
        {
            UserType = usertype;
            UserNum = usernum;
            ColumnName = columnName;
            ColumnValue = columnValue;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportUpdatedShare; }
        }

        /// <summary>
        /// Gets or sets the type of the user.
        /// </summary>
        /// <value>The type of the user.</value>
        public long UserType { get; set; }

        /// <summary>
        /// Gets or sets the user num.
        /// </summary>
        /// <value>The user num.</value>
        public long UserNum { get; set; }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; } = null;

        /// <summary>
        /// Gets or sets the column value.
        /// </summary>
        /// <value>The column value.</value>
        public object ColumnValue { get; set; } = null;

        /// <summary>
        /// Same message shapes as sharing, but using the modified-access texts; without both a
        /// column name and a value only the recipient is logged.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            if (ColumnName != null && ColumnValue != null)
            {
                switch (ColumnName)
                {
                    case "roletype":
                        // The column value must be an ItemAccessLevel for "roletype", or the cast
                        // throws.
                        string accessLevel = Meldanix.Common.Core.ReportServices.Utilities.AccessLevelString((Meldanix.ReportingDashboards.Shared.Enumerations.ItemAccessLevel)ColumnValue);
                        if (UserType != 0)
                        {
                            return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USERGROUP", culture, UserNum, accessLevel);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_ACCESS_LEVEL_FOR_USER", culture, UserNum, accessLevel);
                    case "flags":
                        var permissionsList = new System.Collections.Generic.List<string>();

                        // Only the share, data provider and export permissions are named; other
                        // set bits are ignored.
                        var flags = (Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags)ColumnValue;
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.ShareReport))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_SHARE_REPORT_PERMISSION", culture));
                        }
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.AddRemoveDataProviders))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_ADD_REMOVE_DATA_PROVIDER_PERMISSION", culture));

                        }
                        if (Meldanix.Common.FlagUtility.IsFlagSet(flags, Meldanix.Common.Core.ReportServices.Flags.ItemXUserFlags.ExportData))
                        {
                            permissionsList.Add(Strings.GetString("STR_RS_EXPORT_REPORT_PERMISSION", culture));
                        }

                        string permissions = string.Join(", ", permissionsList);
                        if (UserType != 0)
                        {
                            return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_EXTRA_PERMISSIONS_FOR_USERGROUP", culture, UserNum, permissions);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_EXTRA_PERMISSIONS_FOR_USER", culture, UserNum, permissions);
                    default:
                        if (UserType != 0)
                        {
                            // Unrecognised columns reuse the shared-with message texts and show
                            // the raw column name and value.
                            return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_USERGROUP_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
                        }

                        return Strings.GetString("STR_RS_LOGENTRY_REPORT_SHARED_WITH_USER_WITH_COLUMN", culture, UserNum, ColumnName, ColumnValue);
                }
            }

            if (UserType != 0)
            {
                return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_SHARE_RIGHTS_FOR_USERGROUP", culture, UserNum);
            }

            return Strings.GetString("STR_RS_LOGENTRY_MODIFIED_SHARE_RIGHTS_FOR_USER", culture, UserNum);
        }
    }
    #region Categories

    /// <summary>
    /// Report added to category.
    /// </summary>
    public class ReportAddedToCategoryArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportAddedToCategoryArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="categoryID">Category ID.</param>
        public ReportAddedToCategoryArgs(long reportID, long categoryID) : base(reportID)
        {
            CategoryID = categoryID;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get
            {
                return ReportLogActions.ReportCategoryAdded;
            }
        }

        /// <summary>
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>The category ID.</value>
        public long CategoryID { get; set; }

        /// <summary>
        /// The message shows the category ID only; the report is identified by ReportID in the base
        /// class.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_REPORT_ADDED_TO_CATEGORY", culture, CategoryID);
        }
    }

    /// <summary>
    /// Report removed from category.
    /// </summary>
    public class ReportRemovedFromCategoryArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRemovedFromCategoryArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="categoryID">Category ID.</param>
        public ReportRemovedFromCategoryArgs(long reportID, long categoryID) : base(reportID)
        {
            CategoryID = categoryID;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get
            {
                return ReportLogActions.ReportCategoryRemoved;
            }
        }

        /// <summary>
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>The category ID.</value>
        public long CategoryID { get; set; }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_REPORT_REMOVED_FROM_CATEGORY", culture, CategoryID);
        }
    }
    #endregion
    #endregion

    #region DataProviders

    /// <summary>
    /// Report set data provider.
    /// </summary>
    public class ReportSetDataProviderArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSetDataProviderArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="dataProviderID">Data provider ID.</param>
        public ReportSetDataProviderArgs(long reportID, long dataProviderID) : base(reportID)
        {
            DataProviderID = dataProviderID;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportSetDataProvider; }
        }

        /// <summary>
        /// Gets or sets the data provider ID.
        /// </summary>
        /// <value>The data provider ID.</value>
        public long DataProviderID { get; set; }

        /// <summary>
        /// The message names only the data provider ID; the report ID comes from the base class.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_ASSIGNED_TO_REPORT", culture, DataProviderID);
        }
    }

    /// <summary>
    /// Report remove data provider.
    /// </summary>
    public class ReportRemoveDataProviderArgs : ReportConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRemoveDataProviderArgs"/> class.
        /// </summary>
        /// <param name="reportID">Report ID.</param>
        /// <param name="dataProviderID">Data provider ID.</param>
        public ReportRemoveDataProviderArgs(long reportID, long dataProviderID) : base(reportID)
        {
            DataProviderID = dataProviderID;
        }

        /// <summary>
        /// Gets the report log action.
        /// </summary>
        /// <value>The report log action.</value>
        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.ReportRemoveDataProvider; }
        }

        /// <summary>
        /// Gets or sets the data provider ID.
        /// </summary>
        /// <value>The data provider ID.</value>
        public long DataProviderID { get; set; }

        /// <summary>
        /// Removal logs the data provider ID alone, matching the message for assignment.
        /// </summary>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_REMOVED_FROM_REPORT", culture, DataProviderID);
        }
    }

    #endregion
}
