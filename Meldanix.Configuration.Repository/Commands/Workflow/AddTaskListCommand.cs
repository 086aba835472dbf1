/*
 * Builds and runs a repository command that creates a standard task list under a life cycle, a
 * system task list, a system event or an API task. It can also attach the new list to another task
 * list under the same parent. CreateAsync verifies the attach target's scope and then chooses one
 * of four nested public subclasses by the parent's item type. Those subclasses are public and can
 * be constructed directly, which bypasses that scope check. On execution the subclass creates the
 * list into the protected field, the base attaches it, and LifeCycleID, dirty items, removal
 * checks and serialization read that list afterwards.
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
    /// Repository command to add a new task list or create a shell command to send over a factory manager
    /// </summary>
    public abstract class AddTaskListCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// Optional destination for the new list; null leaves the list unattached and is serialized
        /// as parent ID 0.
        /// </summary>
        private readonly WFTaskList _attachToTaskList;
        /// <summary>
        /// Written only by subclass overrides. It is null until the first execution and makes any
        /// later execution a no-op.
        /// </summary>
        protected WFTaskList _createdTaskList;

        /// <summary>
        /// Default constructor used by the factory method.
        /// </summary>
        protected AddTaskListCommand(WFTaskList attachToTaskList, CommandScope commandScope)
            : base(RepositoryCommandType.CommandTypeAddTaskListToTaskList, commandScope)
        {
            _attachToTaskList = attachToTaskList;
        }

        /// <summary>
        /// Newly created task list, null until command has been executed.
        /// </summary>
        public WFTaskList TaskList
        {
            get { return _createdTaskList; }
        }

        public override ItemID LifeCycleID
        {
            get
            {
                // Reads through the created task list, so it is meaningful only after execution.
                return _createdTaskList.LifeCycleID;
            }
        }

        /// <summary>
        /// Given a parent under scope item return the command to create a new standard task list under the parent item.
        /// </summary>
        /// <param name="underScopeItem">Parent item who will hold the new task list</param>
        /// <param name="name">Name of the new task list</param>
        /// <param name="attachToTaskList">List on the parent item to attach the newly created task list.  This param is optional</param>
        /// <param name="cancellation"></param>
        /// <returns>The create standard task list command</returns>
        public static async Task<AddTaskListCommand> CreateAsync(RepositoryItem underScopeItem, string name, WFTaskList attachToTaskList = null, CancellationToken cancellation = default)
        {
            // Runs before the switch, so an attach list from another scope is rejected whatever
            // the parent's type.
            await VerifyAttachToTaskListScopeAsync(underScopeItem, attachToTaskList, cancellation);

            AddTaskListCommand command;
            // A life cycle parent gets CommandScope.LifeCycle and all other parents get
            // CommandScope.None. Each cast relies on RepositoryItemType matching the item's actual
            // class.
            switch (underScopeItem.RepositoryItemType)
            {
                case RepositoryItemType.TypeLifeCycle:
                    command = new AddTaskListToLifeCycleCommand((WFLifeCycle)underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeTaskList:
                    // A task list parent must be a system task; the subclass constructor throws
                    // otherwise, so ordinary task lists cannot be parents here.
                    command = new AddTaskListToSystemTaskCommand((WFTaskList)underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeEvent:
                    command = new AddTaskListToSystemEventCommand((WFEvent)underScopeItem, name, attachToTaskList);
                    break;

                case RepositoryItemType.TypeApiTask:
                    command = new AddTaskListToApiTaskCommand((WFApiTask)underScopeItem, name, attachToTaskList);
                    break;

                default:
                    // Unsupported parent types throw instead of yielding a null command.
                    throw new Exception(string.Format("Task list cannot be added to {0}", underScopeItem.RepositoryItemType));
            }

            return command;
        }

        private static async Task VerifyAttachToTaskListScopeAsync(RepositoryItem scopedUnder, WFTaskList attachToTaskList, CancellationToken cancellation)
        {
            if (attachToTaskList == null)
            {
                return;
            }

            // Compares the attach list's scoped-under item with the requested parent; a list
            // scoped under some other item makes creation fail.
            if (await attachToTaskList.GetScopedUnderAsync(cancellation) != scopedUnder)
            {
                throw new Exception("Task list cannot be attached to task list because it is in a different scope");
            }
        }

        /// <summary>
        /// Update list of items to include all task lists attached to the scope under parent item.
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>List of dirty repository items</returns>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Marks the new list and its parents dirty; this depends on execution having set the
            // list.
            return ReturnItemAndParentsAsync(_createdTaskList, cancellation);
        }

        public abstract bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList);

        /// <summary>
        /// Explicit ICommandInternal implementation. Once a list exists, repeated calls return
        /// early, so there is no duplicate list and no second attach.
        /// </summary>
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            if (_createdTaskList != null)
            {
                return;
            }

            // Creation comes first because the attach call below passes the list the override has
            // just stored.
            await ExecuteCommandOverrideAsync(repository, context, cancellation);

            if (_attachToTaskList != null)
            {
                await _attachToTaskList.AttachTaskAsync(_createdTaskList, cancellation);
            }
        }

        /// <summary>
        /// Implementations must assign _createdTaskList; attaching and every later member depend on
        /// it.
        /// </summary>
        protected abstract Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation);

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // Unlike the rule command, only the new list and the parent ID are serialized; no
            // branch task lists are added.
            await data.AddDataObjectsAsync(_createdTaskList); 
            // For example, an attach list with DatabaseID 42 is sent as 42, and no attach list is
            // sent as 0.
            data.SetProperty("ParentTaskListID", _attachToTaskList?.DatabaseID ?? 0);
            return data;
        }

        /// <summary>
        /// Each nested subclass stores its parent and name, passes its scope, and calls the
        /// matching WFTaskList.CreateStandardTaskListAsync overload.
        /// </summary>
        public class AddTaskListToLifeCycleCommand : AddTaskListCommand
        {
            private readonly WFLifeCycle _lifeCycle;
            private readonly string _name;

            public AddTaskListToLifeCycleCommand(WFLifeCycle lifeCycle, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.LifeCycle)
            {
                _lifeCycle = lifeCycle;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                // True when the life cycle or the created list is in the removal list. The created
                // list is consulted only when the life cycle is absent from it, and that needs the
                // command to have executed.
                return removeIdList.Contains(_lifeCycle.ID) || removeIdList.Contains(_createdTaskList.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdTaskList = await WFTaskList.CreateStandardTaskListAsync(repository, _lifeCycle, _name, cancellation);
            }
        }

        public class AddTaskListToSystemTaskCommand : AddTaskListCommand
        {
            private readonly WFTaskList _systemTask;
            private readonly string _name;

            public AddTaskListToSystemTaskCommand(WFTaskList systemTask, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.None)
            {
                // The check runs before fields are stored, so a non-system task list never
                // produces a command.
                if (!systemTask.IsSystemTask)
                {
                    throw new Exception(string.Format("{0} is not a system task", systemTask));
                }

                _systemTask = systemTask;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                return removeIdList.Contains(_systemTask.ID) || removeIdList.Contains(_createdTaskList.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdTaskList = await WFTaskList.CreateStandardTaskListAsync(repository, _systemTask, _name, cancellation);
            }
        }

        public class AddTaskListToSystemEventCommand : AddTaskListCommand
        {
            private readonly WFEvent _systemEvent;
            private readonly string _name;

            public AddTaskListToSystemEventCommand(WFEvent systemEvent, string name, WFTaskList attachToTaskList)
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
                return removeIdList.Contains(_systemEvent.ID) || removeIdList.Contains(_createdTaskList.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdTaskList = await WFTaskList.CreateStandardTaskListAsync(repository, _systemEvent, _name, cancellation);
            }
        }

        public class AddTaskListToApiTaskCommand : AddTaskListCommand
        {
            private readonly WFApiTask _apiTask;
            private readonly string _name;

            public AddTaskListToApiTaskCommand(WFApiTask apiTask, string name, WFTaskList attachToTaskList)
                : base(attachToTaskList, CommandScope.None)
            {
                // API task parents are accepted without any validation, unlike system tasks and
                // system events.
                _apiTask = apiTask;
                _name = name;
            }

            public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIdList)
            {
                // Drops the command once either the API task or the list created under it is being
                // removed.
                return removeIdList.Contains(_apiTask.ID) || removeIdList.Contains(_createdTaskList.ID);
            }

            protected override async Task ExecuteCommandOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
            {
                _createdTaskList = await WFTaskList.CreateStandardTaskListAsync(repository, _apiTask, _name, cancellation);
            }
        }
    }
}
