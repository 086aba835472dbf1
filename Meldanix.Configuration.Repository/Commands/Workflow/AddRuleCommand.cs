/*
 * Builds and runs a repository command that creates a named workflow rule under a life cycle, a
 * system task list, a system event or an API task. It can also attach the new rule to an existing
 * task list in the same scope. Callers get an instance only through CreateAsync, which checks the
 * attach target's scope and then picks one of four private subclasses by the parent item's type.
 * On execution the subclass creates the rule into the protected field, and the base then attaches
 * it. LifeCycleID, dirty-item tracking, removal checks and serialization all read that rule, so
 * they are meant for use after execution.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Repository command to add a new rule or create a shell command to send over a factory manager
    /// </summary>
    public abstract class AddRuleCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// Optional task list that receives the new rule once it exists; null means the rule is
        /// created but not attached anywhere.
        /// </summary>
        private readonly WFTaskList _attachToTaskList;
        /// <summary>
        /// Assigned only by a subclass's ExecuteCommandOverrideAsync. It stays null until the first
        /// execution and also serves as the marker that execution has already happened.
        /// </summary>
        protected WFRule _createdRule;

        /// <summary>
        /// Default constructor used by the factory method.
        /// </summary>
        protected AddRuleCommand(WFTaskList attachToTaskList, CommandScope commandScope)
            : base(RepositoryCommandType.CommandTypeAddRuleToTaskList, commandScope)
        {
            _attachToTaskList = attachToTaskList;
        }

        /// <summary>
        /// Newly created rule, null until command has been executed.
        /// </summary>
        public WFRule Rule
        {
            get { return _createdRule; }
        }

        /// <summary>
        /// Reads through the created rule, so it must only be read after the command has executed.
        /// </summary>
        public override ItemID LifeCycleID
        {
            get { return _createdRule.LifeCycleID; }
        }

        /// <summary>
        /// Given a parent under scope item return the command to create a new rule under the parent item.
        /// </summary>
        /// <param name="underScopeItem">Parent item who will hold the new rule</param>
        /// <param name="name">Name of the new rule</param>
        /// <param name="attachToTaskList">List on the parent item to attach the newly created rule.  This param is optional</param>
        /// <param name="cancellation"></param>
        /// <returns>The create rule command</returns>
        public static async Task<AddRuleCommand> CreateAsync(RepositoryItem underScopeItem, string name, WFTaskList attachToTaskList = null, CancellationToken cancellation = default)
        {
            // The scope check runs before any subclass is chosen, so an attach list from another
            // scope fails before a command object exists.
            await VerifyAttachToTaskListScopeAsync(underScopeItem, attachToTaskList, cancellation);

            AddRuleCommand command;
            // Only a life cycle parent gets CommandScope.LifeCycle; task list, event and API task
            // parents pass CommandScope.None. Each cast relies on RepositoryItemType matching the
            // item's runtime class.
            switch (underScopeItem.RepositoryItemType)
            {
                case RepositoryItemType.TypeLifeCycle:
                    command = new AddRuleToLifeCycleCommand((WFLifeCycle) underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeTaskList:
                    // The subclass constructor throws unless this task list is a system task, so
                    // an ordinary task list of type TypeTaskList is rejected here.
                    command = new AddRuleToSystemTaskCommand((WFTaskList) underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeEvent:
                    command = new AddRuleToSystemEventCommand((WFEvent) underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeApiTask:
                    command = new AddRuleToApiTaskCommand((WFApiTask) underScopeItem, name, attachToTaskList);
                    break;

                default:
                    // Any other parent type ends creation with an exception rather than returning
                    // a null command.
                    throw new Exception(string.Format("Rule cannot be added to {0}", underScopeItem.RepositoryItemType));
            }
            
            return command;
        }

        /// <summary>
        /// Passes when no attach list is given. Otherwise the attach list's scoped-under item must
        /// not differ from the requested parent, or creation throws.
        /// </summary>
        private static async Task VerifyAttachToTaskListScopeAsync(RepositoryItem scopedUnder, WFTaskList attachToTaskList, CancellationToken cancellation)
        {
            if (attachToTaskList == null)
            {
                return;
            }

            if (await attachToTaskList.GetScopedUnderAsync(cancellation) != scopedUnder)
            {
                throw new Exception("Rule cannot be attached to task list because it is in a different scope");
            }
        }

        /// <summary>
        /// Update list of items to include all task lists attached to the scope under parent item.
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>List of dirty repository items</returns>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Reports the new rule and its parents as dirty; this depends on execution having set
            // the rule.
            return ReturnItemAndParentsAsync(_createdRule, cancellation);
        }

        public abstract bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList);

        /// <summary>
        /// Explicit interface implementation, so execution is reachable only through
        /// ICommandInternal.
        /// </summary>
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // A second execution does nothing: no further rule is created and the existing one is
            // not attached a second time.
            if (_createdRule != null) 
            {
                return;
            }

            await ExecuteCommandOverrideAsync(repository, context, cancellation);

            // command is type rule, attach to task list
            if (_attachToTaskList != null)
            {
                // Attaching must follow creation because the rule passed here is the one the
                // override has just stored.
                await _attachToTaskList.AttachTaskAsync(_createdRule, cancellation);
            }
        }

        /// <summary>
        /// Implementations must assign _createdRule; the attach step and every later member read
        /// it.
        /// </summary>
        protected abstract Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation);

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            await data.AddDataObjectsAsync(_createdRule);
            // Sends the attach list's database ID, or 0 when there is none. For example, no attach
            // list gives 0, and a list with DatabaseID 42 gives 42.
            data.SetProperty("ParentTaskListID", _attachToTaskList?.DatabaseID ?? 0);

            // The rule's true and false branch task lists are optional; each is serialized under
            // its own key only when the rule returns one.
            var onTrueTaskList = await _createdRule.GetOnTrueTaskListAsync(cancellation);
            if (onTrueTaskList != null)
            {
                data.AddDataObject(onTrueTaskList.dataObject, "OnTrueTaskList");
            }

            var onFalseTaskList = await _createdRule.GetOnFalseTaskListAsync(cancellation);
            if (onFalseTaskList != null)
            {
                data.AddDataObject(onFalseTaskList.dataObject, "OnFalseTaskList");
            }

            return data;
        }

        /// <summary>
        /// The four subclasses differ only in the parent they store, the scope they pass, their
        /// constructor check and which WFRule.CreateAsync overload they call.
        /// </summary>
        private class AddRuleToLifeCycleCommand : AddRuleCommand
        {
            private readonly WFLifeCycle _lifeCycle;
            private readonly string _name;

            public AddRuleToLifeCycleCommand(WFLifeCycle lifeCycle, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.LifeCycle)
            {
                _lifeCycle = lifeCycle;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                // Drops the command when its life cycle or the created rule is being removed. The
                // rule's ID is checked only if the life cycle is not in the list, and that check
                // needs the command to have executed.
                return removeIdList.Contains(_lifeCycle.ID) || removeIdList.Contains(_createdRule.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdRule = await WFRule.CreateAsync(repository, _lifeCycle, _name, cancellation);
            }
        }

        private class AddRuleToSystemTaskCommand : AddRuleCommand
        {
            private readonly WFTaskList _systemTask;
            private readonly string _name;

            public AddRuleToSystemTaskCommand(WFTaskList systemTask, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.None)
            {
                // Validation happens before any field is stored, so a non-system task never yields
                // a command.
                if (!systemTask.IsSystemTask)
                {
                    throw new Exception(string.Format("{0} is not a system task", systemTask));
                }

                _systemTask = systemTask;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                return removeIdList.Contains(_systemTask.ID)|| removeIdList.Contains(_createdRule.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdRule = await WFRule.CreateAsync(repository, _systemTask, _name, cancellation);
            }
        }

        private class AddRuleToSystemEventCommand : AddRuleCommand
        {
            private readonly WFEvent _systemEvent;
            private readonly string _name;

            public AddRuleToSystemEventCommand(WFEvent systemEvent, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.None)
            {
                // A parent event must be a system event; any other event makes construction throw.
                if (!systemEvent.IsSystemEvent)
                {
                    throw new Exception(string.Format("{0} is not a system event", systemEvent));
                }

                _systemEvent = systemEvent;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                return removeIdList.Contains(_systemEvent.ID) || removeIdList.Contains(_createdRule.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdRule = await WFRule.CreateAsync(repository, _systemEvent, _name, cancellation);
            }
        }

        private class AddRuleToApiTaskCommand : AddRuleCommand
        {
            private readonly WFApiTask _apiTask;
            private readonly string _name;

            /// <summary>
            /// API task parents are stored without any type check, unlike system task and system
            /// event parents.
            /// </summary>
            public AddRuleToApiTaskCommand(WFApiTask apiTask, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.None)
            {
                _apiTask = apiTask;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                return removeIdList.Contains(_apiTask.ID) || removeIdList.Contains(_createdRule.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdRule = await WFRule.CreateAsync(repository, _apiTask, _name, cancellation);
            }
        }
    }
}
