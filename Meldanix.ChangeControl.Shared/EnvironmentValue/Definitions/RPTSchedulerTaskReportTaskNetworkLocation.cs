/*
 * Supplies the network location of report-type scheduler tasks as an environment value. IsEvRow
 * admits only scheduler task rows whose type is RepTask. It serves both as the predicate given to
 * the base class and as the first check in GetSourceValue. The value is then read from the
 * rptschedreporttask row joined on SCHEDTASKNUM, and GetRowId returns that same key.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class RPTSchedulerTaskReportTaskNetworkLocation : ConditionalColumnValueDefinition, IRowIdentifier
    {
        public RPTSchedulerTaskReportTaskNetworkLocation() : base(
            EnvironmentValueType.RPTSchedulerTaskReportTaskNetworkLocation,
            MigrationItemType.RPTSchedulerTask,
            rptschedreporttask.TableName,
            "networklocation",
            IsEvRow)
        {
        }

        public long GetRowId(TscRowWrapper row)
        {
            return row.Data.GetValueAsLong(rptschedreporttask.Columns.SCHEDTASKNUM);
        }

        /// <summary>
        /// Reads the type from the schedulertask SCHEDTASKTYPE column, so the row passed in must be
        /// a scheduler task row, not a report task row.
        /// </summary>
        private static bool IsEvRow(DatabaseRow row)
        {
            return row.GetColumnAsLong(schedulertask.Columns.SCHEDTASKTYPE) == (int) ScheduledTaskType.RepTask;
        }

        /// <inheritdoc />
        public override ValueWrapper GetSourceValue(
            MigrationItemType configType, 
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            if (!IsEvRow(configItemRow))
            {
                return ValueWrapper.NoValue;
            }

            // Joins on SCHEDTASKNUM: a scheduler task row numbered 42 selects the
            // rptschedreporttask row whose SCHEDTASKNUM is 42. When TryGetSingleRow finds no such
            // row, the result is NoValue rather than an exception.
            if (!valueReader.TryGetSingleRow(rptschedreporttask.TableName, rptschedreporttask.Columns.SCHEDTASKNUM, 
                    configItemRow.GetColumnAsLong(schedulertask.Columns.SCHEDTASKNUM), out var row))
            {
                return ValueWrapper.NoValue;
            }

            return new ValueWrapper(row.GetColumnAsString(rptschedreporttask.Columns.NETWORKLOCATION));
        }
    }
}
