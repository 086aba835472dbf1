/*
 * Wraps detaching a rule from a workflow task list as a life-cycle-scoped command. ExecuteAsync,
 * reachable only through ICommandInternal, awaits the task list's life cycle and records its ID,
 * or null if there is none, for LifeCycleID. It then passes the rule and the cancellation token to
 * the task list's DetachTaskAsync. RemoveDeletedItems checks the recorded life cycle, then the
 * parent, then the rule, and SerializeAsync writes the parent and rule IDs.
 */
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// This command can be used to remove an exisiting WFRule instance from a WFTaskList.
    /// </summary>
    public class RemoveRuleFromTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFRule _rule;
        /// <summary>
        /// Null until ExecuteAsync runs, and still null afterwards if the task list reported no
        /// life cycle.
        /// </summary>
        private ItemID _lifeCycleID;

        public RemoveRuleFromTaskListCommand(WFTaskList parentTaskList, WFRule rule)
            : base(RepositoryCommandType.RemoveRuleFromTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _rule = rule;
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
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID))
                return true;
            if ((_parentTaskList != null) && removeIDList.Contains(_parentTaskList.ID))
                return true;
            // The rule is checked last. For example, a list containing both the parent's ID and
            // the rule's ID returns true at the parent check.
            return removeIDList.Contains(_rule.ID);
        }
        
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            // Recorded before the detach is awaited, so it is set even if the detach throws.
            _lifeCycleID = lifeCycle?.ID;
            await _parentTaskList.DetachTaskAsync(_rule, cancellation);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(
                "ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            command.SetProperty(
                "RuleID", Utility.GetItemIDAsPropertyValue(_rule.ID));
            return Task.FromResult(command);
        }
    }
}
