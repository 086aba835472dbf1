/*
 * Adds a transition from one queue to another and can copy graphics settings from an existing
 * transition. Execution first gets the source queue's life cycle to fill LifeCycleID. It then asks
 * the source queue to create the transition, which is stored for Transition and for serialization.
 * The source queue and its parents are reported as dirty. Serialization sends only the new
 * transition's data objects, so it depends on execution having run.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{


    public class AddTransitionCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _fromQueue = null;
        private readonly WFQueue _toQueue = null;
        private readonly WFTransition _copyGfxSettingsFromTransition = null;
        private WFTransition _transition = null;
        private ItemID _lifeCycleID = null;

        /// <summary>
        /// The two-queue overload passes null as the transition to copy graphics settings from.
        /// </summary>
        public AddTransitionCommand(WFQueue fromQueue, WFQueue toQueue) : this(fromQueue, toQueue, null) { }

        public AddTransitionCommand(WFQueue fromQueue, WFQueue toQueue, WFTransition copyGfxSettingsFromTransition)
            : base(RepositoryCommandType.AddWfTransition, CommandScope.LifeCycle)
        {
            _fromQueue = fromQueue;
            _toQueue = toQueue;
            _copyGfxSettingsFromTransition = copyGfxSettingsFromTransition;
        }

        public WFTransition Transition => _transition;

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_fromQueue, cancellation);
        }

        /// <summary>
        /// _transition is only checked once execution has created it; before that, the queues and
        /// life cycle are checked.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            // Deleting either end queue drops the command. The transition's own ID can only match
            // after execution has set _transition.
            return removeIDList.Contains(_fromQueue.ID)
                || removeIDList.Contains(_toQueue.ID)
                || (_transition != null && removeIDList.Contains(_transition.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                _lifeCycleID = (await _fromQueue.GetLifeCycleAsync(cancellation)).ID;
                // The source queue creates the transition; the target queue and the optional
                // settings template are passed to it.
                var transition = await _fromQueue.AddTransitionToQueueAsync(_toQueue, _copyGfxSettingsFromTransition, cancellation).ConfigureAwait(false);
                _transition = transition;
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            // _transition is null until ExecuteAsync has run.
            await command.AddDataObjectsAsync(_transition).ConfigureAwait(false);
            return command;
        }
    }
}
