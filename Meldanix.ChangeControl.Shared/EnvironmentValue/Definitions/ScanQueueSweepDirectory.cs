/*
 * Binds an environment value to the SWEEPDIR column of scanqueue for WorkflowRemoteServer items,
 * with all behaviour inherited.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class ScanQueueSweepDirectory : StaticColumnValueDefinition
    {
        /// <summary>
        /// No overrides follow, so the sweep directory uses the base defaults for sensitivity and
        /// restrictions.
        /// </summary>
        public ScanQueueSweepDirectory() : base(
            EnvironmentValueType.ScanQueueSweepDirectory,
            MigrationItemType.WorkflowRemoteServer, 
            scanqueue.TableName,
            scanqueue.Columns.SWEEPDIR)
        {
        }
    }
}
