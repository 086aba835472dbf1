/*
 * Three commands delete log rows dated on or before a requested date, each for a different log
 * table: dashboard history, report history and report execution history. Each constructor reads
 * the todate field and turns off the lock-scope requirement. PreExecute lets only product
 * administrators proceed. Execute runs one bulk delete and then saves an admin log entry that
 * records the purge date. The dashboard and report purges share that setup through
 * PurgeItemHistoryCommand, while the execution-history purge repeats it in its own class.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    internal abstract class PurgeItemHistoryCommand : CommandHandler
    {
        /// <summary>
        /// Cutoff date; rows whose log date equals it are purged too, because the delete uses
        /// less-than-or-equals.
        /// </summary>
        protected readonly DateTime _toDate;

        public PurgeItemHistoryCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;
            _toDate = Convert.ToDateTime(cmdData["todate"]);
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // A session whose product privilege lacks the administrator flag gets
            // InsufficientPrivilegeError before any row is touched.
            if (!FlagUtility.IsFlagSet(Module.GetProductPrivilege(args.Session), ProductPrivilegeFlags.PRODUCT_ADMINISTRATOR))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_ONLY_ADMINS_CAN_PURGE_HISTORY"));
            }
        }
    }

    [Configuration.CommandHandlerAttribute(CommandType.PurgeDashboardHistory)]
    internal class PurgeDashboardHistoryCommand : PurgeItemHistoryCommand
    {
        public PurgeDashboardHistoryCommand(Element cmdData) : base(cmdData)
        {
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // Removes every dashboard log row up to and including the cutoff in a single
            // statement.
            args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardlog>.Where.Column(dashboardlog.Columns.LOGDATE).LessThanEquals.Value.EndQuery, _toDate);

            var ale = new LogAdminItem.PurgeDashboardHistoryLogEntry();

            // The entry gets the full session object when the session is a Session; otherwise only
            // the data source name is recorded.
            if (args.Session is Session session)
                ale.SessionObject = session;
            else
                ale.DataSourceName = args.Session.DataSourceName;
            ale.PurgeDate = _toDate;
            ale.Save();
        }
    }

    [Configuration.CommandHandlerAttribute(CommandType.PurgeReportHistory)]
    internal class PurgeReportHistoryCommand : PurgeItemHistoryCommand
    {
        public PurgeReportHistoryCommand(Element cmdData) : base(cmdData)
        {
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // Applies the same inclusive cutoff to the report log table.
            args.DataAccess.Delete_New(Meldanix.Data.Delete<rptreportlog>.Where.Column(rptreportlog.Columns.LOGDATE).LessThanEquals.Value.EndQuery, _toDate);

            var ale = new LogAdminItem.PurgeReportHistoryLogEntry
            {
                SessionObject = args.Session,
                PurgeDate = _toDate
            };
            ale.Save();
        }
    }

    [CommandHandler(CommandType.PurgeExecutionHistory)]
    internal class PurgeExecutionHistoryCommand : CommandHandler
    {
        /// <summary>
        /// Same inclusive cutoff as the item purges, parsed from the todate field.
        /// </summary>
        private readonly DateTime _toDate;

        public PurgeExecutionHistoryCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;
            _toDate = Convert.ToDateTime(cmdData["todate"]);
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Same administrator-only rule as PurgeItemHistoryCommand.
            if (!FlagUtility.IsFlagSet(Module.GetProductPrivilege(args.Session), ProductPrivilegeFlags.PRODUCT_ADMINISTRATOR))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_ONLY_ADMINS_CAN_PURGE_HISTORY"));
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // Purges the execution transaction log rows dated on or before the cutoff.
            args.DataAccess.Delete_New(Meldanix.Data.Delete<rptdptransactionlog>.Where.Column(rptdptransactionlog.Columns.LOGDATE).LessThanEquals.Value.EndQuery, _toDate);
            var ale = new LogAdminItem.PurgeRPTExecutionHistoryLogEntry();
            if (args.Session is Session session)
                ale.SessionObject = session;
            else
                ale.DataSourceName = args.Session.DataSourceName;
            ale.PurgeDate = _toDate;
            ale.Save();
        }
    }
}
