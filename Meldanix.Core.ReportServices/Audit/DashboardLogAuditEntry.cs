/*
 * Saves audit entries about dashboards into a dashboardlog data object and turns stored action
 * numbers back into labels. Log builds an entry from a session and a
 * DashboardConfigurationLogArgs, then copies in the dashboard ID, the action, the localized
 * message and any extra IDs the action carries before saving. The LogAction property splits one
 * DashboardLogActions value across the actionnum and subactionnum columns, and GetAction joins
 * them again. GetActionString maps a stored action to a short localized label. OnBeforeSave
 * refuses to save an entry whose dashboard ID is still zero.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Core.Audit;
using FenteLor;
using Meldanix.Data;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;


namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// This class stores log entries related to dashboards.
    /// </summary>
    public class DashboardLogAuditEntry : DBAuditBase<dashboardlog>
    {
        /// <summary>
        /// DashboardID.
        /// </summary>
        internal long DashboardID
        {
            // The dashboard ID lives in the generic extrainfo1 column, so DashboardID is only a
            // named view of it.
            get { return this.DataObject.extrainfo1; }
            set { this.DataObject.extrainfo1 = value; }
        }

        /// <summary>
        /// Dashboard log action.
        /// </summary>
        internal virtual DashboardLogActions LogAction
        {
            get
            {
                // Rebuilds the enum value by shifting the action number left 16 bits and OR-ing in
                // the subaction. For example, Action 2 and SubAction 3 give 0x20003, which is
                // 131075.
                return (DashboardLogActions)((int)(Action << 16 | this.SubAction));
            }
            set
            {
                // Splits the enum value in two: the bits above the lowest 16 go to Action and the
                // lowest 16 go to SubAction. Tracing 131075: 131075 >> 16 is 2, and 131075 &
                // 0xFFFF is 3, which the getter above turns back into 131075.
                long action = Convert.ToInt64(value) >> 16;
                long subaction = Convert.ToInt64(value) & 0x0000FFFF;
                this.Action = action;
                this.SubAction = subaction;
            }
        }

        /// <summary>
        /// Logs a dashboard action.
        /// </summary>
        /// <param name="session">Active user session.</param>
        /// <param name="args"><see cref="DashboardConfigurationLogArgs"/> for the log entry.</param>
        /// <param name="context"><see cref="DatabaseContext"/> to save to.</param>
        /// <returns>Dashboard log number.</returns>
        internal static long Log(Meldanix.ISession session, DashboardConfigurationLogArgs args, DatabaseContext context = null)
        {
            DashboardLogAuditEntry logEntry = new DashboardLogAuditEntry();

            // Only a Meldanix.Core.Session is attached as the session object. Any other ISession
            // passes just its data source name to the entry.
            if (session is Meldanix.Core.Session)
            {
                logEntry.SessionObject = session;
            }
            else
            {
                logEntry.DataSourceName = session.DataSourceName;
            }

            logEntry.DashboardID = args.DashboardID;
            logEntry.LogAction = args.DashboardLogAction;
            // The message is formatted once, here, in the entry's ServerLogLocale, and is stored
            // already localized.
            logEntry.Message = args.GetFormattedMessage(logEntry.ServerLogLocale);

            // Each case casts args to the concrete args class for that action. If an args object
            // reports an action that does not match its own type, the cast throws
            // InvalidCastException. Actions with no case leave ExtraInfo2 and ExtraInfo3 at their
            // current values.
            switch (args.DashboardLogAction)
            {
                case DashboardLogActions.DashboardAddedToCategory:
                    logEntry.ExtraInfo2 = ((DashboardAddedToCategoryArgs)args).CategoryID;
                    break;

                case DashboardLogActions.DashboardRemovedFromCategory:
                    logEntry.ExtraInfo2 = ((DashboardRemovedFromCategoryArgs)args).CategoryID;
                    break;

                case DashboardLogActions.DataProviderAdded:
                    logEntry.ExtraInfo2 = ((DashboardAddedDataProviderArgs)args).DataProviderID;
                    break;

                case DashboardLogActions.DataProviderRemoved:
                    logEntry.ExtraInfo2 = ((DashboardRemovedDataProviderArgs)args).DataProviderID;
                    break;

                // For the three sharing actions, ExtraInfo2 holds the user number and ExtraInfo3
                // the user type. The args classes treat a non-zero user type as a user group when
                // they format their messages.
                case DashboardLogActions.DashboardShared:
                    logEntry.ExtraInfo2 = ((DashboardSharedArgs)args).UserNum;
                    logEntry.ExtraInfo3 = ((DashboardSharedArgs)args).UserType;
                    break;

                case DashboardLogActions.DashboardUnshared:
                    logEntry.ExtraInfo2 = ((DashboardUnSharedArgs)args).UserNum;
                    logEntry.ExtraInfo3 = ((DashboardUnSharedArgs)args).UserType;
                    break;

                case DashboardLogActions.DashboardShareRightsUpdate:
                    logEntry.ExtraInfo2 = ((DashboardUpdatedSharedArgs)args).UserNum;
                    logEntry.ExtraInfo3 = ((DashboardUpdatedSharedArgs)args).UserType;
                    break;

                case DashboardLogActions.DashboardViewed:
                case DashboardLogActions.DataRefreshed:
                    // These logs only store the user.
                    logEntry.ExtraInfo2 = session.User.ID;
                    break;
            }

            // Without a context the entry is saved through the parameterless Save. With one, it is
            // saved into the caller's DatabaseContext.
            if (context == null)
            {
                logEntry.Save();
            }
            else
            {
                logEntry.Save(context);
            }

            // The log number is read from the data object after Save has run.
            return logEntry.DataObject.dashboardlognum;
        }

        /// <summary>
        /// Takes the two raw columns as stored, rebuilds the action with GetAction and then looks
        /// up its label.
        /// </summary>
        internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
        {
            return GetActionString(dataSourceName, GetAction(actionnum, subactionnum));
        }

        /// <summary>
        /// Gets the log message to be displayed for this log entry.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="action">Action that was logged.</param>
        /// <returns>
        /// The log message to be displayed.
        /// </returns>
        internal static string GetActionString(string dataSourceName, DashboardLogActions action)
        {
            // The culture comes from the data source's system properties, not from a session, so
            // the labels follow the server log locale.
            CultureInfo culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;

            switch (action)
            {
                case DashboardLogActions.DashboardCreated:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_DASHBOARD_CREATED", culture); // Created Dashboard
                case DashboardLogActions.DashboardDeleted:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_DASHBOARD_DELETED", culture); // Deleted Dashboard
                case DashboardLogActions.DashboardUpdated:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_DASHBOARD_UPDATED", culture); // Updated Dashboard
                // Adding, updating and removing display actions and updating parameters all share
                // one configuration-updated label.
                case DashboardLogActions.DisplayActionAdded:
                case DashboardLogActions.DisplayActionUpdated:
                case DashboardLogActions.DisplayActionRemoved:
                case DashboardLogActions.ParameterUpdated:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_CONFIGURATION_UPDATED", culture); // Dashboard Configuration Updated
                // Viewing a dashboard and refreshing its data share the same viewed label.
                case DashboardLogActions.DashboardViewed:
                case DashboardLogActions.DataRefreshed:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_VIEWED_DASHBOARD", culture); // Viewed Dashboard
                case DashboardLogActions.DashboardAddedToCategory:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_ADD_TO_CATEGORY", culture); // Added to Category
                case DashboardLogActions.DashboardRemovedFromCategory:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_REMOVE_FROM_CATEGORY", culture); // Removed from Category
                case DashboardLogActions.DataProviderAdded:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_DATAPROVIDER_ADDED", culture); // Data Provider Added
                case DashboardLogActions.DataProviderRemoved:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_DATAPROVIDER_REMOVED", culture); // Data Provider Removed
                case DashboardLogActions.DashboardShared:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_SHARED_DASHBOARD", culture); // Dashboard Shared
                case DashboardLogActions.DashboardUnshared:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_UNSHARED_DASHBOARD", culture); // Dashboard Unshared
                case DashboardLogActions.DashboardShareRightsUpdate:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_SHARE_RIGHTS_UPDATED", culture); // Share Rights Updated
                case DashboardLogActions.DashboardImported:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_IMPORTED_DASHBOARD", culture); // Dashboard Imported
                // Any other value gets the unknown label, including a column pair that does not
                // form a known action.
                default:
                    return Localization.Strings.GetString("STR_RS_LOGACTION_UNKNOWN", culture); // Unknown
            }
        }

        /// <summary>
        /// Convert back from the long values version of DashboardLogActions to standard DashboardLogActions.
        /// </summary>
        /// <param name="actionnum">The actionnum.</param>
        /// <param name="subactionnum">The subactionnum.</param>
        /// <returns>Enum equivalent of the actionnum and subactionnum.</returns>
        private static DashboardLogActions GetAction(long actionnum, long subactionnum)
        {
            // Uses the same packing as the LogAction getter, but works on raw column values
            // instead of the entry's own properties.
            return (DashboardLogActions)((int)(actionnum << 16 | subactionnum));
        }

        #region Hidden props

        /// <summary>
        /// Gets or sets the log message.
        /// </summary>
        protected string Message
        {
            get { return this.DataObject.dblogmessagetext; }
            set { this.DataObject.dblogmessagetext = value; }
        }

        /// <summary>
        /// Gets or sets extra info 2.
        /// </summary>
        protected long ExtraInfo2
        {
            get { return this.DataObject.extrainfo2; }
            set { this.DataObject.extrainfo2 = value; }
        }

        /// <summary>
        /// Gets or sets extra info 3.
        /// </summary>
        protected long ExtraInfo3
        {
            get { return this.DataObject.extrainfo3; }
            set { this.DataObject.extrainfo3 = value; }
        }

        /// <summary>
        /// Called before the entry is saved.
        /// </summary>
        /// <exception cref="System.ArgumentException">Dashboard ID is not set on logging object.</exception>
        protected override void OnBeforeSave()
        {
            // A DashboardID of zero counts as unset, so saving the entry throws an
            // ArgumentException.
            if (this.DashboardID == 0)
            {
                throw new ArgumentException("Dashboard ID is not set on logging object.");
            }

            // Reassigning LogAction writes both the action and the subaction back to the data object.
            this.LogAction = this.LogAction;
        }
        #endregion

        #region Base autoimplements

        /// <summary>
        /// The base-class values below only have setters here, so they flow into the usernum,
        /// registernum, logdate, severityflag and tracelvl columns and are never read back through
        /// this class.
        /// </summary>
        protected sealed override long UserId
        {
            set { this.DataObject.usernum = value; }
        }

        protected override long WorkstationId
        {
            set { this.DataObject.registernum = value; }
        }

        protected sealed override DateTime LogTime
        {
            set { this.DataObject.logdate = value; }
        }

        protected sealed override long SeverityFlag
        {
            set { this.DataObject.severityflag = value; }
        }

        protected sealed override long TraceLvl
        {
            set { this.DataObject.tracelvl = value; }
        }

        /// <summary>
        /// Action and SubAction are the raw actionnum and subactionnum columns that LogAction packs
        /// and unpacks. Setting them directly bypasses the 16-bit split.
        /// </summary>
        protected sealed override long Action
        {
            get
            {
                return this.DataObject.actionnum;
            }
            set
            {
                this.DataObject.actionnum = value;
            }
        }

        protected sealed override long SubAction
        {
            get
            {
                return this.DataObject.subactionnum;
            }
            set
            {
                this.DataObject.subactionnum = value;
            }
        }
        #endregion
    }
}
