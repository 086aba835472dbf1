/*
 * Creates an ad hoc task list in a lifecycle and can attach it to a queue. One constructor takes
 * the lifecycle directly. The other takes a queue and uses the queue's lifecycle, which also makes
 * ExecuteAsync attach the new task list to that queue. The created task list is kept for dirty
 * tracking, deletion checks and serialization, so those reflect what execution produced.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddAdhocTaskCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private readonly WFLifeCycle _lifeCycle;
        private readonly WFQueue _queue;
        private readonly string _name;
        #endregion

        #region Constructors
        public AddAdhocTaskCommand(WFLifeCycle lifeCycle, string name) : base(RepositoryCommandType.AddAdhocTask, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _name = name;
        }

        /// <summary>
        /// The lifecycle is read from the queue here, so it is fixed when the command is built.
        /// </summary>
        public AddAdhocTaskCommand(WFQueue queue, string name) : base(RepositoryCommandType.AddAdhocTask, CommandScope.LifeCycle)
        {
            _lifeCycle = queue.LifeCycle;
            _queue = queue;
            _name = name;
        } 
        #endregion

        #region Properties
        public WFTaskList TaskList => _createdTaskList;
        #endregion

        #region Private Fields
        /// <summary>
        /// Null until ExecuteAsync runs; set to the task list returned by CreateAdHocTaskAsync.
        /// </summary>
        private WFTaskList _createdTaskList;
        #endregion

        #region Public Methods
        /// <summary>
        /// Known from construction, unlike commands whose lifecycle comes from an item they create.
        /// </summary>
        public override Common.Core.Configuration.ItemID LifeCycleID => _lifeCycle.ID;
        
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_createdTaskList, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIDList)
        {
            if (removeIDList.Contains(_lifeCycle.ID))
            {
                return true;
            }
            // Before execution the created task list is null, so there is nothing more to match.
            return _createdTaskList != null && removeIDList.Contains(_createdTaskList.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The task list is created first because the queue attach needs it.
            _createdTaskList = await WFTaskList.CreateAdHocTaskAsync(repository, _lifeCycle, _name, cancellation);
            // Only the queue constructor sets _queue, so a command built from a lifecycle skips
            // this attach.
            if (_queue != null)
            {
                await _queue.AttachAdhocTaskAsync(_createdTaskList, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The payload carries the created task list's data, so execution must come before
            // serialization.
            await command.AddDataObjectsAsync(_createdTaskList);

            command.SetProperty("LifeCycleID", _lifeCycle.ID.DatabaseID);
            if (_queue != null)
            {
                // QueueID is present only for queue-based commands; receivers see no key
                // otherwise.
                command.SetProperty("QueueID", _queue.ID.DatabaseID);
            }

            return command;
        }
        #endregion
    }
}
