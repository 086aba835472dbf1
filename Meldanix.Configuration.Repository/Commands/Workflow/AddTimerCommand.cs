/*
 * Creates a workflow timer inside a life cycle, optionally attaching it to a queue, and records it
 * so it can be saved and replayed on the client. The constructors only store their arguments; the
 * timer exists only after ExecuteAsync runs. Timer, GetDirtyItemsAsync, RemoveDeletedItems and
 * SerializeAsync all read the _timer set there, so they must be called after execution.
 * Serialization sends the timer's data objects, its task list when it has one, the parent queue's
 * database ID when a queue was given, and the timer's content type as a number.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddTimerCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle = null;
        private readonly WFQueue _queue = null;
        private readonly string _name = string.Empty;
        /// <summary>
        /// Not readonly because ExecuteAsync assigns it; it stays null until then.
        /// </summary>
        private WFTimer _timer = null;
        private readonly bool _isRuleQueueTimer = false;
        private readonly bool _isUnitySchedulerTimer = false;

        public AddTimerCommand(WFLifeCycle lifeCycle, string name, bool isUnitySchedulerTimer, bool isRuleQueueTimer = false)
            : base(RepositoryCommandType.AddTimerAction, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _name = name;
            _isUnitySchedulerTimer = isUnitySchedulerTimer;
            _isRuleQueueTimer = isRuleQueueTimer;
        }
        /// <summary>
        /// The queue overload takes the life cycle from the queue, so LifeCycleID and the
        /// life-cycle check in RemoveDeletedItems behave as with the first constructor.
        /// </summary>
        public AddTimerCommand(WFQueue queue, string name, bool isUnitySchedulerTimer, bool isRuleQueueTimer = false)
            : base(RepositoryCommandType.AddTimerAction, CommandScope.LifeCycle)
        {
            _lifeCycle = queue.LifeCycle;
            _queue = queue;
            _name = name;
            _isUnitySchedulerTimer = isUnitySchedulerTimer;
            _isRuleQueueTimer = isRuleQueueTimer;
        }

        public WFTimer Timer => _timer;

        public override ItemID LifeCycleID => _lifeCycle.ID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_timer, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
            {
                return true;
            }
            // With the life-cycle constructor _queue is null, so only the timer's ID is checked;
            // with a queue, deleting that queue also drops the command.
            return removeIDList.Contains(_timer.ID) || (_queue != null && removeIDList.Contains(_queue.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                _timer = await WFTimer.CreateAsync(repository, _lifeCycle, _name, _isUnitySchedulerTimer, _isRuleQueueTimer, cancellation);
                // The queue is attached only after the timer has been fully created, and only when
                // the queue constructor was used.
                if (_queue != null)
                {
                    await _queue.AttachTimerAsync(_timer, cancellation);
                }
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_timer).ConfigureAwait(false);

            WFTaskList taskList = await _timer.GetTaskListAsync(cancellation);
            if (taskList != null)
            {
                command.AddDataObject(taskList.dataObject, String.Empty);
            }

            if (_queue != null)
            {
                command.SetProperty("ParentQueueID", _queue.ID.DatabaseID);
            }

            // The content type is converted to a 64-bit integer and sent as its string form.
            command.SetProperty("ContentType", Convert.ToInt64(_timer.ContentTypeID.Type).ToString());

            return command;
        }
    }
}
