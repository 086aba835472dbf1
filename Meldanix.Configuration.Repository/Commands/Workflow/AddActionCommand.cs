/*
 * Creates a workflow action under one of four kinds of scope item and can attach it to a task
 * list. CreateAsync first checks that any target task list sits under the same scope item. It then
 * picks a private subclass by the scope item's type. On execution, the subclass creates the action
 * and stores it in _createdAction, and the base class then attaches it to the task list.
 * Serialization and dirty tracking both read _createdAction, so they depend on execution having
 * run first.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public abstract class AddActionCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Null until ExecuteAsync runs; only the subclasses' ExecuteCommandOverrideAsync assigns
        /// it.
        /// </summary>
        protected WFAction _createdAction;
        /// <summary>
        /// Optional: when null, the action is created but not attached to any task list.
        /// </summary>
        private readonly WFTaskList _attachToTaskList;

        #region Constructors
        protected AddActionCommand(WFTaskList attachToTaskList, CommandScope commandScope) : base(RepositoryCommandType.AddAction, commandScope)
        {
            _attachToTaskList = attachToTaskList;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// The scope check runs before any command is built, so a mismatched task list throws here.
        /// For example, a WFEvent scope returns AddActionToSystemEventCommand, whose constructor
        /// also throws when the event is not a system event.
        /// </summary>
        public static async Task<AddActionCommand> CreateAsync(RepositoryItem underScopeItem, string name, WFTaskList attachToTaskList = null, CancellationToken cancellation = default)
        {
            await VerifyAttachToTaskListScopeAsync(underScopeItem, attachToTaskList, cancellation);

            switch (underScopeItem.RepositoryItemType)
            {
                case RepositoryItemType.WFLifeCycle:
                    return new AddActionToLifeCycleCommand((WFLifeCycle)underScopeItem, name, attachToTaskList);
                case RepositoryItemType.WFTaskList:
                    return new AddActionToSystemTaskCommand((WFTaskList)underScopeItem, name, attachToTaskList);
                case RepositoryItemType.WFEvent:
                    return new AddActionToSystemEventCommand((WFEvent)underScopeItem, name, attachToTaskList);
                case RepositoryItemType.WFApiTask:
                    return new AddActionToApiTaskCommand((WFApiTask)underScopeItem, name, attachToTaskList);
                default:
                    // Any other item type throws, so callers only get commands for the four cases
                    // listed.
                    throw new Exception($"Action cannot be added to {underScopeItem.RepositoryItemType}");
            }
        }

        private static async Task VerifyAttachToTaskListScopeAsync(RepositoryItem scopedUnder, WFTaskList attachToTaskList, CancellationToken cancellation)
        {
            // A null task list means nothing will be attached, so there is no scope to compare.
            if (attachToTaskList == null)
            {
                return; //nothing to verify
            }

            var taskListScopedUnder = await attachToTaskList.GetScopedUnderAsync(cancellation);
            // This is a reference comparison. The task list must be scoped under the very same
            // item instance, not just an item with an equal ID.
            if (taskListScopedUnder != scopedUnder)
            {
                throw new Exception($"Action cannot be attached to task list because it is in a different scope");
            }
        }
        #endregion

        #region ICommandInternal Implementation
        public abstract bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIdList);

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The created action and its parents are the changed items, so this returns what
            // ExecuteAsync produced.
            return ReturnItemAndParentsAsync(_createdAction, cancellation);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // A second ExecuteAsync does nothing once an action exists. This prevents creating a
            // duplicate action or attaching the same action twice.
            if (_createdAction != null)
                return;

            // Create first, then attach, because AttachTaskAsync needs the new action.
            await ExecuteCommandOverrideAsync(repository, context, cancellation);
            if (_attachToTaskList != null)
            {
                await _attachToTaskList.AttachTaskAsync(_createdAction, cancellation);
            }
        }
        #endregion

        #region ICommand Implementation
        /// <summary>
        /// Null until ExecuteAsync has created the action.
        /// </summary>
        public WFAction Action => _createdAction;
        /// <summary>
        /// The lifecycle comes from the created action rather than from the scope item, so it is
        /// only available after execution.
        /// </summary>
        public override Common.Core.Configuration.ItemID LifeCycleID => _createdAction.LifeCycleID;

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The new action's data objects go into the payload, so the action must already exist
            // when this is called.
            await command.AddDataObjectsAsync(_createdAction);
            // 0 means no parent task list. For example, a command built without attachToTaskList
            // sends ParentTaskListID = 0.
            command.SetProperty("ParentTaskListID", _attachToTaskList?.DatabaseID ?? 0);
            return command;
        }
        #endregion

        protected abstract Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation);

        #region private classes
        private class AddActionToLifeCycleCommand : AddActionCommand
        {
            private readonly WFLifeCycle _lifeCycle;
            private readonly string _name;

            #region Constructors
            /// <summary>
            /// This is the only subclass that uses CommandScope.LifeCycle; the other three pass
            /// CommandScope.None.
            /// </summary>
            public AddActionToLifeCycleCommand(WFLifeCycle lifeCycle, string name, WFTaskList attachToTaskList) : base(attachToTaskList, CommandScope.LifeCycle)
            {
                _lifeCycle = lifeCycle;
                _name = name;
            }
            #endregion

            #region ICommandInternal Implementation
            public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIdList)
            {
                // The command is dropped when either the scope item or the action it created has
                // been deleted.
                return removeIdList.Contains(_lifeCycle.ID) || removeIdList.Contains(_createdAction.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdAction = await WFAction.CreateAsync(repository, _lifeCycle, _name, cancellation);
            }
            #endregion
        }

        private class AddActionToSystemTaskCommand : AddActionCommand
        {
            private readonly WFTaskList _systemTask;
            private readonly string _name;

            #region Constructors
            public AddActionToSystemTaskCommand(WFTaskList systemTask, string name, WFTaskList attachToTaskList) : base(attachToTaskList, CommandScope.None)
            {
                // The check runs in the constructor, so CreateAsync throws before returning when
                // the task list is not a system task.
                if (!systemTask.IsSystemTask)
                {
                    throw new Exception($"{systemTask} is not a system task");
                }
                _systemTask = systemTask;
                _name = name;
            }
            #endregion

            #region ICommandInternal Implementation
            public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIdList)
            {
                return removeIdList.Contains(_systemTask.ID) || removeIdList.Contains(_createdAction.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                // WFAction.CreateAsync is called with the task list as owner, and its result
                // becomes _createdAction.
                _createdAction = await WFAction.CreateAsync(repository, _systemTask, _name, cancellation);
            }
            #endregion
        }

        private class AddActionToSystemEventCommand : AddActionCommand
        {
            private readonly WFEvent _systemEvent;
            private readonly string _name;

            #region Constructors
            public AddActionToSystemEventCommand(WFEvent systemEvent, string name, WFTaskList attachToTaskList) : base(attachToTaskList, CommandScope.None)
            {
                // The check runs in the constructor, so CreateAsync throws for a WFEvent that is
                // not a system event.
                if (!systemEvent.IsSystemEvent)
                {
                    throw new Exception($"{systemEvent} is not a system event");
                }
                _systemEvent = systemEvent;
                _name = name;
            }
            #endregion

            #region ICommandInternal Implementation
            public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIdList)
            {
                return removeIdList.Contains(_systemEvent.ID) || removeIdList.Contains(_createdAction.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdAction = await WFAction.CreateAsync(repository, _systemEvent, _name, cancellation);
            }
            #endregion
        }

        private class AddActionToApiTaskCommand : AddActionCommand
        {
            private readonly WFApiTask _apiTask;
            private readonly string _name;

            #region Constructors
            /// <summary>
            /// Unlike the system task and system event subclasses, this constructor does not check
            /// the item it receives.
            /// </summary>
            public AddActionToApiTaskCommand(WFApiTask apiTask, string name, WFTaskList attachToTaskList) : base(attachToTaskList, CommandScope.None)
            {
                _apiTask = apiTask;
                _name = name;
            }
            #endregion

            #region ICommandInternal Implementation
            public override bool RemoveDeletedItems(IEnumerable<Common.Core.Configuration.ItemID> removeIdList)
            {
                return removeIdList.Contains(_apiTask.ID) || removeIdList.Contains(_createdAction.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdAction = await WFAction.CreateAsync(repository, _apiTask, _name, cancellation);
            }
            #endregion
        }
        #endregion
    }
}
