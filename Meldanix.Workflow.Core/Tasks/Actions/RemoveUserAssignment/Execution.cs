using Meldanix.ChangeControl.Shared;
using Meldanix.Core;
using Meldanix;
using Meldanix.Localization;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.Actions.RemoveUserAssignment
{
    /// <summary>
    /// Class to handle the Task Execution Functionality for
    /// Assign User using Select User action.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IQueueProvider _queueProvider;
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IHTMLBuilderService _htmlBuilder;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taskExecutionUtils">ITaskExecionUtils Instance</param>
        /// <param name="lifeCycleProvider">ILifeCycleProvider Instance</param>
        /// <param name="queueProvider">IQueueProvider Instance</param>
        /// <param name="systemPropertiesProvider">ISystemPropertiesProvider Instance</param>
        /// <param name="legacyWorkflow">ILegacyWorkflow Instance</param>
        /// <param name="htmlBuilder">IHTMLBuilderService</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, ILifeCycleProvider lifeCycleProvider,
            IQueueProvider queueProvider, ISystemPropertiesProvider systemPropertiesProvider,
            ILegacyWorkflow legacyWorkflow, IHTMLBuilderService htmlBuilder)
        {

            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(htmlBuilder, nameof(htmlBuilder));

            _taskExecutionUtils = taskExecutionUtils;
            _lifeCycleProvider = lifeCycleProvider;
            _queueProvider = queueProvider;
            _systemPropertiesProvider = systemPropertiesProvider;
            _legacyWorkflow = legacyWorkflow;
            _htmlBuilder = htmlBuilder;
        }

        /// <summary>
        /// Do we need to track which user was assigned which work item.  The primary purpose of this is for
        /// calculating user work load.
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="queue">queue (will be null if the lifecycle is not currently owned)</param>
        /// <param name="configuration">Task Configuration</param>
        /// <param name="args">Execution Arguments</param>
        /// <returns>The task execution result</returns>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // userID will be 0 in case of following configuration
            // #1 - Remove all assignment of configured queue
            long userID = configuration.AssigneeID;

            // Check if current user is to be assigned, for this we don't ID for assignment
            ActionType actionType = GetActionType(configuration);
            // Only the per-user actions need an assignee ID. The remove-all actions leave userID
            // at the configured value and never read it.
            if (actionType == ActionType.AssignUserInQueue ||
                actionType == ActionType.AssignUserInQueueRelated)
            {
                // A zero AssignmentType means no assignment type was chosen, so the configuration
                // is rejected before any queue lookup is done.
                if (configuration.AssignmentType == 0)
                {
                    throw new TaskTypeConfigurationException("Queue assignment type is missing for action '" + args.TaskName +
                        "' configuration");
                }
                // With AssignmentControlAssessment the user is picked later through a suspended
                // task, so no ID is required at this point.
                if (configuration.AssignmentType != AssignmentType.AssignmentControlAssessment)
                {
                    if (configuration.AssignmentType == AssignmentType.CurrentUser)
                    {
                        userID = session.User.ID;
                    }

                    // If userID is still 0, its un-intended configuration
                    if (userID == 0)
                    {
                        throw new TaskTypeConfigurationException("Load balanced assignee information was not correctly configured");
                    }
                }
            }

            ExecutionResult result = ExecutionResult.None;

            // Pick correct behavior based on the task type, simplfying it by doing remove
            // assignment based on action

            // Mark the last action status to set the history.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            // Just remove the user assignment of work item
            IQueue configuredQueue = GetConfiguredQueue(session, item, configuration, args);

            switch (actionType)
            {
                // Following two actions will resume handling.
                case ActionType.AssignUserInQueue:
                case ActionType.AssignUserInQueueRelated:
                    // Interactive selection: the user is chosen on the client, and the work
                    // resumes later in Resume.
                    if (configuration.AssignmentType == AssignmentType.AssignmentControlAssessment)
                    {
                        // A client that cannot show the select-user form gets
                        // ExecutionResult.None, and the status is left Incomplete.
                        if (!WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.SelectUser, args))
                        {
                            break;
                        }

                        result = GenerateSuspendedTask(session, configuredQueue, item);
                        break;
                    }

                    // assigneeid is already set, so no need to patch it from configuration.
                    result = RemoveUserAssignment(session, item, configuredQueue, configuration,
                        userID, actionType == ActionType.AssignUserInQueueRelated, args);
                    break;

                case ActionType.RemoveAllUserAssignmentInQueue:
                case ActionType.RemoveAllUserAssignmentInQueueRelated:
                    // The remove-all actions take no user ID, so the userID validation above does
                    // not apply to them.
                    result = Execute_RemoveAllUserAssignment(session, item, configuredQueue, configuration, args);
                    break;

                default:
                    throw new TaskTypeConfigurationException("Incorrect action type '" + args.TaskName +
                            "' for execution service");
            }

            return result;
        }

        /// <summary>
        /// This method is called when a UI client completes a suspended task. SuspendedTask[0] will be
        /// the SelectUserSuspendedTask. Check for a cancel and if none found go ahead and assign the work
        /// item to the selected user.
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="queue">queue (will be null if the lifecycle is not currently owned)</param>
        /// <param name="configuration">Task Configuration</param>
        /// <param name="args">Execution Arguments</param>
        /// <param name="genResumedTask">Suspended Task</param>
        /// <returns>The task execution result</returns>        
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration,
            ITaskExecutionArgs args, ISuspendedTask genResumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(genResumedTask, nameof(genResumedTask));

            // The cast throws if a suspended task of another type is resumed. Only
            // GenerateSuspendedTask creates tasks for this action.
            SelectUserSuspendedTask resumedTask = (SelectUserSuspendedTask)genResumedTask;
            ExecutionResult result = ExecutionResult.None;
            ActionType actionType = GetActionType(configuration);

            // Just remove the user assignment of work item
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            // The queue is resolved again because the queue from execution time is not carried
            // through the suspension. If the item moved, this may be a different queue.
            IQueue configuredQueue = GetConfiguredQueue(session, item, configuration, args);

            if (resumedTask.Result == SuspendedTaskResult.Cancel)
            {
                // Cancelling stops the current processing and leaves the status Incomplete.
                result = ExecutionResult.BreakCurrent;
            }
            else
            {
                // The user makes a selection of 'Select'
                if (resumedTask.SelectedID != 0)
                {
                    long assigneeId = resumedTask.SelectedID;

                    // assigneeid is already set, so no need to patch it from configuration.
                    result = RemoveUserAssignment(session, item, configuredQueue, configuration,
                        assigneeId, actionType == ActionType.AssignUserInQueueRelated, args);

                    // This repeats the Completed status set inside RemoveUserAssignment. For the
                    // related variant it marks Completed even when no related items were found.
                    args.LastExecutionStatus = LastExecutionStatus.Completed;
                }
            }

            return result;
        }

        /// <summary>
        /// Execute functionality when action is remove all user assignmnets.
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="configuredQueue">Configured queue</param>
        /// <param name="configuration">Task Configuration</param>
        /// <param name="args">Execution Arguments</param>
        /// <returns>The task execution result</returns>
        private ExecutionResult Execute_RemoveAllUserAssignment
        (
            ISession session,
            IWorkItem item,
            IQueue configuredQueue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args
        )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuredQueue, nameof(configuredQueue));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // The remove-all action on the item itself completes unconditionally. The related
            // variant completes only if at least one related item existed.
            if (GetActionType(configuration) == ActionType.RemoveAllUserAssignmentInQueue)
            {
                configuredQueue.RemoveAllWorkItemRulesBasedLoadBalancingAssignments(session, item, true);
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }
            else
            {
                // With an empty related result the status stays Incomplete, so the history does
                // not claim work was done.
                bool relatedItemFound = false;
                // Remove all user assignment and then it is done. No need for select user
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session,
                        item, true, args, configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        configuredQueue.RemoveAllWorkItemRulesBasedLoadBalancingAssignments(session, relatedItems.Current, true);
                        relatedItemFound = true;
                    }
                }

                if (relatedItemFound)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Completed;
                }
            }
            return ExecutionResult.None;
        }

        /// <summary>
        /// Remove assignment of work item
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="queue">queue (will be null if the lifecycle is not currently owned)</param>
        /// <param name="configuration">Task Configuration</param>
        /// <param name="assigneeid">Assignee id</param>
        /// <param name="executeOnRelated">execute same task on the related work item if true</param>
        /// <returns>The task execution result</returns>
        private ExecutionResult RemoveUserAssignment(ISession session, IWorkItem item, IQueue queue,
            TaskConfiguration configuration, long assigneeid, bool executeOnRelated, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotZero(assigneeid, nameof(assigneeid));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // For the related action the item itself is left untouched. Only its related items
            // lose the assignment.
            if (!executeOnRelated)
            {
                // First call to the function
                queue.RemoveWorkItemRulesBasedLoadBalancingAssignment(session, item, assigneeid);
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }
            else
            {
                bool relatedItemFound = false;
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session,
                        item, true, args, configuration.RelatedConfiguration))
                    {
                        while (relatedItems.MoveNext())
                        {
                            relatedItemFound = true;
                            IWorkItem relatedWorkItem = relatedItems.Current;
                            queue.RemoveWorkItemRulesBasedLoadBalancingAssignment(session, relatedWorkItem, assigneeid);
                        }
                    }

                // Mirrors Execute_RemoveAllUserAssignment: zero related items leaves the status
                // Incomplete.
                if (relatedItemFound)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Completed;
                }
            }
            return ExecutionResult.None;
        }
    
        /// <summary>
        /// Generate a suspended task
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="queue">Task queue</param>
        /// <param name="item">Task work ittem</param>
        /// <returns>The Generated Suspended task</returns>
        private ExecutionResult GenerateSuspendedTask(ISession session, IQueue queue, IWorkItem item)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(item, nameof(item));

            // Generate the HTML for the SelectUser form
            string instructions = string.Empty;
            // Any other member type leaves the instructions empty.
            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.User:
                    instructions = Strings.GetString("STR_RC_PLEASESELECTUSER_REMOVE");
                    break;
                case LoadBalanceMemberType.UserGroup:
                    instructions = Strings.GetString("STR_RC_PLEASESELECTUSERGROUP_REMOVE");
                    break;
                case LoadBalanceMemberType.Role:
                    instructions = Strings.GetString("STR_RC_PLEASESELECTROLE_REMOVE");
                    break;
            }

            // The same sequence feeds both the HTML form and IdAndNames, so the IDs a client can
            // return match the IDs shown.
            IEnumerable<Tuple<long, string>> userNamesAndDisplayNames = queue.GetLoadBalanceMemberIdAndDisplayNames(session);

            string html = _htmlBuilder.CreateLBUserSelectionForm(session,
                instructions,
                userNamesAndDisplayNames);

            // Construct the suspended task
            SelectUserSuspendedTask resultTask = new SelectUserSuspendedTask(item);
            resultTask.HTML = html;
            resultTask.Instructions = instructions;
            // This is a direct numeric cast, so the two enums must keep matching values.
            resultTask.MemberType = ((SelectUserSuspendedTask.SelectMemberType)queue.LoadBalanceMemberType);

            var idAndNames = new List<IDNamePair>();
            foreach (Tuple<long, string> IdAndName in userNamesAndDisplayNames)
            {
                idAndNames.Add(new IDNamePair(IdAndName.Item1, IdAndName.Item2));
            }
            resultTask.IdAndNames = idAndNames;

            var systemproperties = _systemPropertiesProvider.GetSystemProperties(session.DataSourceName);
            resultTask.UseRealNames = systemproperties.UseRealName;

            return new ExecutionResult(resultTask);
        }

        /// <summary>
        /// Get configured queue.
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="configuration">Task configuration</param>
        /// <param name="args">Execution lifecycle</param>
        /// <returns>Configured queue</returns>
        private IQueue GetConfiguredQueue(ISession session, IWorkItem item, TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // QueueID 0 means nothing was configured. -1 means use the queue currently holding the
            // item. Any positive value is a fixed queue.
            if (configuration.QueueID == 0)
            {
                throw new TaskTypeConfigurationException("Queue was not configured");
            }

            IQueue configuredQueue = null;
            if (configuration.QueueID == -1)
            {
                // With no current queue the lookup is skipped and null is returned instead of
                // throwing.
                if (args.Queue != null)
                {
                    ILifeCycle configuredLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName,
                        args.LifeCycleID);
                    if (configuredLifeCycle != null)
                    {
                        // The queue is looked up again in the life cycle instead of using
                        // args.Queue directly. This means it is the queue that contains this item.
                        configuredQueue = configuredLifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
                    }
                }
            }
            else
            {
                configuredQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
                if (configuredQueue == null)
                {
                    throw new TaskTypeConfigurationException(
                        string.Format("Queue ID {0} does not exists, it may have been deleted", configuration.QueueID)
                        );
                }
            }

            // Only rule-based load balancing keeps per-user assignments that can be removed. Any
            // other type is treated as a configuration error.
            if (configuredQueue != null &&
                configuredQueue.LoadBalanceType != LoadBalanceType.RuleBased)
            {
                throw new TaskTypeConfigurationException(string.Format("Queue {0} has Incorrect load balancing type {1}",
                    configuredQueue, configuredQueue.LoadBalanceType
                ));
            }
            return configuredQueue;
        }

        /// <summary>
        /// Get type of the action based on configuration.
        /// </summary>
        /// <param name="configuration">Task configuration</param>
        /// <returns>type of the action configured</returns>
        private static ActionType GetActionType(TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The configuration gives four actions: remove all or per user, each either on the
            // item or on its related items when RelatedConfiguration is set.
            if (configuration.RemoveAllAssignments == true)
            {
                if (configuration.RelatedConfiguration == null)
                {
                    return ActionType.RemoveAllUserAssignmentInQueue;
                }
                else
                {
                    return ActionType.RemoveAllUserAssignmentInQueueRelated;
                }
            }
            else
            {
                if (configuration.RelatedConfiguration == null)
                {
                    return ActionType.AssignUserInQueue;
                }
                else
                {
                    return ActionType.AssignUserInQueueRelated;
                }
            }
        }
    }
}
