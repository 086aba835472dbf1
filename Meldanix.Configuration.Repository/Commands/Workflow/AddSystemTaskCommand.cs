using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Repository Command to add a new SystemTask or Unity System Task with a default TaskList to an existing MapWorkflow
    /// </summary>
    public class AddSystemTaskCommand : CommandBase, ICommandInternal, ICommand
    {
        private readonly string _name;
        private readonly WorkItemType _contentType;
        private readonly bool _isUnity;
        private readonly long _contentClassID;
        /// <summary>
        /// Null until executed; no guard prevents a second execute from creating another task.
        /// </summary>
        private WFTaskList _systemTask;

        /// <summary>
        /// Create a new AddSystemTaskCommand
        /// </summary>
        /// <param name="name">Name of the new System Task or Unity Task</param>
        /// <param name="isUnity">If the task being added is a unity system task, TRUE if it is</param>
        /// <param name="contentType">content type of the system task</param>
        /// <param name="contentClassID">Content class ID of the system task</param>
        public AddSystemTaskCommand(string name, bool isUnity, WorkItemType contentType, long contentClassID)
            : base(RepositoryCommandType.CommandTypeAddSystemTask, CommandScope.None)
        {
            _name = name;
            _contentType = contentType;
            _isUnity = isUnity;
            _contentClassID = contentClassID;
        }

        /// <summary>
        /// Newly created WFTaskList, null until command has been executed.
        /// </summary>
        public WFTaskList SystemTask
        {
            get { return _systemTask; }
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_systemTask, cancellation);
        }

        /// <summary>
        /// Removes the command if the command has been removed
        /// </summary>
        /// <param name="removeIDList">IDs to remove</param>
        /// <returns>true if this command has been deleted</returns>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Reads the created task's ID, so this throws if called before execution.
            return removeIDList.Contains(_systemTask.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // A Unity task also takes the content type and class ID; a plain system task uses only
            // the name.
            if (_isUnity)
            {
                _systemTask = await WFTaskList.CreateUnitySystemTaskAsync(repository, _name, _contentType, _contentClassID, cancellation).ConfigureAwait(false);
            }
            else
            {
                _systemTask = await WFTaskList.CreateSystemTaskAsync(repository, _name, cancellation).ConfigureAwait(false);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            await data.AddDataObjectsAsync(_systemTask);
            return data;
        }
    }
}
