/*
 * Writes one report audit row (rptreportlog) through DBAuditBase and turns stored action codes
 * back into localized labels. Log builds an entry from a ReportConfigurationLogArgs: it binds the
 * session or data source and stores the report ID, the packed action code and the formatted
 * message. It copies event-specific IDs into the extra columns, then saves, inside the given
 * database context when one is supplied. The action enum is split into a high Action part and a
 * low 16-bit SubAction part. OnBeforeSave rejects an entry with no report ID and re-splits the
 * code before the row is written.
 */
using System;

namespace Meldanix.Core.ReportServices.Audit
{
    using System.Globalization;

    using Meldanix.Common.Core.ReportServices;
    using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
    using Meldanix.Core;
    using Meldanix.Core.Audit;
    using Meldanix.Data;
    using Meldanix.Localization;
    using FenteLor;

    public class ReportLogAuditEntry : DBAuditBase<rptreportlog>
    {
        /// <summary>
        /// The report ID lives in the extrainfo1 column, and OnBeforeSave refuses to save while it
        /// is 0.
        /// </summary>
        internal long ReportID { get { return this.DataObject.extrainfo1; } set { this.DataObject.extrainfo1 = value; } }

        internal virtual ReportLogActions LogAction
        {
            get
            {
                // Rebuilds the enum by shifting Action up 16 bits and OR-ing in SubAction; for
                // example, Action 2 and SubAction 3 give 0x20003.
                return (ReportLogActions)(Action << 16 | SubAction);
            }
            set
            {
                // The setter reverses the packing: 0x20003 shifted right by 16 gives Action 2, and
                // masking with 0xFFFF gives SubAction 3.
                long action = Convert.ToInt64(value) >> 16;
                long subaction = Convert.ToInt64(value) & 0xFFFF;

                this.Action = action;
                this.SubAction = subaction;
            }
        }

        /// <summary>
        /// Returns the reportlognum read from the data object after the save; when context is null,
        /// the parameterless Save is used.
        /// </summary>
        internal static long Log(ISession session, ReportConfigurationLogArgs args, Meldanix.Data.DatabaseContext context = null)
        {
            var logEntry = new ReportLogAuditEntry();
            // A concrete Session is attached as the session object; any other ISession only
            // supplies its data source name.
            if (session is Session s)
            {
                logEntry.SessionObject = session;
            }
            else
            {
                logEntry.DataSourceName = session.DataSourceName;
            }
            logEntry.ReportID = args.ReportID;
            logEntry.LogAction = args.ReportLogAction;
            // The message is formatted in the entry's ServerLogLocale and stored as finished text.
            logEntry.Message = args.GetFormattedMessage(logEntry.ServerLogLocale);
            // For category, data provider and sharing events, args must be the matching subclass,
            // because the as-cast result is read without a null check. Category and data provider
            // IDs go to ExtraInfo2.
            if (args.ReportLogAction == ReportLogActions.ReportAddedToCategory)
            {
                var rargs = args as ReportAddedToCategoryArgs;
                logEntry.ExtraInfo2 = rargs.CategoryID;
            }
            if (args.ReportLogAction == ReportLogActions.ReportRemovedFromCategory)
            {
                var rargs = args as ReportRemovedFromCategoryArgs;
                logEntry.ExtraInfo2 = rargs.CategoryID;
            }

            if (args.ReportLogAction == ReportLogActions.ReportSetDataProvider)
            {
                var rargs = args as ReportSetDataProviderArgs;
                logEntry.ExtraInfo2 = rargs.DataProviderID;
            }

            if (args.ReportLogAction == ReportLogActions.ReportRemoveDataProvider)
            {
                var rargs = args as ReportRemoveDataProviderArgs;
                logEntry.ExtraInfo2 = rargs.DataProviderID;
            }

            // Share, unshare and share-update events record the user number in ExtraInfo2 and the
            // user type in ExtraInfo3.
            if (args.ReportLogAction == ReportLogActions.ReportShared)
            {
                var rargs = args as ReportSharedArgs;
                logEntry.ExtraInfo2 = rargs.UserNum;
                logEntry.ExtraInfo3 = rargs.UserType;
            }

            if (args.ReportLogAction == ReportLogActions.ReportUnShared)
            {
                var rargs = args as ReportUnSharedArgs;
                logEntry.ExtraInfo2 = rargs.UserNum;
                logEntry.ExtraInfo3 = rargs.UserType;
            }

            if (args.ReportLogAction == ReportLogActions.ReportUpdatedShared)
            {
                var rargs = args as ReportUpdatedSharedArgs;
                logEntry.ExtraInfo2 = rargs.UserNum;
                logEntry.ExtraInfo3 = rargs.UserType;
            }

            if (context == null)
            {
                logEntry.Save();
            }
            else
            {
                logEntry.Save(context);
            }

            return logEntry.DataObject.reportlognum;
        }

