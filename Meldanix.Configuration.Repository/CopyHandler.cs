using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// A handler that provides methods that allow copying of various workflow items.
    /// </summary>
    public static class CopyHandler
    {
        /// <summary>
        /// Copies a life cycle.
        /// </summary>
        /// <param name="lifeCycle">The life cycle.</param>
        /// <param name="options">The options.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress interface.</param>
        /// <returns>The newly copied life cycle.</returns>
        public static async Task<WFLifeCycle> CopyLifeCycleAsync( WFLifeCycle lifeCycle, CopyLifeCycleOptions options, CancellationToken cancellation, IProgress<RepositoryItem> progress )
        {
            // Copy the life cycle
            WFLifeCycle newLifeCycle = null;
            // Every copy made below registers old to new pairs in one shared context, so later
            // steps can find the copy of an item created earlier; the order of the steps therefore
            // matters.
            try
            {
                Repository repository = lifeCycle.Repository;

                CopyContext context = new CopyContext( repository );

                if (progress != null)
                    progress.Report( lifeCycle );

                if (string.IsNullOrWhiteSpace(options.NewLifeCycleName))
                    newLifeCycle = await lifeCycle.CopyAsync( context, options.ConvertToUnityLifeCycle ).ConfigureAwait(false);
                else
                    newLifeCycle = await lifeCycle.CopyAsync( options.NewLifeCycleName, context, options.ConvertToUnityLifeCycle ).ConfigureAwait(false);
                // Life cycle scoped items are copied into the new life cycle through this scope
                // rather than the original one.
                TargetScope targetScope = new TargetScope( newLifeCycle );

                // Copy the queues
                using (newLifeCycle.SuppressQueuesAddsAndTransitionUpdates())
                {
                    // Copied queues are collected so post copy can run only once every queue
                    // exists, because a queue may refer to a queue copied after it.
                    List<WFQueue> newQueueList = new List<WFQueue>();
                    // The queues are read again further down instead of reusing this sequence, so
                    // each pass gets fresh results.
                    IEnumerable<WFQueue> queues = await lifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false);
                    foreach (WFQueue queue in queues)
                    {
                        if (progress != null)
                            progress.Report( queue );

                        // Copy the queue
                        WFQueue newQueue = await queue.CopyAsync( newLifeCycle, context ).ConfigureAwait( false );
                        newQueueList.Add( newQueue );

                        // Copy the events on the queues
                        await CopyDecendantWorkflowEventsAsync(queue, newQueue, context, cancellation, progress).ConfigureAwait(false);
                    }

                    // Run post copy on the queues (only after all queues are copied)
                    foreach (WFQueue queue in newQueueList)
                        queue.OnPostCopy(context);

                    // Set the initial queue
                    if (context.TryGetNewItem( lifeCycle.InitialQueueID, out WFQueue newInitialQueue ))
                        newLifeCycle.InitialQueueID = newInitialQueue.ID;

                    // Copy the life cycle scoped workflow items
                    // Note: we copy life cycle scoped items first so that any inter life cycle scoped items (jump to task, etc.) are copied into the new life cycle
                    await CopyDecendantActionsAndRulesAsync(lifeCycle, targetScope, options.CopyLifeCycleScopedItems, context, cancellation, progress).ConfigureAwait(false);

                    // Copy the queue timers
                    await CopyDecendantTimersAsync(lifeCycle, newLifeCycle, context, cancellation, progress).ConfigureAwait(false);

                    // Copy the events on the life cycle
                    await CopyDecendantWorkflowEventsAsync(lifeCycle, newLifeCycle, context, cancellation, progress).ConfigureAwait(false);

                    // Copy task lists after all the actions and rules have been copied so the link tos will point to the copied tasks
                    await CopyDecendantTaskListsAsync(lifeCycle, targetScope, context, cancellation, progress).ConfigureAwait(false);

                    // Now, after all the tasks and task lists have been copied, handle the ad hoc tasks and timers for each queue
                    queues = await lifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false);
                    // Ad hoc tasks, timers and transitions are attached here, after every queue,
                    // task list, timer and rule has a copy in the context; attaching them earlier
                    // would find no new item and throw.
                    foreach (WFQueue oldQueue in queues)
                    {
                        // Every original queue was copied in the first loop, so a missing entry
                        // means the context is inconsistent, and the whole copy fails and is
                        // wrapped.
                        if (!context.TryGetNewItem( oldQueue, out WFQueue newQueue ))
                            throw new Exception("Failed to get new queue");

                        await HandleQueueAdhocTasksTimersAndTransitionsAsync( oldQueue, newQueue, context, cancellation, progress ).ConfigureAwait( false );
                    }

                    // Tasks are added to the copied task lists only now, because a task may be an
                    // action, rule or task list that is copied after the list that holds it.
                    await HandleTaskListsTasksAssociationAsync( (await lifeCycle.GetDecendantsAsync( RepositoryItemType.TaskList, cancellation ) ).Cast<WFTaskList>(), context, cancellation ).ConfigureAwait(false);

                    // Pre action test rules are set last, when both the copied action and the
                    // copied rule are known; an action whose rule has no copy keeps no new rule.
                    await HandlePreActionTestRulesAsync( (await lifeCycle.GetDecendantsAsync( RepositoryItemType.Action, cancellation ) ).Cast<WFAction>(), context, cancellation ).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Cancellation is rethrown unchanged above, so callers can tell a cancel from a
                // failure; any other error is wrapped with the partly built life cycle, which is
                // null if the life cycle copy itself failed.
                throw new CopyLifeCycleException( newLifeCycle, ex );
            }

            return newLifeCycle;
        }

        /// <summary>
        /// Copies a queue and optionally the queue's child items.
        /// </summary>
        /// <param name="targetScope">The target scope.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="copyChildren">If true, the queue's child items (queue events, ad hoc tasks, timers, transitions, decendant task lists, etc) will be copied, otherwise only the queue will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the queue's decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress interface.</param>
        /// <returns>The newly copied queue</returns>
        public static async Task<WFQueue> CopyQueueAsync( TargetScope targetScope, WFQueue queue, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList, CancellationToken cancellation, IProgress<RepositoryItem> progress )
        {
            // The context is built on the source repository, so the target life cycle is expected
            // to live in the same repository.
            Repository repository = queue.Repository;
            // Only a life cycle target is accepted; any other scope throws before anything is
            // copied.
            if (!(targetScope.Item is WFLifeCycle toLifeCycle))
                throw new Exception("A queue can only be copied into a life cycle");

            CopyContext context = new CopyContext(repository);

            // Caller supplied items map to themselves, so links to them keep pointing at those
            // items instead of at new copies; an item outside the target scope throws before any
            // copying.
            foreach (RepositoryItem item in linkToItemList)
            {
                if (await IsInSameScopeAsync(targetScope, item, cancellation))
                    await context.AddAsync( item, item, cancellation ).ConfigureAwait(false); // Link to the existing item
                else
                    throw new Exception($"Item {item} cannot be used as it is in a different life cycle than the queue being copied to");
            }

            // Target life cycle is the same as the original life cycle, queues don't need to be copied (but do need to be linked to themselves) 
            // This will point the original queue values to themselves so things like the associated queue on any decendant timer will not be updated
            WFLifeCycle queueLifeCycle = await queue.GetLifeCycleAsync().ConfigureAwait(false);
            // Copying within the same life cycle maps every other queue to itself, so links to
            // sibling queues, such as a timer's associated queue, stay on the originals; the queue
            // being copied is left out so it still gets a new copy.
            if (queueLifeCycle == toLifeCycle)
            {
                IEnumerable<WFQueue> queues = await queueLifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false);
                foreach (WFQueue childQueue in queues)
                {
                    if (childQueue != queue)
                        await context.AddAsync( childQueue, childQueue, cancellation ).ConfigureAwait(false);
                }
            }

            // Copy the queue
            WFQueue newQueue = await queue.CopyAsync( toLifeCycle, context ).ConfigureAwait( false );
            // When children are not copied, only the queue itself is created and no suppression
            // scope is opened.
            if (copyChildren)
            {
                using (toLifeCycle.SuppressQueuesAddsAndTransitionUpdates())
                {
                    // Copy the life cycle scoped workflow items
                    // Note: we copy life cycle scoped items first so that any inter life cycle scoped items (jump to task, etc.) are copied into the new life cycle
                    await CopyDecendantActionsAndRulesAsync(queue, targetScope, copyLifeCycleScopedItemsInTaskConfig, context, cancellation, progress).ConfigureAwait(false);

                    // Copy the queue timers
                    await CopyDecendantTimersAsync(queue, toLifeCycle, context, cancellation, progress).ConfigureAwait(false);

                    // Copy the events on the queue
                    await CopyDecendantWorkflowEventsAsync(queue, newQueue, context, cancellation, progress).ConfigureAwait(false);

                    // Copy task lists after all the actions and rules have been copied so the link tos will point to the copied tasks
                    await CopyDecendantTaskListsAsync(queue, targetScope, context, cancellation, progress).ConfigureAwait(false);

                    // Now, after all the tasks and task lists have been copied, handle the ad hoc tasks and timers for each queue
                    await HandleQueueAdhocTasksTimersAndTransitionsAsync(queue, newQueue, context, cancellation, progress);

                    // Unlike the life cycle copy, pre action test rules are not re-linked here.
                    await HandleTaskListsTasksAssociationAsync( (await queue.GetDecendantsAsync( RepositoryItemType.TaskList, cancellation ) ).Cast<WFTaskList>(), context, cancellation ).ConfigureAwait(false);
                }
            }

            return newQueue;
        }

        /// <summary>
        /// Copies an ad hoc task and adds it to a queue.
        /// </summary>
        /// <param name="toQueue">The queue that the new ad hoc task will be added to.</param>
        /// <param name="taskList">The ad hoc task.</param>
        /// <param name="copyChildren">If true, the ad hoc task's child items (tasks, extended properties, etc) will be copied too, otherwise only the task will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the ad hoc task's decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <param name="progress">The progress interface.</param>
        /// <returns>The newly copied ad hoc task.</returns>
        public static async Task<WFTaskList> CopyAdHocTaskAsync( WFQueue toQueue, WFTaskList taskList, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList, Progress<RepositoryItem> progress)
        {
            // Verify the selected task list is an ad hoc task
            if (!(await taskList.GetIsAdhocTaskAsync()))
                throw new Exception($"Task list {taskList} is not an ad hoc task");

            // Copy the task list
            WFTaskList newTaskList = 
                await Internal_CopyTaskListAsync(
                    new TargetScope( await toQueue.GetLifeCycleAsync() ),
                    taskList, 
                    copyChildren, 
                    copyLifeCycleScopedItemsInTaskConfig, 
                    linkToItemList,
                    null,
                    default, 
                    null).ConfigureAwait(false);
            // Add it to the queue
            await newTaskList.Repository.ExecuteCommandAsync( new AddAdhocTaskToQueueCommand( toQueue, newTaskList ) ).ConfigureAwait(false);

            // The ad hoc task copy runs with no cancellation token and no progress reporting; the
            // progress argument is never passed on.
            return newTaskList;
        }

        /// <summary>
        /// Copies a task list and optionally the task list's child items.
        /// </summary>
        /// <param name="targetScope">The target scope of the copied task list.</param>
        /// <param name="taskList">The task list.</param>
        /// <param name="copyChildren">
        /// If true, the task list's child items (tasks, filter rule, documentation, extended properties, etc) will be copied.<br />
        /// If false, only the task list's properties will be copied.
        /// </param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress interface.</param>
        /// <returns>The newly copied task list.</returns>
        public static async Task<WFTaskList> CopyTaskListAsync( TargetScope targetScope, WFTaskList taskList, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList, CancellationToken cancellation, IProgress<RepositoryItem> progress )
        {
            // Verify the selected task list is a standard or system task
            if (!(await taskList.GetIsStandardTaskListAsync()) && !taskList.IsSystemTask)
                throw new Exception($"Task list {taskList} is not a standard task list, a system task or an API task");

            // Copy the task list
            return await Internal_CopyTaskListAsync( 
                    targetScope, 
                    taskList, 
                    copyChildren, 
                    copyLifeCycleScopedItemsInTaskConfig,
                    linkToItemList,
                    null,
                    cancellation,
                    progress);
        }

        /// <summary>
        /// Copies an OnAbort task list and adds it to a regular task list.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="onAbortTaskList">The OnAbort task list.</param>
        /// <param name="destTaskList">The task list that the OnAbort task list will be added to.</param>
        /// <param name="copyChildren">
        /// If true, the task list's child items (tasks, filter rule, documentation, extended properties, etc) will be copied.<br />
        /// If false, only the task list's properties will be copied.
        /// </param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress interface.</param>
        /// <returns>The newly copied on abort task list.</returns>
        public static async Task<WFTaskList> CopyOnAbortTaskListAsync( Repository repository, WFTaskList onAbortTaskList, WFTaskList destTaskList, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            // Verify the selected task list is an OnAbort task list
            if (!onAbortTaskList.IsOnAbortTaskList)
                throw new Exception($"Task list {onAbortTaskList} is not an OnAbort task list");

            // Verify the destination task list doesn't already contain an OnAbort task list
            if ((await destTaskList.GetOnAbortTaskListAsync( cancellation )) != null)
                throw new Exception("Task list already contains an OnAbort task list");

            // Get the scope of the destination task list
            RepositoryItem scope = await destTaskList.GetScopedUnderAsync( cancellation );
            // The new OnAbort task list is scoped under the same item as the destination task
            // list, not under the source list's scope.
            TargetScope targetScope = new TargetScope( scope );

            string onAbortTaskListName = await onAbortTaskList.GetNameAsync();
            // A unique name is created in the target scope so the new list cannot clash with an
            // existing one.
            string newOnAbortTaskListName = await WFTaskList.CreateUniqueNameAsync(repository,targetScope.Item, onAbortTaskListName, cancellation);

            // Add the OnAbort task list to the destination task list
            AddOnAbortTaskListCommand command = new AddOnAbortTaskListCommand( destTaskList, newOnAbortTaskListName );
            // The command itself creates the new OnAbort task list and attaches it to the
            // destination; the list is read back from the command after it runs.
            await destTaskList.Repository.ExecuteCommandAsync( command, cancellation ).ConfigureAwait(false);
            WFTaskList newOnAbortTaskList = command.OnAbortTaskList;

            // Set the new task list from the old OnAbort task list
            await newOnAbortTaskList.SetFromAsync( onAbortTaskList ).ConfigureAwait(false);

            // Without children, the new list gets the source's properties only; the caller
            // supplied items are then never checked.
            if (copyChildren)
            {
                // The source OnAbort list is mapped to the list the command already created, so
                // the copy steps below reuse it instead of making a second copy.
                CopyContext context = new CopyContext(repository);

                // Add the original and copied OnAbort task lists to the copy context so they be linked correctly during copy
                await context.AddAsync( onAbortTaskList, newOnAbortTaskList, cancellation ).ConfigureAwait(false);

                foreach (RepositoryItem item in linkToItemList)
                {
                    if (await IsInSameScopeAsync(targetScope, item, cancellation))
                        await context.AddAsync( item, item, CancellationToken.None ).ConfigureAwait(false); // Link to the existing item
                    else
                        throw new Exception($"Item {item} cannot be used as it is in a different scope than the task list being copied to");
                }

                // The suppression scope exists only when the target scope is a life cycle; when it
                // is not, the using block gets null and disposes nothing.
                targetScope.TryGetItem(out WFLifeCycle lifeCycle);
                using (lifeCycle?.SuppressQueuesAddsAndTransitionUpdates())
                {
                    // Copy life cycle scoped workflow items first so inter life cycle scoped items are handled correctly
                    await CopyDecendantActionsAndRulesAsync(onAbortTaskList, targetScope, copyLifeCycleScopedItemsInTaskConfig, context, cancellation, progress).ConfigureAwait(false);

                    // Copy task lists after all the actions and rules have been copied so the link tos will point to the copied tasks
                    await CopyDecendantTaskListsAsync(onAbortTaskList, targetScope, context, cancellation, progress).ConfigureAwait(false);

                    // Tasks are attached only after the actions, rules and nested task lists have
                    // copies in the context.
                    await HandleTaskListsTasksAssociationAsync( (await onAbortTaskList.GetDecendantsAsync( RepositoryItemType.TaskList, cancellation ) ).Cast<WFTaskList>(), context, cancellation );
                }
            }

            return newOnAbortTaskList;
        }
        /// <summary>
        /// Copies an action and optionally the action's child items.
        /// </summary>
        /// <param name="targetScope">The target scope of the copied action.</param>
        /// <param name="action">The action.</param>
        /// <param name="copyChildren">If true, the action's child items (pre action test rule, tasks, timer triggers, etc) will be copied, otherwise only the action will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the action's child rule's decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <returns>The newly copied action.</returns>
        public static async Task<WFAction> CopyActionAsync( TargetScope targetScope, WFAction action, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList )
        {
            Repository repository = action.Repository;

            CopyContext context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                // Only items that have a life cycle are checked, against the life cycle of the
                // source action rather than the target scope; other items are accepted without a
                // check.
                if (item is ILifeCycleScope lifeCycleScope && ((await lifeCycleScope.GetLifeCycleAsync()) != (await action.GetLifeCycleAsync())))
                    throw new Exception($"Item {item} cannot be used as it is in a different life cycle than the action being copied to");
                
                await context.AddAsync(item, item, CancellationToken.None).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // Copy the action and link any applicable items (for example, any actions that jump to tasks will be linked to the newly copied task list)
            IActionOrRule newActionOrRule = await action.CopyAsync( targetScope, copyLifeCycleScopedItemsInTaskConfig, context ).ConfigureAwait(false);
            // The copy of an action is expected to be an action; the cast throws otherwise.
            WFAction newAction = (WFAction)newActionOrRule;

            // The rule is copied through a separate call with its own context, so links inside the
            // rule do not see the items copied for the action.
            if (await action.GetPreActionTestRuleAsync() != null && copyChildren)
            {
                WFRule copyRule = await CopyRuleAsync( targetScope, await action.GetPreActionTestRuleAsync(), copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList ).ConfigureAwait(false);
                await newAction.SetPreActionTestAsync( copyRule, CancellationToken.None ).ConfigureAwait(false);
            }

            return newAction;
        }

        /// <summary>
        /// Copies a rule and optionally the rule's child items.
        /// </summary>
        /// <param name="targetScope">The target scope of the copied rule.</param>
        /// <param name="rule">The rule.</param>
        /// <param name="copyChildren">If true, the rule's child items (on true/false task list, extended properties, etc) will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the rule's on true/false task list decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <returns>The newly copied rule.</returns>
        public static async Task<WFRule> CopyRuleAsync( TargetScope targetScope, WFRule rule, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList )
        {
            Repository repository = rule.Repository;

            CopyContext context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                // Every caller supplied item must be scoped under the target item; items without a
                // scope are rejected.
                if (!await IsInSameScopeAsync(targetScope, item))
                    throw new Exception($"Item {item} cannot be used as it is in a different scope than the rule being copied to");

                await context.AddAsync(item, item).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // Copy the rule and link any applicable items (for example, any actions that jump to tasks will be linked to the newly copied task list)
            IActionOrRule newActionOrRule = await rule.CopyAsync( targetScope, copyLifeCycleScopedItemsInTaskConfig, context ).ConfigureAwait(false);
            WFRule newRule = (WFRule)newActionOrRule;

            WFTaskList onTrueTaskList = await rule.GetOnTrueTaskListAsync();
            // The on true and on false task lists are copied but not attached to the new rule
            // here; they share the rule's context so their links can resolve to the new rule.
            if (onTrueTaskList != null)
                await Internal_CopyTaskListAsync( targetScope, onTrueTaskList, copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList, context ).ConfigureAwait(false);

            WFTaskList onFalseTaskList = await rule.GetOnFalseTaskListAsync();
            if (onFalseTaskList != null)
                await Internal_CopyTaskListAsync( targetScope, onFalseTaskList, copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList, context ).ConfigureAwait(false);

            return newRule;
        }

        /// <summary>
        /// Copies a timer and optionally the timer's child items.
        /// </summary>
        /// <param name="targetScope">The target scope of the copied timer.</param>
        /// <param name="timer">The timer.</param>
        /// <param name="copyChildren">If true, the timer's child items (task list, extended properties, etc) will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the timer's task list decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <returns>The newly copied timer.</returns>
        public static async Task<WFTimer> CopyTimerAsync( TargetScope targetScope, WFTimer timer, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList )
        {
            // Timers can only live in a life cycle, so other scopes are refused before anything is
            // copied.
            if (!targetScope.IsLifeCycle)
                throw new Exception("A timer can only be copied into a life cycle");
            
            Repository repository = timer.Repository;
            CopyContext context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                if (!await IsInSameScopeAsync(targetScope, item))
                    throw new Exception($"Item {item} cannot be used as it is in a different life cycle than the timer being copied to");
                
                await context.AddAsync(item, item).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // Copy the new timer and link any applicable items
            WFTimer newTimer = await timer.CopyAsync( targetScope.GetItem<WFLifeCycle>(), context ).ConfigureAwait(false);

            // Copy the task (unless it is already referenced in the new context, most likely because the target timer was selected) 
            WFTaskList timerTaskList = await timer.GetTaskListAsync().ConfigureAwait(false);
            // The timer's task list is copied in the same context as the timer, so any entry made
            // by the timer copy is visible to it.
            if (timerTaskList != null)
                await Internal_CopyTaskListAsync(targetScope, timerTaskList, copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList, context).ConfigureAwait(false);

            return newTimer;
        }

        /// <summary>
        /// Copies a workflow event and optionally the workflow event's child items.
        /// </summary>
        /// <param name="toLifeCycle">The life cycle that the new event will be added to.</param>
        /// <param name="lifeCycleEvent">The event.</param>
        /// <param name="copyChildren">If true, the event's child items (task list, extended properties, etc) will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the event's task list decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <returns>The newly copied event.</returns>
        public static async Task<WFEvent> CopyWorkflowEventAsync( WFLifeCycle toLifeCycle, WFEvent lifeCycleEvent, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList )
        {
            Repository repository = lifeCycleEvent.Repository;
            CopyContext context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                // This check compares against the event's own life cycle, not the target life
                // cycle, and skips items without a life cycle.
                if (item is ILifeCycleScope lifeCycleScope && ((await lifeCycleScope.GetLifeCycleAsync()) != (await lifeCycleEvent.GetLifeCycleAsync())))
                    throw new Exception($"Item {item} cannot be used as it is in a different life cycle than the timer being copied to");

                await context.AddAsync(item, item).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // Copy the new event and link any applicable items
            WFEvent newEvent = await lifeCycleEvent.CopyAsync( toLifeCycle, context ).ConfigureAwait(false);

            // Copy the task (unless it is already referenced in the new context) 
            WFTaskList eventTaskList = await lifeCycleEvent.GetTaskAsync().ConfigureAwait(false);
            // The event's task list is copied into the target life cycle scope.
            if (eventTaskList != null)
                await Internal_CopyTaskListAsync( new TargetScope( toLifeCycle ), eventTaskList, copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList, context ).ConfigureAwait(false);

            return newEvent;
        }

        /// <summary>
        /// Copies a workflow event and optionally the workflow event's child items.
        /// </summary>
        /// <param name="toQueue">The queue that the new event will be added to.</param>
        /// <param name="queueEvent">The event.</param>
        /// <param name="copyChildren">If true, the event's child items (task list, extended properties, etc) will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the event's task list decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <returns>The newly copied event.</returns>
        public static async Task<WFEvent> CopyWorkflowEventAsync( WFQueue toQueue, WFEvent queueEvent, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList )
        {
            Repository repository = queueEvent.Repository;
            CopyContext context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                // Items without a life cycle are accepted unchecked; others must share the source
                // event's life cycle.
                if (item is ILifeCycleScope lifeCycleScope && ((await lifeCycleScope.GetLifeCycleAsync()) != (await queueEvent.GetLifeCycleAsync())))
                    throw new Exception($"Item {item} cannot be used as it is in a different life cycle than the timer being copied to");

                await context.AddAsync(item, item).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // Copy the new event and link any applicable items
            WFEvent newEvent = await queueEvent.CopyAsync( toQueue, context ).ConfigureAwait(false);

            // Copy the task (unless it is already referenced in the new context) 
            WFTaskList task = await queueEvent.GetTaskAsync().ConfigureAwait(false);
            // The task list copy is scoped to the target queue's life cycle, since task lists are
            // not scoped under a queue.
            if (task != null)
                await Internal_CopyTaskListAsync( new TargetScope(await toQueue.GetLifeCycleAsync()), task, copyChildren, copyLifeCycleScopedItemsInTaskConfig, linkToItemList, context ).ConfigureAwait(false);

            return newEvent;
        }

        /// <summary>
        /// Copies a task list and optionally the task list's child items.
        /// </summary>
        /// <param name="targetScope">The target scope of the copied task list.</param>
        /// <param name="taskList">The task list.</param>
        /// <param name="copyChildren">If true, the task list's child items (tasks, filter rule, documentation, extended properties, etc) will be copied.</param>
        /// <param name="copyLifeCycleScopedItemsInTaskConfig">If true and the task list's decendant actions and rules are being copied, any decendant life cycle scoped items will also be copied (ex: jump to task). If false, the life cycle scoped items will point to the same items in the current life cycle. This parameter has no effect if copyChildren is false.</param>
        /// <param name="linkToItemList">An optional list of repository items to be used during the copy. For example, if a decendant action pointed to a task list that will be copied, one could copy the task list first, then use the newly copied task list as the link to parameter while copying the queue.</param>
        /// <param name="context">An optional copy context. If not specified, a new one will be created.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress interface.</param>
        private static async Task<WFTaskList> Internal_CopyTaskListAsync( TargetScope targetScope, WFTaskList taskList, bool copyChildren, bool copyLifeCycleScopedItemsInTaskConfig, RepositoryItem[] linkToItemList, CopyContext context, CancellationToken cancellation = default, IProgress<RepositoryItem> progress = null)
        {
            Repository repository = taskList.Repository;

            // A context from the caller is reused so that items already copied, such as the parent
            // timer, event or rule, resolve to their copies.
            if (context == null)
                context = new CopyContext(repository);

            // Verify the link to items being passed in are valid
            foreach (RepositoryItem item in linkToItemList)
            {
                // Caller supplied items are checked and mapped again even when a shared context is
                // passed in.
                if (!await IsInSameScopeAsync(targetScope, item, cancellation))
                    throw new Exception($"Item {item} cannot be used as it is in a different scope than the task list being copied to");

                await context.AddAsync(item, item).ConfigureAwait(false); // Point the link to this item to itself (so it will keep its link to the original item)
            }

            // The task list is copied before its children so that the filter rule step can find
            // the new list in the context.
            WFTaskList newTaskList = await taskList.CopyAsync( targetScope.Item, context ).ConfigureAwait(false);
            if (copyChildren)
            {
                targetScope.TryGetItem(out WFLifeCycle lifeCycle);
                using (lifeCycle?.SuppressQueuesAddsAndTransitionUpdates())
                {
                    // Filter rules come first so they are in the context when later copies look
                    // for them.
                    await CopyTaskListFilterRuleAsync( targetScope, taskList, context, cancellation ).ConfigureAwait(false);

                    // Copy life cycle scoped workflow items first so inter life cycle scoped items are handled correctly
                    await CopyDecendantActionsAndRulesAsync(taskList, targetScope, copyLifeCycleScopedItemsInTaskConfig, context, cancellation, progress).ConfigureAwait(false);

                    // Copy task lists after all the actions and rules have been copied so the link tos will point to the copied tasks
                    await CopyDecendantTaskListsAsync(taskList, targetScope, context, cancellation, progress).ConfigureAwait(false);

                    // Now, after all the tasks and task lists have been copied, handle the task list's tasks (ad hoc)
                    await HandleTaskListsTasksAssociationAsync( (await taskList.GetDecendantsAsync( RepositoryItemType.TaskList, cancellation ) ).Cast<WFTaskList>(), context, cancellation );
                }
            }

            return newTaskList;
        }

        /// <summary>
        /// Only ad hoc tasks have their filter rules copied; for any other task list this does
        /// nothing.
        /// </summary>
        private static async Task CopyTaskListFilterRuleAsync( TargetScope targetScope, WFTaskList taskList, CopyContext context, CancellationToken cancellation )
        {
            bool isAdhocTask = await taskList.GetIsAdhocTaskAsync( cancellation );
            IEnumerable<WFRule> filterRules = await taskList.GetFilterRulesAsync(cancellation);
            // A null or empty filter rule list leaves the copied task list without filter rules.
            if (isAdhocTask && filterRules != null && filterRules.Count() > 0)
            {
                // The task list must already have been copied into this context, so this step has
                // to run after the task list copy.
                if (!context.TryGetNewItem( taskList, out WFTaskList newTaskList ))
                    throw new Exception($"Failed to get new task list for task list {taskList}");

                foreach (WFRule filterRule in filterRules)
                {
                    cancellation.ThrowIfCancellationRequested();

                    // Make a copy of the filter rule
                    IActionOrRule copiedRuleUntyped = await filterRule.CopyAsync(targetScope, true, context).ConfigureAwait(false);
                    if (!(copiedRuleUntyped is WFRule copiedRule))
                        throw new Exception($"Failed to create copy of filter rule {filterRule}");

                    // Add the copied filter rule to the task list that ownes this filter rule
                    AddFilterRuleToTaskListCommand command = new AddFilterRuleToTaskListCommand(newTaskList,copiedRule,true,-1);
                    // An index of -1 is passed for the new filter rule.
                    await taskList.Repository.ExecuteCommandAsync(command, cancellation).ConfigureAwait(false);

                    // Add this filter rule to the copy context. Any further notifications for
                    // events and tasks for this filter rule will find the context and know that a copy has been made
                    await context.AddAsync( filterRule, copiedRule, cancellation ).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Actions are read into an array first so that setting rules during the loop does not
        /// change the sequence being enumerated.
        /// </summary>
        private static async Task HandlePreActionTestRulesAsync( IEnumerable<WFAction> list, CopyContext context, CancellationToken cancellation )
        {
            foreach (WFAction action in list.ToArray())
            {
                // Every action found here must already have a copy; a missing one throws.
                if (!context.TryGetNewItem( action, out WFAction newAction ))
                    throw new Exception($"Failed to get new action for action {action}");

                WFRule preActionTestRule = await action.GetPreActionTestRuleAsync( cancellation );
                // An action whose rule was not copied in this context keeps no pre action test
                // rule.
                if (preActionTestRule != null && context.TryGetNewItem( preActionTestRule.ID, out WFRule newPreActionTestRule ))
                    await newAction.SetPreActionTestAsync( newPreActionTestRule, cancellation  ).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The list is read into an array before the loop so that executing commands does not
        /// affect the enumeration.
        /// </summary>
        private static async Task HandleTaskListsTasksAssociationAsync( IEnumerable<WFTaskList> list, CopyContext context, CancellationToken cancellation )
        {
            foreach (WFTaskList taskList in list.ToArray())
            {
                // Every task list passed in must already be in the context, so the task lists have
                // to be copied before this runs.
                if (!context.TryGetNewItem( taskList, out WFTaskList newTaskList ))
                    throw new Exception($"Failed to get new task list for task list {taskList}");

                // Copy the tasks (unless the task list already contains tasks, this scenario can occur when a task list is being copied that is already referenced in the context, most likely because the target task list was selected)
                if (!newTaskList.ID.IsSaved)
                {
                    // A target that already has tasks is left alone, so running this twice for the
                    // same list does not add the tasks twice.
                    if (!(await newTaskList.GetTasksAsync( cancellation ) ).Any())
                    {
                        IEnumerable<ITaskItem> decendantTasks = await taskList.GetTasksAsync( cancellation );
                        foreach (ITaskItem decendantTask in decendantTasks)
                        {
                            cancellation.ThrowIfCancellationRequested();

                            // Each task has to be copied before this step; a task with no copy
                            // throws, so the tasks of a list must be copied along with it.
                            if (!context.TryGetNewItem( decendantTask.ID, out RepositoryItem newDecendantItem ))
                                throw new Exception($"Failed to get new task for task {decendantTask}");

                            ICommand command;
                            // The cast follows the task's item type; an item of any other type
                            // throws.
                            switch (decendantTask.TaskItemType)
                            {
                                case TaskItemType.Action:
                                    command = new AddActionToTaskListCommand( newTaskList, (WFAction)newDecendantItem, true );
                                    break;
                                case TaskItemType.Rule:
                                    command = new AddRuleToTaskListCommand( newTaskList, (WFRule)newDecendantItem, true );
                                    break;
                                case TaskItemType.TaskList:
                                    command = new AddTaskListToTaskListCommand( newTaskList, (WFTaskList)newDecendantItem, true );
                                    break;
                                default:
                                    throw new Exception("Unknown task item");
                            }

                            await newTaskList.Repository.ExecuteCommandAsync( command, cancellation ).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        private static async Task CopyDecendantActionsAndRulesAsync(RepositoryItem parentItem, TargetScope targetScope, bool copyLifeCycleScopedItemsInTaskConfig, CopyContext context, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            // Descendants are read with no cancellation token, so cancellation is only checked
            // between items inside the loop.
            foreach (IActionOrRule actionOrRule in (await parentItem.GetDecendantsAsync( new[] { RepositoryItemType.Action, RepositoryItemType.Rule }, CancellationToken.None)).ToArray())
            {
                cancellation.ThrowIfCancellationRequested();

                // An item that is not a repository item reports null to progress.
                progress?.Report(actionOrRule as RepositoryItem);

                await actionOrRule.CopyAsync(targetScope, copyLifeCycleScopedItemsInTaskConfig, context);
            }
        }

        private static async Task CopyDecendantTimersAsync(RepositoryItem parentItem, WFLifeCycle toLifeCycle, CopyContext context, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            foreach (WFTimer timer in (await parentItem.GetDecendantsAsync( RepositoryItemType.Timer, cancellation )).ToArray())
            {
                cancellation.ThrowIfCancellationRequested();
                if (progress != null)
                    progress.Report( timer );

                // Rule queue timers are skipped here and also when timers are attached to queues,
                // so they are never copied by these steps.
                if (!timer.IsRuleQueueTimer)
                    await timer.CopyAsync(toLifeCycle, context ).ConfigureAwait(false);
            }
        }

        private static async Task CopyDecendantWorkflowEventsAsync( RepositoryItem parentItem, RepositoryItem toItem, CopyContext context, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            // Get the events on the life cycle or queue
            IEnumerable<WFEvent> events = null;
            // Only a life cycle or a queue has events; any other parent returns without copying.
            if (parentItem.RepositoryItemType == RepositoryItemType.LifeCycle)
                events = await ((WFLifeCycle)parentItem).GetWorkflowEventsAsync( cancellation ).ConfigureAwait(false);
            else if (parentItem.RepositoryItemType == RepositoryItemType.Queue)
                events = await ((WFQueue)parentItem).GetWorkflowEventsAsync( cancellation ).ConfigureAwait(false);
            if (events == null)
                return;

            foreach (WFEvent e in events)
            {
                cancellation.ThrowIfCancellationRequested();
                if (progress != null)
                    progress.Report( e );

                // An event whose target is neither a life cycle nor a queue is skipped without
                // error.
                if (toItem.RepositoryItemType == RepositoryItemType.LifeCycle)
                    await e.CopyAsync( (WFLifeCycle) toItem, context ).ConfigureAwait( false );
                else if (toItem.RepositoryItemType == RepositoryItemType.Queue)
                    await e.CopyAsync( (WFQueue) toItem, context ).ConfigureAwait( false );
            }
        }

        private static async Task CopyDecendantTaskListsAsync(RepositoryItem parentItem, TargetScope targetScope, CopyContext context, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            foreach (WFTaskList taskList in (await parentItem.GetDecendantsAsync( RepositoryItemType.TaskList, cancellation )).ToArray())
            {
                cancellation.ThrowIfCancellationRequested();
                progress?.Report(taskList);

                // Only the task list is copied here; its tasks are attached later by the task
                // association step.
                await taskList.CopyAsync( targetScope.Item, context ).ConfigureAwait(false);
            }
        }

        private static async Task HandleQueueAdhocTasksTimersAndTransitionsAsync(WFQueue oldQueue, WFQueue newQueue, CopyContext context, CancellationToken cancellation, IProgress<RepositoryItem> progress)
        {
            // Now, get and add any ad hoc tasks
            foreach (WFTaskList adHocTask in await oldQueue.GetAdhocTasksAsync( cancellation ))
            {
                cancellation.ThrowIfCancellationRequested();
                // Ad hoc tasks must have been copied as task list descendants before this runs.
                if (!context.TryGetNewItem( adHocTask, out WFTaskList newAdHocTask ))
                    throw new Exception("Failed to get new ad hoc task");

                AddAdhocTaskToQueueCommand command = new AddAdhocTaskToQueueCommand( newQueue, newAdHocTask );
                await context.Repository.ExecuteCommandAsync( command, cancellation ).ConfigureAwait(false);
            }


            // Now, get and add any timers
            foreach (WFTimer timer in await oldQueue.GetTimersAsync( cancellation ))
            {
                if (!timer.IsRuleQueueTimer)
                {
                    if (!context.TryGetNewItem( timer, out WFTimer newTimer ))
                        throw new Exception("Failed to get new timer");

                    AddTimerToQueueCommand command = new AddTimerToQueueCommand( newQueue, newTimer );

                    await context.Repository.ExecuteCommandAsync( command, cancellation ).ConfigureAwait(false);
                }
            }

            // Now, get and add any transitions
            foreach (var transition in await oldQueue.GetTransitionsAsync( cancellation ))
            {
                // A transition is skipped when either end has no copy, so links to queues outside
                // the copy are dropped.
                if (!context.TryGetNewItem( await transition.GetFromQueueAsync(), out WFQueue newFromQueue )) continue;
                if (!context.TryGetNewItem( await transition.GetToQueueAsync(), out WFQueue newToQueue )) continue;

                // Create the copied transition
                var command = new AddTransitionCommand( newFromQueue, newToQueue, transition );
                await context.Repository.ExecuteCommandAsync(command, cancellation).ConfigureAwait(false);
                // The hidden flag is set on the new transition after the command runs, because the
                // command is what creates it.
                command.Transition.IsHidden = transition.IsHidden;

                // Now set the pre/post transition task lists and the pre-transition rule
                WFTaskList preTransTaskList = await transition.GetPreTransitionTaskListAsync(cancellation);
                // A pre or post transition task list or rule that has no copy is simply not set.
                if (preTransTaskList != null && context.TryGetNewItem( preTransTaskList.ID, out WFTaskList preTransTaskListDest ))
                    await command.Transition.SetPreTransitionTaskListAsync(preTransTaskListDest, cancellation).ConfigureAwait(false);

                WFTaskList postTransTaskList = await transition.GetPostTransitionTaskListAsync(cancellation);
                if (postTransTaskList != null && context.TryGetNewItem(postTransTaskList.ID, out WFTaskList postTransTaskListDest))
                    await command.Transition.SetPostTransitionTaskListAsync(postTransTaskListDest, cancellation).ConfigureAwait(false);

                WFRule preTransRule = await transition.GetPreTransitionRuleAsync(cancellation);
                if (preTransRule != null && context.TryGetNewItem( preTransRule.ID, out WFRule preTransRuleDest ))
                    await command.Transition.SetPreTransitionRuleAsync(preTransRuleDest, cancellation).ConfigureAwait(false);

                // Copy the documentation
                await transition.InternalCopyDocumentationToAsync( command.Transition );

                // Copy the graphical style
                command.Transition.GraphicalStyle.SetFrom(transition.GraphicalStyle);
            }
        }

        /// <summary>
        /// An item that is not scoped under anything, or whose scope is null, never counts as in
        /// scope.
        /// </summary>
        private static async Task<bool> IsInSameScopeAsync(TargetScope targetScope, RepositoryItem item, CancellationToken cancellation = default)
        {
            if (!(item is IScopedUnder scopedUnder))
                return false;

            var scopedUnderItem = await scopedUnder.GetScopedUnderAsync(cancellation);
            if (scopedUnderItem == null)
                return false;

            // Items are compared by reference to the target scope's item.
            return targetScope.GetItem<RepositoryItem>() == scopedUnderItem;
        }
    }
}
