/*
 * Adds a named filter rule (WFRule), either by creating it under a parent task list or by wrapping
 * a rule that already exists. The first constructor stores the parent and the name and leaves the
 * rule null, so ExecuteAsync creates the rule in the parent's life cycle and adds it to the
 * parent. The second constructor stores the rule and uses CommandScope.None, so ExecuteAsync does
 * nothing. LifeCycleID comes from the rule and reads ItemID.None until a rule exists.
 * Serialization first prepares the rule, then sends its data, the parent ID if there is one, and
 * the true and false branch task lists when present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Schema = FenteLor;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddFilterRuleCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly string _name;
        /// <summary>
        /// Set either by the wrapping constructor or by ExecuteAsync; the null test in ExecuteAsync
        /// tells the two paths apart.
        /// </summary>
        private WFRule _rule;


        [ExcludeFromTargetCoverage]
        public AddFilterRuleCommand(WFTaskList parentTaskList, string name)
            : base(RepositoryCommandType.AddFilterRule, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _name = name;
        }

        [ExcludeFromTargetCoverage]
        public AddFilterRuleCommand(WFRule rule)
            : base(RepositoryCommandType.AddFilterRule, CommandScope.None)
        {
            // With no parent, RemoveDeletedItems checks only the life cycle and the rule, and
            // serialization leaves out ParentTaskListID.
            _parentTaskList = null;
            _name = rule.Name;
            _rule = rule;
        }


        public override ItemID LifeCycleID
        {
            [ExcludeFromTargetCoverage]
            get
            {
                if (_rule != null)
                    return _rule.LifeCycleID;

                // Returns ItemID.None rather than null, so RemoveDeletedItems still searches the
                // list for it before a rule exists.
                return ItemID.None;
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_rule, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (LifeCycleID != null && removeIDList.Contains(LifeCycleID))
            {
                return true;
            }
            return (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID)) || removeIDList.Contains(_rule.ID);
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            if (_rule == null)
            {
                var lifeCycle = await _parentTaskList.GetLifeCycleAsync(cancellation);
                _rule = await WFRule.CreateAsync(repository, lifeCycle, _name, cancellation);
                // The insert index -1 passed here is the same value AddFilterRuleToTaskListCommand
                // uses as its default.
                await _parentTaskList.AddFilterRuleAsync(_rule, -1);
            }
        }


        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            // The rule's OnBeforeSerializeAsync step runs before any of its data objects are added
            // to the payload.
            await _rule.OnBeforeSerializeAsync(cancellation);

            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_rule);
            if (_parentTaskList != null)
                command.SetProperty("ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));

            var onTrueTaskList = await _rule.GetOnTrueTaskListAsync(cancellation);
            if (onTrueTaskList != null)
            {
                // Each branch task list is read as a Schema.tasklist data object and stored under
                // its branch name, so OnTrueTaskList and OnFalseTaskList can be told apart.
                command.AddDataObject(onTrueTaskList.RepositoryItemData.GetDataObject<Schema.tasklist>(), "OnTrueTaskList");
            }

            var onFalseTaskList = await _rule.GetOnFalseTaskListAsync(cancellation);
            if (onFalseTaskList != null)
            {
                command.AddDataObject(onFalseTaskList.RepositoryItemData.GetDataObject<Schema.tasklist>(), "OnFalseTaskList");
            }

            return command;
        }
    }
}
