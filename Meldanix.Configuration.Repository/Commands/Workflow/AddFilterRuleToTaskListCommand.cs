/*
 * Links an existing filter rule into a parent task list, as a command scoped to a life cycle.
 * ExecuteAsync always records the parent's life cycle ID and allows the parent to have none. It
 * inserts the rule only when executeOnRepository was true. If it was false, the command still
 * reports the parent as dirty and still serializes both IDs, but never calls AddFilterRuleAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddFilterRuleToTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFRule _filterRule;
        private readonly bool _executeOnRepository;
        /// <summary>
        /// Position passed to AddFilterRuleAsync. It defaults to -1, the same value
        /// AddFilterRuleCommand passes when it adds a new rule.
        /// </summary>
        private readonly int _insertIndex;
        private ItemID _lifeCycleID;


        [ExcludeFromTargetCoverage]
        public AddFilterRuleToTaskListCommand(WFTaskList parentTaskList, WFRule filterRule, bool executeOnRepository, int insertIndex = -1)
            : base(RepositoryCommandType.AddFilterRuleToTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _filterRule = filterRule;
            _executeOnRepository = executeOnRepository;
            _insertIndex = insertIndex;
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
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // This is null before ExecuteAsync and also after it when the parent had no life
            // cycle. In both cases only the parent and rule IDs are checked.
            if (LifeCycleID != null && removeIDList.Contains(LifeCycleID))
            {
                return true;
            }

            return (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID)) ||
                    removeIDList.Contains(_filterRule.ID);
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            var parentTaskListLifeCycle = await _parentTaskList.GetLifeCycleAsync();
            // The null-conditional operator keeps a missing life cycle from throwing and leaves
            // _lifeCycleID null.
            _lifeCycleID = parentTaskListLifeCycle?.ID;
            // For example, a command built as (list, rule, false) only captures the life cycle ID,
            // and _insertIndex is never used.
            if (_executeOnRepository)
            {
                await _parentTaskList.AddFilterRuleAsync(_filterRule, _insertIndex);
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            command.SetProperty("FilterRuleID", Utility.GetItemIDAsPropertyValue(_filterRule.ID));
            return Task.FromResult(command);
        }
    }
}
