using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Attaches an existing rule to a task list rather than creating one.
    /// </summary>
    public class AddRuleToTaskListCommand : CommandBase, ICommandInternal, ICommand
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFRule _rule;
        /// <summary>
        /// When false, execute only records the life cycle and leaves the attach undone, for cases
        /// where the link already exists in the repository.
        /// </summary>
        private readonly bool _executeOnRepository;
        /// <summary>
        /// Filled in on execute from the parent list's life cycle; null until then, or if the
        /// parent has no life cycle.
        /// </summary>
        private ItemID _lifeCycleID;

        /// <summary>
        /// Default constructor used by the factory method.
        /// </summary>
        /// <param name="parentTaskList">Task list to contain the rule.</param>
        /// <param name="rule">The rule to attach to the parent task list.</param>
        /// <param name="executeOnRepository">True to execute command on repository</param>
        public AddRuleToTaskListCommand(WFTaskList parentTaskList, WFRule rule, bool executeOnRepository = true)
            : base(RepositoryCommandType.CommandTypeAttachTaskToTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _rule = rule;
            _executeOnRepository = executeOnRepository;
        }

        public override ItemID LifeCycleID
        {
            get { return _lifeCycleID; }
        }
        
        /// <summary>
        /// Update list of items to include all task lists attached to the attach to parent task list
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>List of dirty repository items</returns>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
        }

        /// <summary>
        /// Verify that the ID of this task list is still in the given list of repository IDs
        /// </summary>
        /// <param name="removeIDList">List of repository IDs</param>
        /// <returns>True if ID of this task list is still in the given list of repository IDs</returns>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Remove this command if the life cycle has been removed
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                // Once the life cycle is known, deleting it drops the command regardless of the
                // two lists.
                return true;
            }

            // Remove this command if either task list has been removed from the _repository or it is already marked for removal
            return ((_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID)) || removeIDList.Contains(_rule.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The life cycle is captured before the attach, so RemoveDeletedItems can match it
            // even when the attach is skipped.
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle?.ID;

            if (_executeOnRepository)
            {
                await _parentTaskList.AttachTaskAsync(_rule, cancellation);
            }
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // Both IDs go through the same helper, so the receiver gets them in one property
            // format.
            data.SetProperty("ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            data.SetProperty("RuleID", Utility.GetItemIDAsPropertyValue(_rule.ID));
            return Task.FromResult(data);
        }
    }
}
