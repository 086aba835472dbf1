/*
 * Assigns a work item, or the items related to it, to members of a rule-based load-balanced queue,
 * either directly or by suspending the task so the client can prompt for a member. Execute first
 * resolves the target queue through GetConfiguredQueue. It then either builds a
 * SelectUserSuspendedTask from the queue's members, or calls GetAssignmentInfo to turn the
 * configured assignment type into member ids and writes them with
 * SetRuleBasedLoadBalancingAssignments. Resume handles the answer to that prompt: it checks the
 * chosen id against the queue's members, removes replaced assignees per the configured replacing
 * type, and assigns the choice. The helpers resolve names, managers, assistants and the current
 * user against the queue's member type and its life cycle's organizational chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Core;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Localization;

namespace Meldanix.Workflow.Core.Tasks.Actions.AssignToUser
{
    /// <summary>
    /// Task action executor typed on TaskConfiguration and IWorkItem. It keeps no per-call state:
    /// every field is an injected dependency assigned once in the constructor.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Data and Constructors
        /// <summary>
        /// Supplies work item casting, related item enumeration and property bag access for the
        /// methods below.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads the array-valued property that holds assignee names for the property-driven
        /// assignment types.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Looks up the life cycle named by args.LifeCycleID when the configured queue id is -1.
        /// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IQueueProvider _queueProvider;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly IRoleProvider _roleProvider;
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        /// <summary>
        /// Resolves any known user by name when a name does not have to belong to the queue's
        /// members.
        /// </summary>
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        /// <summary>
        /// Supplies a translated custom prompt, keyed by the task id.
        /// </summary>
        private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly ILegacyWorkflow _legacyWorkflow;
        /// <summary>
        /// Each load-balance service picks the next member for its own assignment type;
        /// GetAssignmentInfo asks only the one that matches AssignmentType.
        /// </summary>
        private readonly IQueueInOrderLoadBalanceService _inOrderLoadBalanceService;
        private readonly IQueueShortestQueueLoadBalanceService _shortestQueueLoadBalanceService;
        /// <summary>
        /// Expands the custom prompt text in the context of the item, its queue, life cycle and
        /// property bag.
        /// </summary>
        private readonly ITextFormatterProvider _textFormatterProvider;
        /// <summary>
        /// Renders the member selection form that travels with the suspended task.
        /// </summary>
        private readonly IHTMLBuilderService _htmlBuilder;

        /// <summary>
        /// Each dependency is passed to Guard before it is stored, so the methods below use the
        /// fields without their own null checks.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ILifeCycleProvider lifeCycleProvider, IQueueProvider queueProvider, IKeywordTypeProvider keywordTypeProvder, IRoleProvider roleProvider, ISystemPropertiesProvider systemPropertiesProvider, ICachedUserInfoProvider cachedUserInfoProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, ILegacyWorkflow legacyWorkflow, IQueueInOrderLoadBalanceService inOrderLoadBalanceService, IQueueShortestQueueLoadBalanceService shortestQueueLoadBalanceService, ITextFormatterProvider textFormatterProvider, IHTMLBuilderService htmlBuilder)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            Guard.VerifyArgumentNotNull(queueProvider, "queueProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvder, "keywordTypeProvder");
            Guard.VerifyArgumentNotNull(roleProvider, "roleProvider");
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, "systemPropertiesProvider");
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
            Guard.VerifyArgumentNotNull(localizedConfigItemProvider, "localizedConfigItemProvider");
            Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");
            Guard.VerifyArgumentNotNull(inOrderLoadBalanceService, "inOrderLoadBalanceService");
            Guard.VerifyArgumentNotNull(shortestQueueLoadBalanceService, "shortestQueueLoadBalanceService");
            Guard.VerifyArgumentNotNull(textFormatterProvider, "textFormatterProvider");
            Guard.VerifyArgumentNotNull(htmlBuilder, "htmlBuilder");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _lifeCycleProvider = lifeCycleProvider;
            _queueProvider = queueProvider;
            _keywordTypeProvider = keywordTypeProvder;
            _roleProvider = roleProvider;
            _systemPropertiesProvider = systemPropertiesProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _legacyWorkflow = legacyWorkflow;
            _inOrderLoadBalanceService = inOrderLoadBalanceService;
            _shortestQueueLoadBalanceService = shortestQueueLoadBalanceService;
            _textFormatterProvider = textFormatterProvider;
            _htmlBuilder = htmlBuilder;
        }
        #endregion // Data and Constructors

        #region ExecutionBase Methods
        #region Start Execute
        // Execute an Assign To User Task

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item,
            IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            // Runs the action once for an item. The queue parameter is not used; the target queue
            // always comes from the configuration through GetConfiguredQueue, which throws for a
            // missing, unknown or non rule-based queue before anything is assigned. The result is
            // ExecutionResult.None on every path except the prompt path, which returns the
            // suspended task.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            #region Variables
            // Starts as Failed and is raised to Succeeded only after at least one assignment is
            // written, so a run that finds no assignee reports failure without throwing.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            IQueue configuredQueue = GetConfiguredQueue(session, item, configuration, args);

            ExecutionResult genResult = ExecutionResult.None;
            List<long> assignmentids = null;
            #endregion // Variables

            // User Selection With Prompt
            if (configuration.AssignmentType == AssignmentType.UserSelectionWithPrompt)
            {
                // Clients that do not support a suspended task leave the item unassigned.
                if (!WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.UserSelect, args))
                {
                    args.WorkflowTrace.Write(
                        "Client does not support the prompt for user assignment type. Item "
                            + item.IdentificationStringShort + " is unassigned");
                    return ExecutionResult.None;
                }

                // The prompt path leaves LastExecutionStatus at Failed; Resume sets it when the
                // suspended task comes back.
                string promptText = GetPromptText(session, args, item, configuration, configuredQueue);
                // Execution stops here, and no assignment is written until Resume receives the
                // user's choice.
                return GenerateSuspendedTask(session, configuredQueue, item, promptText);
            }

            // Item Assignment
            else if (configuration.RelatedConfiguration == null)
            {
                // Without a related-item configuration, only the triggering item is assigned.
                // GetAssignmentInfo returns true only when its id list is non-empty, so an empty
                // result writes nothing and the status stays Failed.
                if (GetAssignmentInfo(session, item, configuration, out assignmentids, args, configuredQueue))
                {
                    configuredQueue.SetRuleBasedLoadBalancingAssignments(session, item, assignmentids);
                    args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                }
            }
            else
            {
                // isPerItem is true only for the two load-balance types. For those types, one
                // member is drawn from the queue once, against the triggering item, and that same
                // id list is applied to every related item. Every other type resolves its ids
                // again for each related item.
                bool isPerItem = (configuration.AssignmentType == AssignmentType.LoadBalanceInOrder
                    || configuration.AssignmentType == AssignmentType.LoadBalanceShortestQueue);

                bool dataretrieved = false;
                if (isPerItem)
                {
                    dataretrieved = GetAssignmentInfo(session, item, configuration, out assignmentids, args,
                        configuredQueue);
                    if (dataretrieved)
                    {
                        // If the single draw yields no member, the block below is skipped and no
                        // related item is enumerated at all.
                        dataretrieved = assignmentids.HasItems();
                    }
                }
                if (dataretrieved || !isPerItem)
                {
                    // includeParentItem is true here, so the triggering item is enumerated along
                    // with its related items. Resume passes false and assigns only the related
                    // items.
                    using (IRelatedWorkItemResults results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true /*includeParentItem*/, args, configuration.RelatedConfiguration))
                    {
                        while (results.MoveNext())
                        {
                            // dataretrieved is recomputed for each related item, so one item
                            // without a resolvable assignee does not stop assignment to the next.
                            if (!isPerItem)
                            {
                                // This lookup uses results.Current, so keyword- and property-based
                                // names come from each related item itself.
                                dataretrieved = GetAssignmentInfo(session, results.Current, configuration, out assignmentids, args,
                                    configuredQueue);
                                if (dataretrieved)
                                {
                                    dataretrieved = assignmentids.HasItems();
                                }
                            }
                            if (dataretrieved)
                            {
                                configuredQueue.SetRuleBasedLoadBalancingAssignments(session, results.Current,
                                    assignmentids);
                                // One related item that receives assignments is enough to mark the
                                // whole run Succeeded.
                                args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                            }
                        }
                    }
                }
            }

            // genResult is never changed after initialisation, so the non-prompt paths return
            // None.
            return genResult;
        }

        /// <summary>
        /// Get the Assignment Info for the Assign to User task
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="configuration"></param>
        /// <param name="assignmentids"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool GetAssignmentInfo(Meldanix.ISession session, IWorkItem item, TaskConfiguration configuration, out List<long> assignmentids,
            ITaskExecutionArgs args, IQueue configuredQueue)
        {
            // Builds the member id list for one item in two passes. The first switch gathers
            // assignee names from a keyword type or an array property, for the types that take
            // names from the item. The second switch maps the assignment type to ids, resolving
            // those names where needed. Each id is added only when it is not already present, so
            // the list holds no duplicates, and most cases also drop ids of 0 or less. Returns
            // true when at least one id was found.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(configuredQueue, "configuredQueue");

            assignmentids = new List<long>();
            List<string> assignmentNames = new List<string>();

            // Only the keyword-driven and property-driven types collect names here. Every other
            // type leaves assignmentNames empty and never reads it in the second switch.
            switch (configuration.AssignmentType)
            {
                case AssignmentType.KeywordSpecifiesAssigneeName:
                case AssignmentType.AssignmentToManagerSpecified:
                case AssignmentType.AssignmentToAssistantSpecified:
                    // A keyword type id of 0 or less means none is configured, so no names are
                    // collected and the resolving cases below add nothing. Each keyword of that
                    // type on the item contributes its display string, read with DisplayForced, as
                    // one name; for example, two such keywords give two names to resolve.
                    if (configuration.KeywordTypeIDForLoadBalanceAssign > 0)
                    {
                        Meldanix.Keywords.IKeywordType keywordTypeForAssignment = _keywordTypeProvider.GetKeywordType(session.DataSourceName,
                            configuration.KeywordTypeIDForLoadBalanceAssign);
                        IWorkItemWithKeywords itemwithkeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                        foreach (Meldanix.Keywords.IKeyword keyword in itemwithkeywords.GetKeywordsOfType(keywordTypeForAssignment))
                        {
                            assignmentNames.Add(keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.DisplayForced));
                        }
                    }
                    break;
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNames:
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNamesForManager:
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNamesForAssistantPickup:
                    // An empty property name collects nothing. The property is read from the
                    // configured property bag as an array, and each element becomes one name.
                    if (!string.IsNullOrEmpty(configuration.PropertyNameForLoadBalanceAssign))
                    {
                        Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item,
                            args);
                        Array namesarray;
                        if (_propertyBagService.TryGetPropertyArray(propertyBag, configuration.PropertyNameForLoadBalanceAssign, out namesarray))
                        {
                            foreach (object property in namesarray)
                            {
                                // An element that is not a string becomes null through the as
                                // cast. AssignmentIdFromName traces a null name and returns 0, so
                                // the direct-name cases skip it.
                                assignmentNames.Add(property as string);
                            }
                        }
                    }
                    break;
                default:
                    break; // Nothing else will need assignment names
            }

            // Maps the assignment type to ids. The three named types that gathered names above are
            // resolved here together with the cases that need no names.
            switch (configuration.AssignmentType)
            {
                case AssignmentType.LoadBalanceInOrder:
                case AssignmentType.LoadBalanceShortestQueue:
                    Meldanix.Workflow.Shared.IDNamePair nameID = null;
                    // Only the service that matches the configured type is asked for the next
                    // member of the configured queue.
                    if (configuration.AssignmentType == AssignmentType.LoadBalanceInOrder)
                    {
                        nameID = _inOrderLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, configuredQueue);
                    }
                    else
                    {
                        nameID = _shortestQueueLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, configuredQueue);
                    }
                    // A null result or an id of 0 or less leaves the list empty, which makes the
                    // method return false.
                    long assignmentid = nameID == null ? 0 : nameID.ID;

                    if (assignmentid > 0 && !assignmentids.Contains(assignmentid))
                    {
                        assignmentids.Add(assignmentid);
                    }
                    break;

                case AssignmentType.LoadBalancerDefaultRecipient:
                    // Uses the queue's load-balance default recipient; without one the id is 0 and
                    // nothing is added.
                    long defaultrecipientid = configuredQueue.LoadBalanceConfiguration.DefaultRecipient == null ? 0 : configuredQueue.LoadBalanceConfiguration.DefaultRecipient.ID;

                    if (defaultrecipientid > 0 && !assignmentids.Contains(defaultrecipientid))
                    {
                        assignmentids.Add(defaultrecipientid);
                    }
                    break;

                case AssignmentType.CurrentUser:
                    // Yields the session user's id only when the queue balances across users and
                    // that user is one of its members; otherwise it yields 0.
                    long currentuserid = GetWorkItemAssignmentCurrentUser(session, configuredQueue, args);

                    if (currentuserid > 0 && !assignmentids.Contains(currentuserid))
                    {
                        assignmentids.Add(currentuserid);
                    }
                    break;

                case AssignmentType.ProvidedAssigneeIdentifiers:
                    // An AssigneeID of 0 is treated as a configuration error and throws instead of
                    // returning false. Any other value, including a negative one, is added as
                    // given.
                    if (configuration.AssigneeID == 0)
                    {
                        throw new TaskTypeConfigurationException("No assignee configured");
                    }
                    if (!assignmentids.Contains(configuration.AssigneeID))
                    {
                        assignmentids.Add(configuration.AssigneeID);
                    }
                    break;

                case AssignmentType.KeywordSpecifiesAssigneeName:
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNames:
                    // Each collected name is resolved with usermustbemember set to true, so a user
                    // name must belong to the queue's members. Unresolved names give 0 and are
                    // skipped.
                    foreach (string assignmentName in assignmentNames)
                    {
                        long assignmentid2 = AssignmentIdFromName(session, configuredQueue, assignmentName, true, args);

                        if (assignmentid2 > 0 && !assignmentids.Contains(assignmentid2))
                        {
                            assignmentids.Add(assignmentid2);
                        }
                    }
                    break;

                case AssignmentType.AssignmentToManager:
                    // Looks up the manager of the session's own user, not of a name taken from the
                    // item. RequiredRoleID is passed through to the org chart lookup.
                    Meldanix.IUserInfo managerUserInfo = GetManagerOfUser(session, configuredQueue, session.User.ID,
                        configuration.RequiredRoleID, args);

                    if (managerUserInfo != null && !assignmentids.Contains(managerUserInfo.ID))
                    {
                        assignmentids.Add(managerUserInfo.ID);
                    }
                    break;

                case AssignmentType.AssignmentToManagerSpecified:
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNamesForManager:
                    // Each collected name is resolved as any known user, not only a queue member,
                    // and that user's manager is added when one is found and has a positive id.
                    foreach (string assignmentName in assignmentNames)
                    {
                        Meldanix.IUserInfo managerUserInfo2 = GetManagerOfUser(session, configuredQueue, assignmentName,
                            configuration.RequiredRoleID, args);

                        if (managerUserInfo2 != null && managerUserInfo2.ID > 0 && !assignmentids.Contains(managerUserInfo2.ID))
                        {
                            assignmentids.Add(managerUserInfo2.ID);
                        }
                    }
                    break;

                case AssignmentType.AssignmentToAssistant:
                    // Adds every assistant of the session's user. The boolean result is ignored;
                    // success shows only as growth of assignmentids.
                    AddUserIdsForAssistantsOfUser(session, configuredQueue, session.User.ID, ref assignmentids, args);
                    break;

                case AssignmentType.AssignmentToAssistantSpecified:
                case AssignmentType.SinglePropertySpecifiesMultipleAssigneeNamesForAssistantPickup:
                    foreach (string assignmentName in assignmentNames)
                    {
                        // Runs the assistant lookup once per collected name. Names that resolve to
                        // no user, and users without assistants, add nothing and are traced.
                        AddUserIdsForAssistantsOfUser(session, configuredQueue, assignmentName, ref assignmentids, args);
                    }
                    break;

                case AssignmentType.NoAssignmentType:
                    // NoAssignmentType throws a configuration error. UserSelectionWithPrompt never
                    // reaches this switch from Execute, which handles that type before calling
                    // here. Any type not listed falls to default and throws
                    // InvalidOperationException.
                    throw new TaskTypeConfigurationException("No assignment type configured");

                default:
                    throw new InvalidOperationException(string.Format("Unknown assignment type {0}", configuration.AssignmentType));
            }

            // Tracing
            StringBuilder tracebuilder = new StringBuilder(64);
            // The trace lists every id found. For example, ids 12 and 40 in a user queue give a
            // line ending in "has 2 Assignments (Type 'User'): 12 40 ". It is written at Normal
            // level when the list is empty and at Verbose otherwise.
            tracebuilder.AppendFormat("Item {0} Queue {1} has {2} Assignments (Type '{3}'): ", item.IdentificationStringShort, configuredQueue,
                assignmentids.Count, configuredQueue.LoadBalanceMemberType);
            foreach (long assignmentid in assignmentids)
            {
                tracebuilder.AppendFormat("{0} ", assignmentid);
            }
            args.WorkflowTrace.Write(assignmentids.Count > 0 ? WorkflowTraceLevel.Verbose : WorkflowTraceLevel.Normal, tracebuilder.ToString());
            return assignmentids.HasItems();
        }


        #endregion // Start Execute

        #region Resume Execute

        /// <summary>
        /// Completes a prompt created by Execute. The suspended task is cast to
        /// SelectUserSuspendedTask, so any other type throws InvalidCastException. An abort returns
        /// BreakAll, and a SelectedID of 0 changes nothing. A non-zero id is assigned only when it
        /// is positive and among the queue's current members.
        /// </summary>
        public override ExecutionResult Resume(Meldanix.ISession session, IWorkItem item,
            IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask genResumedTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(genResumedTask, "genResumedTask");

            ExecutionResult genResult = ExecutionResult.None;
            SelectUserSuspendedTask resumedTask = (SelectUserSuspendedTask)genResumedTask;
            // Failed is set first, so an exception from GetConfiguredQueue or from the assignment
            // calls leaves the status Failed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            IQueue configuredQueue = GetConfiguredQueue(session, item, configuration, args);

            // Task Aborted or Failed
            if (resumedTask.Result == SuspendedTaskResult.AbortTask)
            {
                args.WorkflowTrace.Write("Task aborted");
                // BreakAll is the only result other than None that Resume produces.
                genResult = ExecutionResult.BreakAll;
            }

            // Task Resume Succeeded
            else if (resumedTask.SelectedID != 0)
            {
                long selectedID = resumedTask.SelectedID;
                string selectedName = string.Empty;
                // Membership is checked against the queue's member list at resume time. A member
                // removed from the queue after the prompt was shown is therefore rejected and only
                // traced.
                if (selectedID <= 0
                    || !configuredQueue.GetLoadBalanceMemberIdAndDisplayNames(session).Any(member => member.Item1 == selectedID))
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                                             string.Format("Invalid User Assignment Name {0} for Queue {1}", selectedName, this));
                }
                else
                {
                    // Update the assignment(s) selected by the user
                    List<long> assignmentids = new List<long>();
                    // One single-element id list is reused for every item assigned below.
                    assignmentids.Add(selectedID);

                    // The parent item
                    if (configuration.RelatedConfiguration == null)
                    {
                        // Replaced assignees are removed before the new assignment is written, so
                        // with Self or All the selection takes their place instead of being added
                        // beside them.
                        RemoveReplacedAssignees(session, configuredQueue, item, configuration.AssignmentReplacingType);
                        configuredQueue.SetRuleBasedLoadBalancingAssignments(session, item, assignmentids);
                    }

                    // The related items
                    else
                    {
                        // includeParentItem is false, so only the related items are assigned and
                        // the triggering item itself is left unchanged.
                        using (IRelatedWorkItemResults results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false /*includeParentItem*/, args,
                                                                    configuration.RelatedConfiguration))
                        {
                            while (results.MoveNext())
                            {
                                IWorkItem relateditem = results.Current;

                                RemoveReplacedAssignees(session, configuredQueue, relateditem, configuration.AssignmentReplacingType);
                                configuredQueue.SetRuleBasedLoadBalancingAssignments(session, relateditem, assignmentids);
                            }
                        }
                    }
                }
            }

            // Every path that returns passes through here, so an abort, a zero id and a rejected
            // selection all report Succeeded.
            args.LastExecutionStatus = LastExecutionStatus.Succeeded;

            return genResult;
        }

        /// <summary>
        /// Gets the prompt text for the user selection,
        /// and sets up the custom text if it has been configured
        /// </summary>
        /// <param name="session"></param>
        /// <param name="args"></param>
        /// <param name="item"></param>
        /// <param name="configuration"></param>
        /// <param name="configuredQueue"></param>
        /// <returns></returns>
        private string GetPromptText(Meldanix.ISession session, ITaskExecutionArgs args, IWorkItem item, TaskConfiguration configuration,
            IQueue configuredQueue)
        {
            // With UseCustomPrompt, the configured text is replaced by a translation for this task
            // id when one exists. The result is then expanded by a text formatter built from the
            // item, the queue, its life cycle and the item's property bag. Without
            // UseCustomPrompt, a stock string is chosen by the queue's member type, and a member
            // type other than User, UserGroup or Role leaves the prompt empty.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(configuredQueue, "configuredQueue");

            string promptText = string.Empty;
            if (configuration.UseCustomPrompt)	// use custom prompt from the configuration first
            {
                string customPrompt = configuration.CustomPrompt;

                // When a translation is found, it overrides CustomPrompt entirely. A null result
                // means no translation exists, and the configured text is kept.
                ILocalizedConfigItem localizedInstructions =
                    _localizedConfigItemProvider.GetLocalizedInstructions(session.DataSourceName,
                        ConfigurationItemType.AssignToUserTask, args.TaskID);
                if (localizedInstructions != null)
                {
                    customPrompt = localizedInstructions.TranslatedValue;
                }

                ILifeCycle workItemLifeCycle = configuredQueue.LifeCycle;
                Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item,
                    args);

                promptText = _textFormatterProvider.Create(session, item, workItemLifeCycle, configuredQueue, propertyBag, true)
                    .ExpandText(customPrompt);
            }
            else
            {
                switch (configuredQueue.LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        promptText = Strings.GetString("STR_RC_PLEASESELECTUSER_ASSGN");
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        promptText = Strings.GetString("STR_RC_PLEASESELECTUSERGROUP_ASSGN");
                        break;
                    case LoadBalanceMemberType.Role:
                        promptText = Strings.GetString("STR_RC_PLEASESELECTROLE_ASSIGN");
                        break;
                }
            }

            return promptText;
        }

        /// <summary>
        /// Generate HTML for User Selection
        /// and set up the SuspendedTask for user selection
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="item"></param>
        /// <param name="instructions"></param>
        /// <returns></returns>
        private ExecutionResult GenerateSuspendedTask(Meldanix.ISession session, IQueue queue, IWorkItem item, string instructions)
        {
            // Builds the suspended task that asks the client to pick one member of the queue. The
            // same member id and display name pairs feed both the HTML form and the IdAndNames
            // list, so the offered ids are the queue members that Resume later checks the answer
            // against.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(instructions, "instructions");

            IEnumerable<Tuple<long, string>> idNames = queue.GetLoadBalanceMemberIdAndDisplayNames(session);
            string userSelectionHTML = _htmlBuilder.CreateLBUserSelectionForm(session, instructions, idNames);

            SelectUserSuspendedTask selectTask = new SelectUserSuspendedTask(item);
            selectTask.HTML = userSelectionHTML;
            selectTask.Instructions = instructions;
            // The member type is converted through int, which relies on SelectMemberType and
            // LoadBalanceMemberType sharing numeric values.
            selectTask.MemberType = (SelectUserSuspendedTask.SelectMemberType)(int)queue.LoadBalanceMemberType;

            List<IDNamePair> idAndNames = new List<IDNamePair>();
            foreach (var member in idNames)
            {
                idAndNames.Add(new IDNamePair(member.Item1, member.Item2));
            }
            selectTask.IdAndNames = idAndNames;
            ISystemProperties systemProperties = _systemPropertiesProvider.GetSystemProperties(session.DataSourceName);
            // UseRealNames is copied from the data source's system properties and carried on the
            // task for the client.
            selectTask.UseRealNames = systemProperties.UseRealName;

            return new ExecutionResult(selectTask);
        }

        /// <summary>
        /// Remove "Replaced" Assignees based on what the replacing type is set to.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="item"></param>
        /// <param name="replacingType"></param>
        private void RemoveReplacedAssignees(Meldanix.ISession session, IQueue queue, IWorkItem item, AssignmentReplacingType replacingType)
        {
            // Self removes only the ids the session user could hold in this queue, as listed by
            // GetPossibleAssigneeIDsForCurrentUser. All clears every rule-based assignment of the
            // item. None and any unlisted value remove nothing. For example, in a queue balanced
            // by user group, Self removes one assignment for each group the user belongs to.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(item, "item");

            switch (replacingType)
            {
                case AssignmentReplacingType.Self:
                    IEnumerable<long> possibleIDs = GetPossibleAssigneeIDsForCurrentUser(session, queue);
                    foreach (long possibleID in possibleIDs)
                    {
                        queue.RemoveWorkItemRulesBasedLoadBalancingAssignment(session, item, possibleID);
                    }
                    break;

                case AssignmentReplacingType.All:
                    queue.RemoveAllWorkItemRulesBasedLoadBalancingAssignments(session, item, true);
                    break;

                case AssignmentReplacingType.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets possible Assignee IDs for the current user
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <returns></returns>
        private IEnumerable<long> GetPossibleAssigneeIDsForCurrentUser(Meldanix.ISession session, IQueue queue)
        {
            // Maps the session user to the ids it can occupy for the queue's member type. User
            // gives its own id, UserGroup gives each of its group ids, and Role gives each role id
            // from the role provider. Any other member type returns an empty list, so Self
            // replacement then removes nothing.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");

            List<long> possibleAssigneeIDs = new List<long>();
            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.User:
                    possibleAssigneeIDs.Add(session.User.ID);
                    break;

                case LoadBalanceMemberType.UserGroup:
                    session.User.UserGroups.Action(ug => possibleAssigneeIDs.Add(ug.ID));
                    break;

                case LoadBalanceMemberType.Role:
                    _roleProvider.GetRolesForUser(session.DataSourceName, session.User.ID).Action(role => possibleAssigneeIDs.Add(role.ID));
                    break;
            }

            return possibleAssigneeIDs;
        }

        #endregion // Resume Execute

        #region Helpers

        /// <summary>
        /// Gets an asistant of user
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="username"></param>
        /// <param name="assistantids"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool AddUserIdsForAssistantsOfUser(Meldanix.ISession session, IQueue queue, string username, ref List<long> assistantids,
            ITaskExecutionArgs args)
        {
            // Resolves a name to a user id, then adds that user's assistants through the id
            // overload, whose result it returns. A null name is rejected by the guard, while an
            // empty name returns false without a lookup.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(username, "username");
            Guard.VerifyArgumentNotNull(assistantids, "assistantids");
            Guard.VerifyArgumentNotNull(args, "args");

            bool datafound = false;

            if (!string.IsNullOrEmpty(username))
            {
                // False means the name need not be a queue member; any known user can have
                // assistants looked up. An unresolved name yields 0, which the id overload then
                // traces and skips.
                long userid = AssignmentIdFromName(session, queue, username, false, args);
                datafound = AddUserIdsForAssistantsOfUser(session, queue, userid, ref assistantids, args);
            }

            return datafound;
        }

        /// <summary>
        /// Gets an asistant of user
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="userid"></param>
        /// <param name="assistantids"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool AddUserIdsForAssistantsOfUser(Meldanix.ISession session, IQueue queue, long userid, ref List<long> assistantids,
            ITaskExecutionArgs args)
        {
            // Adds a user's assistants from the org chart to assistantids. It works only for
            // queues balanced by user; other member types are traced and return false. The chart
            // comes from the queue's life cycle for the session user's institution, and a missing
            // chart throws. The return value reflects whether the chart reported assistants, even
            // if none of them was new.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            // Ids of 0 or less are traced and skipped by the userid <= 0 branch below.
            Guard.DoNotVerify(userid);
            Guard.VerifyArgumentNotNull(assistantids, "assistantids");
            Guard.VerifyArgumentNotNull(args, "args");

            bool datafound = false;
            if (queue.LoadBalanceMemberType != LoadBalanceMemberType.User)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Queue {0} has invalid member type {1} for assignment to assistants", this, queue.LoadBalanceMemberType));
            }
            else if (userid <= 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Queue {0}: invalid userid {1} for Assignment to Assistants", this, userid));
            }
            else
            {
                var orgchart = queue.LifeCycle.GetOrganizationalChart(session.User.InstitutionID);
                if (orgchart == null)
                {
                    throw new InvalidOperationException(string.Format("Queue {0} has no org chart", ToString()));
                }

                Meldanix.ICoreObjectList<Meldanix.IUserInfo> assistantlist;
                datafound = orgchart.GetAssistantsForUser(userid, out assistantlist);
                if (!datafound)
                {
                    args.WorkflowTrace.Write(string.Format("Queue {0}: No assistants for user id {1}", this, userid));
                }
                else
                {
                    foreach (Meldanix.IUserInfo assistant in assistantlist)
                    {
                        // Assistants with ids of 0 or less are skipped, as are ones already added,
                        // for example by an earlier name in the same loop.
                        if (assistant.ID > 0 && !assistantids.Contains(assistant.ID))
                        {
                            assistantids.Add(assistant.ID);
                        }
                    }
                }
            }
            return datafound;
        }

        /// <summary>
        /// Gets Manager of the user
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="username"></param>
        /// <param name="requiredroleid"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Meldanix.IUserInfo GetManagerOfUser(Meldanix.ISession session, IQueue queue, string username, long requiredroleid,
            ITaskExecutionArgs args)
        {
            // Resolves a name to any known user's id and returns that user's manager through the
            // id overload. An empty name returns null without a lookup, while a null name is
            // rejected by the guard.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(username, "username");
            Guard.DoNotVerify(requiredroleid);
            Guard.VerifyArgumentNotNull(args, "args");

            Meldanix.IUserInfo manager = null;
            if (!string.IsNullOrEmpty(username))
            {
                // False means any known user name resolves. An unresolved name yields 0, which the
                // id overload then traces and skips.
                long userid = AssignmentIdFromName(session, queue, username, false, args);
                manager = GetManagerOfUser(session, queue, userid, requiredroleid, args);
            }

            return manager;
        }

        /// <summary>
        /// Gets Manager of the user
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="userID"></param>
        /// <param name="requiredRoleID"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Meldanix.IUserInfo GetManagerOfUser(Meldanix.ISession session, IQueue queue, long userID, long requiredRoleID,
            ITaskExecutionArgs args)
        {
            // Returns a manager of the user from the org chart of the queue's life cycle, or null.
            // Only queues balanced by user qualify, and the user id must be positive; both
            // failures are traced and give null. The lookup receives the required role id and the
            // queue's member users, and a missing org chart throws InvalidOperationException.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            // Ids of 0 or less are traced and skipped by the userID <= 0 branch below.
            Guard.DoNotVerify(userID);
            Guard.DoNotVerify(requiredRoleID);
            Guard.VerifyArgumentNotNull(args, "args");

            Meldanix.IUserInfo manager = null;

            if (queue.LoadBalanceMemberType != LoadBalanceMemberType.User)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Queue {0}: invalid member type {1} for Assignment to Manager", this, queue.LoadBalanceMemberType));
            }
            else if (userID <= 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Queue {0}: invalid userid {1} for Assignment to Manager", this, userID));
            }
            else
            {
                var orgchart = queue.LifeCycle.GetOrganizationalChart(session.User.InstitutionID);
                if (orgchart == null)
                {
                    throw new InvalidOperationException(string.Format("Queue {0} has no org chart", ToString()));
                }

                manager = orgchart.GetAnyManagerForUser(userID, requiredRoleID,
                    queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session));
                if (manager == null)
                {
                    args.WorkflowTrace.Write(string.Format("Queue {0}: No Manager for user id {1}", this, userID));
                }
            }
            return manager;
        }

        /// <summary>
        /// Get the assignment Id from the name
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="assignmentName"></param>
        /// <param name="usermustbemember"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private long AssignmentIdFromName(Meldanix.ISession session, IQueue queue, string assignmentName,
            bool usermustbemember, ITaskExecutionArgs args)
        {
            // Turns a name into an id of the queue's member type, returning 0 with a trace line
            // when the name is empty or unknown. usermustbemember affects only the User case: true
            // searches the queue's member users, and false accepts any user known to the cached
            // user provider. Group and role names are always looked up among the queue's own
            // members, and a member type outside the three cases returns 0 without a trace.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.DoNotVerify(assignmentName);
            Guard.VerifyArgumentNotNull(args, "args");

            long assignmentid = 0;
            if (string.IsNullOrEmpty(assignmentName))
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Null or Empty User Assignment Name for Queue {0}", this));
            }
            else
            {
                switch (queue.LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        Meldanix.IUserInfo userinfo = usermustbemember
                            ? queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session).Find(assignmentName)
                            : _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, assignmentName);
                        if (userinfo == null)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                                string.Format("Invalid User Assignment Name '{0}' for Queue {1}", assignmentName, this));
                        }
                        else
                        {
                            assignmentid = userinfo.ID;
                        }
                        break;

                    case LoadBalanceMemberType.UserGroup:
                        Meldanix.IUserGroupInfo usergroup = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session)
                            .Find(assignmentName);
                        if (usergroup == null)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                                string.Format("Invalid User Group Assignment Name '{0}' for Queue {1}", assignmentName, this));
                        }
                        else
                        {
                            assignmentid = usergroup.ID;
                        }
                        break;

                    case LoadBalanceMemberType.Role:
                        Meldanix.IRole loadbalancerole = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session).Find(assignmentName);
                        if (loadbalancerole == null)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                                string.Format("Invalid User Role Assignment Name '{0}' for Queue {1}", assignmentName, this));
                        }
                        else
                        {
                            assignmentid = loadbalancerole.ID;
                        }
                        break;
                }
            }

            return assignmentid;
        }

        /// <summary>
        /// Get Item Assignment Current User
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private long GetWorkItemAssignmentCurrentUser(Meldanix.ISession session, IQueue queue, ITaskExecutionArgs args)
        {
            // Returns the session user's id when the queue balances by user and that user is a
            // member; otherwise it traces and returns 0. Membership is looked up by user id, not
            // by name.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(args, "args");

            long assignmentid = 0;
            if (queue.LoadBalanceMemberType != LoadBalanceMemberType.User)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                    string.Format("Queue {0} has invalid member type {1} for Current User Assignment Type", this,
                        queue.LoadBalanceMemberType));
            }
            else
            {
                Meldanix.IUserInfo assigneduser = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session).Find(session.UserID);
                if (assigneduser == null)
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Normal,
                        string.Format("Current user [{0}] {1} is not a member of queue {2}", session.UserID, session.User.Name,
                            this));
                }
                else
                {
                    assignmentid = session.UserID;
                }
            }
            return assignmentid;
        }

        /// <summary>
        /// Check whether the task is configured correctly and return the configured queue
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="configuration"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private IQueue GetConfiguredQueue(Meldanix.ISession session, IWorkItem item, TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            // Resolves the queue the action targets and checks that it can be used. QueueID 0
            // throws as unconfigured. -1 selects the queue that currently contains the item in the
            // life cycle named by args.LifeCycleID, but only when args.Queue is set. Any other id
            // is fetched directly. The method either returns a non-null rule-based queue or throws
            // TaskTypeConfigurationException.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            if (configuration.QueueID == 0)
            {
                throw new TaskTypeConfigurationException("Assign To User: Queue was not configured");
            }

            IQueue queue = null;

            if (configuration.QueueID == -1)
            {
                // With no current queue in args, the -1 case leaves queue null and falls into the
                // not-found exception below, whose message covers the system-task case.
                if (args.Queue != null)
                {
                    ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, args.LifeCycleID);
                    if (lifeCycle != null)
                    {
                        queue = lifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
                    }
                }
            }
            else
            {
                queue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
            }

            if (queue == null)
            {
                throw new TaskTypeConfigurationException("Queue(ID: #{0}) does NOT exist, either because the queue may have been deleted or \"Assign to User\" action is used in a system task with \"<This Queue>\" as queue configuration", configuration.QueueID);
            }

            // Every assignment and removal in this class uses the rule-based assignment calls, and
            // this check runs before any of them.
            if (queue.LoadBalanceType != LoadBalanceType.RuleBased)
            {
                throw new TaskTypeConfigurationException(
                    "\"Assign to User\" action requires queue's load balance type must be \"rule-based\". Load Balance Type of Queue \"{0}\" is \"{1}\"",
                    queue.ToString(), queue.LoadBalanceType);
            }

            return queue;
        }

        #endregion // Helpers
        #endregion // ExecutionBase Methods
    }
}
