/*
 * Describes global select list changes and writes them as audit rows in the rptdataproviderlog
 * table, with the list id in extrainfo1. Each concrete args class fixes one
 * GlobalSelectListLogActions value and formats its message from ListName.
 * GlobalSelectListLogAuditEntry.Log copies the id, action and message from an args object onto a
 * new entry, saves it and returns the row number. LogAction splits the action across two columns
 * and GetActionString joins them back into a localized label.
 */
using System;
using System.Globalization;

using Meldanix;
using Meldanix.Core.Audit;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using BusinessLayer = Meldanix.ReportingDashboards;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Base for the args passed to GlobalSelectListLogAuditEntry.Log. The id set here is stored in
    /// extrainfo1, and OnBeforeSave rejects an id of 0.
    /// </summary>
    public abstract class GlobalSelectListLogArgs
    {
        public GlobalSelectListLogArgs(long listId)
        {
            GlobalSelectListId = listId;
        }

        /// <summary>
        /// Gets the log action that will be logged to the GlobalSelectList Log.
        /// </summary>
        public abstract Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions GlobalSelectListLogAction { get; }

        /// <summary>
        /// Global Select List Name
        /// </summary>
        public string ListName { get; protected set; }

        /// <summary>
        /// Global Select List ID
        /// </summary>
        public long GlobalSelectListId { get; set; }

        /// <summary>
        /// Retrieves the Log Message for the GlobalSelectList action that was taken.
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        public abstract string GetFormattedMessage(CultureInfo culture);
    }

    /// <summary>
    /// Each subclass pairs one action with its matching message key. ListName is the only format
    /// argument, so a null name is handed to Strings.GetString as is.
    /// </summary>
    public class GlobalSelectListCreatedArgs : GlobalSelectListLogArgs
    {
        public GlobalSelectListCreatedArgs(long listId, string listName) : base(listId)
        {
            ListName = listName;
        }

        public override Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions GlobalSelectListLogAction
        {
            get { return Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListCreated; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_GLOBAL_SELECT_LIST_CREATED", culture, ListName);
        }
    }

    public class GlobalSelectListDeletedArgs : GlobalSelectListLogArgs
    {
        public GlobalSelectListDeletedArgs(long listId, string listName) : base(listId)
        {
            ListName = listName;
        }

        public override Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions GlobalSelectListLogAction
        {
            get { return Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListDeleted; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_GLOBAL_SELECT_LIST_DELETED", culture, ListName);
        }
    }

    public class GlobalSelectListUpdatedArgs : GlobalSelectListLogArgs
    {
        public GlobalSelectListUpdatedArgs(long listId, string listName) : base(listId)
        {
            ListName = listName;
        }

        public override Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions GlobalSelectListLogAction
        {
            get { return Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListUpdated; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Strings.GetString("STR_RS_LOGENTRY_GLOBAL_SELECT_LIST_UPDATED", culture, ListName);
        }
    }

    /// <summary>
    /// Represents an entry in the GlobalSelectList log table.
    /// </summary>
    public class GlobalSelectListLogAuditEntry : DBAuditBase<rptdataproviderlog>
    {
        public GlobalSelectListLogAuditEntry() { }

        #region Public/internal

        /// <summary>
        /// Stored in extrainfo1, the same column ExternalDatabaseLogEntry uses for its own id.
        /// </summary>
        internal long GlobalSelectListId
        {
            get
            {
                return DataObject.extrainfo1;
            }
            set
            {
                DataObject.extrainfo1 = value;
            }
        }

        internal virtual Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions LogAction
        {
            get
            {
                // For example, Action 5 and SubAction 1 give (5 << 16) | 1 = 0x50001.
                return (Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions)((Action << 16) | SubAction);
            }
            set
            {
                // The shift keeps everything above bit 15 as the action and the 0xFFFF mask keeps
                // the low 16 bits as the subaction, so 0x50001 becomes 5 and 1.
                long action = (Convert.ToInt64(value) >> 16);
                long subAction = (Convert.ToInt64(value) & 0xFFFF);
                Action = action;
                SubAction = subAction;
            }
        }

        /// <summary>
        /// Writes a new log entry to the DataProviderLog tables
        /// </summary>
        /// <param name="session"></param>
        /// <param name="args"></param>
        /// <param name="da"></param>
        internal static long Log(ISession session, GlobalSelectListLogArgs args, DatabaseContext da = null)
        {

            GlobalSelectListLogAuditEntry l = new GlobalSelectListLogAuditEntry();
            // Only a concrete Session is attached as the session object; other ISession
            // implementations supply just their data source name.
            if (session is Session)
            {
                l.SessionObject = session;
            }
            else
            {
                l.DataSourceName = session.DataSourceName;
            }
            l.GlobalSelectListId = args.GlobalSelectListId;
            l.LogAction = args.GlobalSelectListLogAction;
            // The message is built in ServerLogLocale, which is read only after the session or
            // data source name is in place.
            l.Message = args.GetFormattedMessage(l.ServerLogLocale);
            // A supplied DatabaseContext is used for the save; when none is passed, the entry
            // saves itself.
            if (da == null)
            {
                l.Save();
            }
            else
            {
                l.Save(da);
            }

            // Read after the save, this is the row number the save left in the data object, for
            // callers that need to refer to the new log row.
            return l.DataObject.rptdataprovlognum;
        }

        internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
        {
            // Turns raw actionnum and subactionnum column values into a label by packing them with
            // GetAction first.
            return GetActionString(dataSourceName, GetAction(actionnum, subactionnum));
        }

        internal static string GetActionString(string dataSourceName, Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions action)
        {
            // Labels are localized in the server log locale of the given data source.
            CultureInfo culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;
            switch (action)
            {
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListCreated:
                    return Strings.GetString("STR_RS_LOGACTION_GLOBAL_SELECT_LIST_CREATED", culture);
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListDeleted:
                    return Strings.GetString("STR_RS_LOGACTION_GLOBAL_SELECT_LIST_DELETED", culture);
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions.GlobalSelectListUpdated:
                    return Strings.GetString("STR_RS_LOGACTION_GLOBAL_SELECT_LIST_UPDATED", culture);
                // Packed values that match none of the three list actions fall back to the
                // unknown-action string.
                default:
                    return Strings.GetString("STR_RS_LOGACTION_UNKNOWN", culture);
            }
        }
        #endregion

        #region Private/protected

        /// <summary>
        /// Returns the enum representation of the action and subaction numbers
        /// </summary>
        /// <returns></returns>
        private static Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions GetAction(long actionnum, long subactionnum)
        {
            // Uses the same 16-bit packing as the LogAction getter, so a row read back from the
            // table maps to the enum value it was written from.
            return (Meldanix.Common.Core.ReportServices.Enumerations.Logging.GlobalSelectListLogActions)((actionnum << 16) | subactionnum);
        }
        /// <summary>
        /// Log fills this from the args' formatted message, and the text is kept in
        /// rptdataprovlogtext.
        /// </summary>
        protected string Message
        {
            get
            {
                return DataObject.rptdataprovlogtext;
            }
            set
            {
                DataObject.rptdataprovlogtext = value;
            }
        }

        protected override void OnBeforeSave()
        {
            // An id of 0 is treated as unset, so an entry with no list id is rejected with
            // ArgumentException.
            if (GlobalSelectListId == 0)
            {
                throw new ArgumentException("Global Select List ID is not set on logging object.");
            }

            // The self-assignment re-runs the split. Action 0 with SubAction 0x30004 reads back as
            // 0x30004 and is stored as action 3 and subaction 4, keeping the subaction column
            // within 16 bits.
            LogAction = LogAction;
        }

        /// <summary>
        /// These write-only overrides route the base class's user, workstation, time, severity and
        /// trace values into their row columns.
        /// </summary>
        protected sealed override long UserId
        {
            set
            {
                DataObject.usernum = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours this override is not sealed, so a subclass may redirect the
        /// workstation value.
        /// </summary>
        protected override long WorkstationId
        {
            set
            {
                DataObject.registernum = value;
            }
        }

        protected sealed override DateTime LogTime
        {
            set
            {
                DataObject.logdate = value;
            }
        }

        protected sealed override long SeverityFlag
        {
            set
            {
                DataObject.severityflag = value;
            }
        }

        protected sealed override long TraceLvl
        {
            set
            {
                DataObject.tracelvl = value;
            }
        }

        /// <summary>
        /// Action and SubAction have getters because LogAction combines them; they map to actionnum
        /// and subactionnum.
        /// </summary>
        protected sealed override long Action
        {
            get
            {
                return DataObject.actionnum;
            }
            set
            {
                DataObject.actionnum = value;
            }
        }

        protected sealed override long SubAction
        {
            get
            {
                return DataObject.subactionnum;
            }
            set
            {
                DataObject.subactionnum = value;
            }
        }

        #endregion
    }
}
