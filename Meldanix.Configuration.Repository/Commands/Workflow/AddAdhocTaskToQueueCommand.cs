/*
 * Records that an ad hoc task list is attached to a workflow queue, as a repository command scoped
 * to a life cycle. The constructor only stores the queue and the task list. ExecuteAsync looks up
 * the queue's life cycle, keeps its ID and then attaches the task list. Until that runs,
 * LifeCycleID is null and RemoveDeletedItems skips its life-cycle check. SerializeAsync sends only
 * the queue and task list IDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddAdhocTaskToQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        private readonly WFTaskList _adhocTask;
        /// <summary>
        /// Only ExecuteAsync fills this in, so it is null before execution, and RemoveDeletedItems
        /// guards against that.
        /// </summary>
        private ItemID _lifeCycleID;


        [ExcludeFromTargetCoverage]
        public AddAdhocTaskToQueueCommand(WFQueue queue, WFTaskList adhocTask)
            : base(RepositoryCommandType.AddAdhocTaskToQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _adhocTask = adhocTask;
        }


        public override ItemID LifeCycleID
        {
            [ExcludeFromTargetCoverage]
            get
            {
                return _lifeCycleID;
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // If the queue's life cycle is deleted, this returns true even when neither the queue
            // nor the task list is in the list.
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_adhocTask.ID) || (_queue != null && removeIDList.Contains(_queue.ID));
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            // The life cycle ID is stored before the attach call, so it is already set if
            // attaching fails.
            _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
            await _queue.AttachAdhocTaskAsync(_adhocTask, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            data.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_adhocTask.ID));
            return Task.FromResult(data);
        }
    }
}
