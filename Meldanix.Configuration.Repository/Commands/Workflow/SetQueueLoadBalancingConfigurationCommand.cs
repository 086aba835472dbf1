/*
 * Records a change to a workflow queue's load balancing settings as a command scoped to a life
 * cycle. ExecuteAsync does nothing beyond resolving the queue's life cycle and storing its ID for
 * LifeCycleID and RemoveDeletedItems. SerializeAsync adds the queue's data objects and its load
 * balance type and member type as longs, read from the queue at serialization time. IsEqualTo
 * matches commands on the same queue instance, and AllowMultiple is false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetQueueLoadBalancingConfigurationCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        /// <summary>
        /// Null until ExecuteAsync stores the life cycle ID.
        /// </summary>
        private ItemID _lifeCycleID;

        public SetQueueLoadBalancingConfigurationCommand(WFQueue queue)
            : base(RepositoryCommandType.WorkflowSetQueueLoadBalancingConfiguration, CommandScope.LifeCycle)
        {
            this._queue = queue;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by queue reference only.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            return command is SetQueueLoadBalancingConfigurationCommand typedOtherCommand &&
                   typedOtherCommand._queue == this._queue;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(
            CancellationToken cancellation)
        {
            return this.ReturnItemAndParentsAsync(this._queue, cancellation);
        }

        /// <summary>
        /// True when the stored life cycle or the queue has been removed; before execution only the
        /// queue ID is checked.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
                return true;
            return this._queue != null && removeIDList.Contains(this._queue.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Unlike the group removal commands, this lookup passes the cancellation token
            // through.
            var lifeCycle = await this._queue.GetLifeCycleAsync(cancellation);
            _lifeCycleID = lifeCycle.ID;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The queue's data objects are added before the two load balancing values are set.
            await command.AddDataObjectsAsync(this._queue);
            // Both enum values are cast to long, so the serialized values are their numeric
            // values.
            command.SetProperty("LoadBalanceType",
                (long)_queue.LoadBalanceType);
            command.SetProperty("LoadBalanceMemberType", (long)_queue.LoadBalanceMemberType);
            return command;
        }
    }
}
