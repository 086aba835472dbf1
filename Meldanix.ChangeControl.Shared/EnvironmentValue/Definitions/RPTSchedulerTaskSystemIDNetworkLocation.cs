/*
 * Supplies the network location of SystemID-type scheduler tasks as an environment value. IsEvRow
 * filters scheduler task rows to type SystemID, both for the base class and at the start of
 * GetSourceValue. The value then comes from the rptschedulertask row sharing the task's
 * SCHEDTASKNUM, which GetRowId also returns as the row key.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class RPTSchedulerTaskSystemIDNetworkLocation : ConditionalColumnValueDefinition, IRowIdentifier
    {
        public RPTSchedulerTaskSystemIDNetworkLocation() : base(
            EnvironmentValueType.RPTSchedulerTaskSystemIDNetworkLocation,
            MigrationItemType.RPTSchedulerTask,
            rptschedulertask.TableName,
            "networklocation",
            IsEvRow)
        {
        }

        public long GetRowId(TscRowWrapper row)
        {
            return row.Data.GetValueAsLong(rptschedulertask.Columns.SCHEDTASKNUM);
        }

        /// <summary>
        /// Expects a row that carries the schedulertask SCHEDTASKTYPE column. Any type other than
        /// SystemID makes both the base predicate and GetSourceValue skip the row.
        /// </summary>
        private static bool IsEvRow(DatabaseRow row)
        {
            return row.GetColumnAsLong(schedulertask.Columns.SCHEDTASKTYPE) == (int) ScheduledTaskType.SystemID;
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

            // A task with SCHEDTASKNUM 7 and type SystemID reads NETWORKLOCATION from the
            // rptschedulertask row with SCHEDTASKNUM 7. A missing row gives NoValue.
            if (!valueReader.TryGetSingleRow(rptschedulertask.TableName, rptschedulertask.Columns.SCHEDTASKNUM, 
                    configItemRow.GetColumnAsLong(schedulertask.Columns.SCHEDTASKNUM), out var row))
            {
                return ValueWrapper.NoValue;
            }

            return new ValueWrapper(row.GetColumnAsString(rptschedulertask.Columns.NETWORKLOCATION));
        }
    }
}