        /// <summary>
        /// Overload for the raw stored columns: it packs actionnum and subactionnum with GetAction,
        /// the same way LogAction does, and then looks up the label.
        /// </summary>
        internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
        {
            return GetActionString(dataSourceName, GetAction(actionnum, subactionnum));
        }

        /// <summary>
        /// The label culture comes from the data source's system properties, not from a session.
        /// </summary>
        internal static string GetActionString(string dataSourceName, ReportLogActions action)
        {
            CultureInfo culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;
            switch (action)
            {
                case ReportLogActions.ReportCreated:
                    return Strings.GetString("STR_RS_LOGACTION_REPORT_CREATED", culture);
                case ReportLogActions.ReportDeleted:
                    return Strings.GetString("STR_RS_LOGACTION_REPORT_DELETED", culture);
                case ReportLogActions.ReportUpdated:
                    return Strings.GetString("STR_RS_LOGACTION_REPORT_UPDATED", culture);
                // The three display-action events share the configuration-updated label with
                // ReportConfiguration, so their detail is only in the stored message.
                case ReportLogActions.ReportConfiguration:
                case ReportLogActions.DisplayActionUpdated:
                case ReportLogActions.DisplayActionAdded:
                case ReportLogActions.DisplayActionRemoved:
                    return Strings.GetString("STR_RS_LOGACTION_CONFIGURATION_UPDATED", culture);
                case ReportLogActions.ReportViewed:
                    return Strings.GetString("STR_RS_LOGACTION_VIEWED_REPORT", culture);
                case ReportLogActions.ReportAddedToCategory:
                    return Strings.GetString("STR_RS_LOGACTION_ADD_TO_CATEGORY", culture);
                case ReportLogActions.ReportRemovedFromCategory:
                    return Strings.GetString("STR_RS_LOGACTION_REMOVE_FROM_CATEGORY", culture);
                case ReportLogActions.ReportSetDataProvider:
                    return Strings.GetString("STR_RS_LOGACTION_DATAPROVIDER_ASSIGNED", culture);
                case ReportLogActions.ReportRemoveDataProvider:
                    return Strings.GetString("STR_RS_LOGACTION_DATAPROVIDER_REMOVED", culture);
                case ReportLogActions.ReportShared:
                    return Strings.GetString("STR_RS_LOGACTION_SHARED_REPORT", culture);
                case ReportLogActions.ReportUnShared:
                    return Strings.GetString("STR_RS_LOGACTION_UNSHARED_REPORT", culture);
                case ReportLogActions.ReportUpdatedShared:
                    return Strings.GetString("STR_RS_LOGACTION_SHARE_RIGHTS_UPDATED", culture);
                case ReportLogActions.ReportImported:
                    return Strings.GetString("STR_RS_LOGACTION_IMPORTED_REPORT", culture);
                // Any packed code with no case here, including values read back that match no
                // listed action, gets the unknown label.
                default:
                    return Strings.GetString("STR_RS_LOGACTION_UNKNOWN", culture);
            }
        }

        private static ReportLogActions GetAction(long actionnum, long subactionnum)
        {
            return (ReportLogActions)(actionnum << 16 | subactionnum);
        }

        /// <summary>
        /// Message and the two extra-info fields map directly to data object columns; Log fills
        /// ExtraInfo2 and ExtraInfo3 only for category, data provider and sharing events.
        /// </summary>
        protected string Message { get { return this.DataObject.dblogmessagetext; } set { this.DataObject.dblogmessagetext = value; } }
        protected long ExtraInfo2 { get { return this.DataObject.extrainfo2; } set { this.DataObject.extrainfo2 = value; } }
        protected long ExtraInfo3 { get { return this.DataObject.extrainfo3; } set { this.DataObject.extrainfo3 = value; } }

        protected override void OnBeforeSave()
        {
            if (ReportID == 0)
            {
                throw new ArgumentException("Report ID is not set on logging object.");
            }
            // Reading LogAction and assigning it back re-splits the packed code, so the saved
            // SubAction keeps only its low 16 bits.
            this.LogAction = this.LogAction;
        }

        /// <summary>
        /// These setters route the base-class audit values into rptreportlog columns; WorkstationId
        /// is the only one here that is not sealed.
        /// </summary>
        protected sealed override long UserId { set { this.DataObject.usernum = value; } }
        protected override long WorkstationId { set { this.DataObject.registernum = value; } }
        protected sealed override DateTime LogTime { set { this.DataObject.logdate = value; } }
        protected sealed override long SeverityFlag { set { this.DataObject.severityflag = value; } }
        protected sealed override long TraceLvl { set { this.DataObject.tracelvl = value; } }
        /// <summary>
        /// Action and SubAction are the only ones here that are also readable, because LogAction
        /// and OnBeforeSave need them to rebuild the enum.
        /// </summary>
        protected sealed override long Action { get { return this.DataObject.actionnum; } set { this.DataObject.actionnum = value; } }
        protected sealed override long SubAction { get { return this.DataObject.subactionnum; } set { this.DataObject.subactionnum = value; } }
    }
}
