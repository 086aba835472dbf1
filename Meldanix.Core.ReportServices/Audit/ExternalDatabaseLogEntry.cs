/*
 * Writes audit rows about an external database into the rptdataproviderlog table. The static Log
 * method builds an entry from a session and an ExternalDatabaseLogArgs, fills in the id, action
 * and localized message, saves the entry and returns the new row number. LogAction splits one enum
 * value across two stored columns: the action goes in the bits above 16 and the subaction in the
 * low 16 bits. GetActionString reverses that pairing to produce a localized label.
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
    /// Represents an entry in the ExternalDatabase log table
    /// </summary>
    public class ExternalDatabaseLogEntry : DBAuditBase<rptdataproviderlog>
    {

        #region Public/internal

        /// <summary>
        /// The external database id is kept in the generic extrainfo1 column, and OnBeforeSave
        /// treats 0 as unset.
        /// </summary>
        internal long ExternalDatabaseId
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

        internal virtual Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions LogAction
        {
            get
            {
                // Rebuilds the enum from the two columns, so Action 2 and SubAction 3 give (2 <<
                // 16) | 3 = 0x20003.
                return (Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions)((Action << 16) | SubAction);
            }
            set
            {
                // Splits the enum value so that 0x20003 yields action 2 and subaction 3. The mask
                // keeps only the low 16 bits, so the pair round-trips through the getter.
                long action = (Convert.ToInt64(value) >> 16);
                long subAction = (Convert.ToInt64(value) & 0xFFFF);
                Action = action;
                SubAction = subAction;
            }
        }

        /// <summary>
        /// Writes a new log entry to the ExternalDatabaseLog tables
        /// </summary>
        /// <param name="session"></param>
        /// <param name="args"></param>
        /// <param name="da"></param>
        internal static long Log(ISession session, ExternalDatabaseLogArgs args, DatabaseContext da = null)
        {

            ExternalDatabaseLogEntry l = new ExternalDatabaseLogEntry();
            // A full Session is attached whole, while any other ISession contributes only its data
            // source name.
            if (session is Session)
            {
                l.SessionObject = session;
            }
            else
            {
                l.DataSourceName = session.DataSourceName;
            }
            l.ExternalDatabaseId = args.ExternalDatabaseId;
            l.LogAction = args.ExternalDatabaseLogAction;
            // The message is formatted in ServerLogLocale, which is read only after the session or
            // data source name has been set above.
            l.Message = args.GetFormattedMessage(l.ServerLogLocale);
            // With no DatabaseContext the entry saves on its own; otherwise it saves through the
            // caller's context.
            if (da == null)
            {
                l.Save();
            }
            else
            {
                l.Save(da);
            }

            // The row number is read after saving, so it is whatever the save left in the data
            // object.
            return l.DataObject.rptdataprovlognum;
        }

        internal static string GetActionString(string dataSourceName, long actionnum, long subactionnum)
        {
            return GetActionString(dataSourceName, GetAction(actionnum, subactionnum));
        }

        internal static string GetActionString(string dataSourceName, Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions action)
        {
            // The label is localized in the server log locale of the named data source.
            CultureInfo culture = SystemProperties.GetSystemProperties(dataSourceName).ServerLogLocale;
            switch (action)
            {
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions.DashboardCreated:
                    return Strings.GetString("STR_RS_LOGACTION_DASHBOARD_CREATED", culture);
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions.DashboardDeleted:
                    return Strings.GetString("STR_RS_LOGACTION_DASHBOARD_DELETED", culture);
                case Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions.DashboardUpdated:
                    return Strings.GetString("STR_RS_LOGACTION_DASHBOARD_UPDATED", culture);
                // Any other value gets the unknown-action string.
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
        private static Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions GetAction(long actionnum, long subactionnum)
        {
            return (Meldanix.Common.Core.ReportServices.Enumerations.Logging.ExternalDatabaseLogActions)((actionnum << 16) | subactionnum);
        }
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
            // An id of 0 means ExternalDatabaseId was never assigned, so the entry is rejected
            // with ArgumentException.
            if (ExternalDatabaseId == 0)
            {
                throw new ArgumentException("External Database ID is not set on logging object.");
            }
            // Reading LogAction and writing it back re-splits the stored pair. With Action 1 and
            // SubAction 0x10002, the getter gives 0x10002 and the setter stores action 1 and
            // subaction 2, so the subaction column ends up within 16 bits.
            LogAction = LogAction;
        }

        /// <summary>
        /// These are write-only overrides: the base class supplies each audit value and it lands in
        /// one row column.
        /// </summary>
        protected sealed override long UserId
        {
            set
            {
                DataObject.usernum = value;
            }
        }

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
