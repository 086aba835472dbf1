/*
 * Wraps removing a filter rule from a workflow task list as a life-cycle-scoped command.
 * ExecuteAsync, reachable only through ICommandInternal, awaits the task list's life cycle,
 * records its ID for LifeCycleID, then awaits the removal of the rule. RemoveDeletedItems treats
 * the command as touching a deleted item when the recorded life cycle, the parent task list or the
 * rule appears in the given list. SerializeAsync writes the parent task list and rule IDs.
 */
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// This command can be used to remove an exisiting WFRule instance from a WFTaskList.
    /// </summary>
    public class RemoveFilterRuleFromTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFRule _filterRule;
        private ItemID _lifeCycleID;

        public RemoveFilterRuleFromTaskListCommand(WFTaskList parentTaskList, WFRule filterRule)
            : base(RepositoryCommandType.RemoveFilterRuleFromTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _filterRule = filterRule;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation); // Return both itself and the LifeCycle
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID)) return true;
            if ((_parentTaskList != null) && removeIDList.Contains(_parentTaskList.ID)) return true;
            // Reached only when neither earlier check matched. For example, a list holding just
            // the rule's ID returns true here.
            return removeIDList.Contains(_filterRule.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            // The null-conditional leaves _lifeCycleID null when the task list has no life cycle,
            // and RemoveDeletedItems then skips its first check.
            _lifeCycleID = lifeCycle?.ID;

            // Awaited after the ID is stored, so LifeCycleID is set even if the removal throws.
            await _parentTaskList.RemoveFilterRuleAsync(_filterRule);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(
                "ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            command.SetProperty(
                "FilterRuleID", Utility.GetItemIDAsPropertyValue(_filterRule.ID));
            return Task.FromResult(command);
        }
    }
}
