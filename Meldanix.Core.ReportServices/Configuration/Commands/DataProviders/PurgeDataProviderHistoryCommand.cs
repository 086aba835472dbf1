/*
 * Deletes data provider log rows up to a given date and records that purge in the admin log. Only
 * callers with FullControl pass PreExecute. Execute runs one parameterized delete and then saves a
 * purge log entry that carries the same date.
 */
using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogAdminItem;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
    [CommandHandler(CommandType.PurgeDataProviderHistory)]
    internal class PurgeDataProviderHistoryCommand : CommandHandler
    {
        public PurgeDataProviderHistoryCommand(Element cmdData) : base(cmdData)
        {
            this.RequireLockScope = false;
            // A missing "todate" converts to DateTime.MinValue. In that case only log rows dated
            // at that minimum can match the delete.
            this._toDate = Convert.ToDateTime(cmdData["todate"]);
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            ProductPrivilegeFlags productPrivilege = Module.GetProductPrivilege(args.Session);
            if (!productPrivilege.IsFlagSet(ProductPrivilegeFlags.FullControl))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_ONLY_ADMINS_CAN_PURGE_HISTORY", new object[0]));
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // The date is inclusive (LOGDATE <= toDate) and is bound to the Value placeholder.
            // Only rows whose ACTIONNUM equals 4 are removed; other log rows stay whatever their
            // date.
            global::Meldanix.Data.IModifierQuery modifierQuery = Delete<rptdataproviderlog>.Where.Column(rptdataproviderlog.Columns.LOGDATE).LessThanEquals.Value.And.Column(rptdataproviderlog.Columns.ACTIONNUM).Equals.ConstantValue(4L).EndQuery;
            args.DataAccess.Delete_New(modifierQuery, new object[]
            {
                this._toDate
            });
            PurgeDataProviderHistoryLogEntry purgeLogEntry = new PurgeDataProviderHistoryLogEntry();
            // A Core.Session is attached whole to the entry. Any other session type contributes
            // only its data source name.
            if (args.Session is global::Meldanix.Core.Session)
            {
                purgeLogEntry.SessionObject = args.Session;
            }
            else
            {
                purgeLogEntry.DataSourceName = args.Session.DataSourceName;
            }
            purgeLogEntry.PurgeDate = this._toDate;
            purgeLogEntry.Save();
        }

        private readonly DateTime _toDate;
    }
}
