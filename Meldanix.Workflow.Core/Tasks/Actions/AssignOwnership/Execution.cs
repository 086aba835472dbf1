/*
 * Execute assigns an owner to a work item, or to each of its related items, in a queue chosen by
 * the configuration. A QueueID of 0 throws, a negative one means the current queue, and a positive
 * one is looked up. The owner comes from one of five sources as either a user ID or a name-or-ID
 * string. A string is resolved by user lookup, then by matching active users' display names when
 * real names are enabled, then by parsing it as a number. The user must belong to one of the
 * queue's user groups before GrantOwnership runs. Bad configuration throws
 * TaskTypeConfigurationException, while missing data only writes a trace and leaves the result
 * None.
 */
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignOwnership;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.Actions.AssignOwnership
{
    /// <summary>
    /// Execution of the assign ownership task type.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields
        /// <summary>
        /// Resolves queues by ID, both for the target queue and for the other queue in the
        /// AnotherQueue case.
        /// </summary>
        private readonly IQueueProvider _queueProv;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IUserInfoProvider _userProvider;
        /// <summary>
        /// Maps the queue's user groups to full group objects so their members can be checked in
        /// UserHasRightsToQueue.
        /// </summary>
        private readonly Meldanix.Providers.IUserGroupProvider _userGroupProvider;
        /// <summary>
        /// Its UseRealName setting decides whether an unmatched name is also compared with users'
        /// display names.
        /// </summary>
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        private readonly IPropertyBagService _propertyBagService;
        #endregion

        #region Constructors
        public Execution(IQueueProvider queueProvider, 
            IKeywordTypeProvider keywordTypeProvider, 
            ITaskExecutionUtils taskExecutionUtils, 
            IUserInfoProvider userProvider, 
            Meldanix.Providers.IUserGroupProvider userGroupProvider,
            ISystemPropertiesProvider systemPropertiesProvider,
            IPropertyBagService propertyBagService)
        {
            // Every dependency is required; a null one throws here rather than later inside
            // Execute.
            Guard.VerifyArgumentNotNull(queueProvider, "queueProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(userProvider, "userProvider");
            Guard.VerifyArgumentNotNull(userGroupProvider, "userGroupProvider");
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, "systemPropertiesProvider");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _queueProv = queueProvider;
            _keywordTypeProvider = keywordTypeProvider;
            _taskExecutionUtils = taskExecutionUtils;
            _userProvider = userProvider;
            _userGroupProvider = userGroupProvider;
            _systemPropertiesProvider = systemPropertiesProvider;
            _propertyBagService = propertyBagService;
        }
        #endregion

        #region Methods
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            var result = ExecutionResult.None;
            // The status starts as Incomplete and is raised to Normal only when a grant returns
            // True.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            // Despite its name, this queue is also the one whose user groups are checked and in
            // which ownership is granted.
            IQueue queueUsedForKeywordsOrPropertyBagSearch = null;
            // A QueueID of 0 means no queue was configured, and a negative value stands for the
            // current queue.
            if (configuration.QueueID == 0)
            {
                throw new TaskTypeConfigurationException("Assign Ownership: Queue was not configured");
            }
            else if (configuration.QueueID < 0)
            {
                // The queue parameter is null in a system task, so there is no current queue to
                // use.
                if (queue == null)
                {
                    throw new TaskTypeConfigurationException("Assign Ownership: Cannot use <Current Queue> in System Task");
                }
                queueUsedForKeywordsOrPropertyBagSearch = queue;
            }
            else
            {
                queueUsedForKeywordsOrPropertyBagSearch = _queueProv.GetQueue(session.DataSourceName, configuration.QueueID);
            }
            // Only the lookup branch can reach this check with null, when the configured ID no
            // longer resolves.
            if (queueUsedForKeywordsOrPropertyBagSearch == null)
            {
                throw new TaskTypeConfigurationException("Assign Ownership: Queue ID {0} no longer exists, it may have been deleted", configuration.QueueID);
            }

            var setOwnershipTo = configuration.SetOwnershipTo;
            // A branch fills either userID directly or userNameOrID for later resolution; if it
            // fills neither, the item ends with a missing-user trace and result None.
            long userID = 0;
            string userNameOrID = string.Empty;
            switch (setOwnershipTo)
            {
                case TaskConfiguration.SetOwnershipToEnum.SpecificUser:
                    // A UserID of 0 marks a specific user that was never chosen.
                    if (configuration.UserID == 0)
                    {
                        throw new TaskTypeConfigurationException("Assign Ownership: User was not configured");
                    }
                    userID = configuration.UserID;
                    break;
                case TaskConfiguration.SetOwnershipToEnum.CurrentUser:
                    userID = session.UserID;
                    break;
                case TaskConfiguration.SetOwnershipToEnum.WorkItemKeyword:
                    var workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                    var keywordType = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);
                    // An ID of 0 is treated like a missing keyword type.
                    if (keywordType == null || keywordType.ID == 0)
                    {
                        throw new TaskTypeConfigurationException(string.Format("Assign Ownership: Invalid keyword type {0} configured", configuration.KeywordTypeID));
                    }
                    var keywords = workItem.GetKeywordsOfType(keywordType);
                    var count = keywords.Count();
                    // With no keywords the branch ends with both values still empty, so execution
                    // falls through to the missing-or-invalid trace.
                    if (count == 0)
                    {
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: Item {0} has no Keywords of Type {1}", item.IdentificationStringShort, configuration.KeywordTypeID));
                        break;
                    }
                    if (count > 1)
                    {
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: Item {0} has {1} keywords of type {2}. First one only will be used", item.IdentificationStringShort, count, configuration.KeywordTypeID));
                    }
                    // The unmasked localized text is taken, so a security-masked keyword still
                    // yields the full user name or ID.
                    userNameOrID = keywords.First().LocalizedStringWithoutSecurityMasking;
                    break;
                case TaskConfiguration.SetOwnershipToEnum.WorkItemProperty:
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                    // If the property is absent, both values stay empty and only a trace records
                    // it.
                    if (!_propertyBagService.TryGetPropertyArray(propertyBag, args.WorkflowTrace, configuration.PropertyName, out string[] properties))
                    {
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: No Property '{0}' found", configuration.PropertyName));
                        break;
                    }
                    if (properties.Length > 1)
                    {
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: item {0}, property {1}:  '{2}' Properties found. First one only will be used", item.IdentificationStringShort, configuration.PropertyName, properties.Length));
                    }

                    // A property that exists but holds an empty array leaves userNameOrID empty.
                    userNameOrID = properties.Length > 0 ? properties.GetValue(0) as string : string.Empty;
                    break;
                case TaskConfiguration.SetOwnershipToEnum.AnotherQueue:
                    // Unlike QueueID, this branch takes the current queue from args.Queue rather
                    // than from the queue parameter.
                    var queueID = configuration.OtherQueueID;
                    IQueue queueByID = null;
                    if (configuration.OtherQueueID < 0)
                    {
                        if (args.Queue == null)
                        {
                            throw new TaskTypeConfigurationException("Assign Ownership: Cannot use <Current Queue> in System Task");
                        }
                        queueID = args.Queue.ID;
                        queueByID = args.Queue;
                    }
                    if (queueByID == null)
                    {
                        queueByID = _queueProv.GetQueue(session.DataSourceName, queueID);
                    }
                    if (queueByID == null)
                    {
                        throw new TaskTypeConfigurationException(string.Format("Assign Ownership: Invalid queue {0}", queueID));
                    }
                    // When the other queue is the current queue, the item's live owner there is
                    // skipped and the queue's recorded last owner is used instead.
                    var useLastOwner = false;
                    // In a system task the queue parameter is null, so the other queue can never
                    // be the current one.
                    if (queue != null && queueID == queue.ID)
                    {
                        useLastOwner = true;
                    }
                    else
                    {
                        // The item's owner in the other queue is copied only while the item is
                        // still in that queue.
                        var workItemLifeCycle = queueByID.GetWorkItemInLifeCycle(session, item);
                        if (workItemLifeCycle != null)
                        {
                            userID = workItemLifeCycle.OwnerID;
                            // An unowned item in the other queue releases the item in the current
                            // queue. This is owner 0, status Available, and it is skipped when
                            // either lookup is null. userID stays 0, so no grant follows.
                            if (userID == 0)
                            {
                                queue?.GetWorkItemInLifeCycle(session, item)?.ChangeOwnership(0, OwnedStatus.Available, false, false);
                            }
                        }
                        else
                        {
                            // When the item has left the other queue, its last recorded owner
                            // there is used instead.
                            useLastOwner = true;
                        }
                    }
                    if (useLastOwner)
                    {
                        userID = queueByID.GetLastOwnerID(session, item);

                        if (userID == 0)
                        {
                            // With no previous owner, userID stays 0 and the later check only
                            // traces a missing user.
                            args.WorkflowTrace.Write(string.Format("Assign Ownership: Item {0} has no Prev Owner in Queue {1}", item.IdentificationStringShort, queueID));
                        }
                    }
                    break;
                default:
                    // Any enum value not handled above is a configuration error.
                    throw new TaskTypeConfigurationException(string.Format("Assign Ownership: invalid 'GetOwnerFrom' {0} configured", setOwnershipTo));
            }

            // A name is resolved only when no positive ID was found. For example, "1234" that
            // matches no user name or display name parses to ID 1234, and "abc" with no match
            // leaves userID at 0.
            if (userID <= 0 && !userNameOrID.IsNullOrEmpty())
            {
                var userInfo = _userProvider.GetUserInfo(session, userNameOrID);
                // The real-name fallback compares display names case-insensitively in the current
                // culture, and only for active users.
                if (userInfo == null && _systemPropertiesProvider.GetSystemProperties(session.DataSourceName).UseRealName)
                {
                    var usersWithMatchingRealName = _userProvider.GetActiveUsers(session.DataSourceName).Where(o => string.Equals(o.DisplayName, userNameOrID, StringComparison.CurrentCultureIgnoreCase));
                    var matchingRealNameCount = usersWithMatchingRealName.Count();
                    if (matchingRealNameCount > 1)
                    {
                        // Several users with the same display name are only traced; the first one
                        // in the provider's order is chosen.
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: Queue {0} {1} Users Match Real Name '{2}'", queueUsedForKeywordsOrPropertyBagSearch, matchingRealNameCount, userNameOrID));
                    }
                    if (matchingRealNameCount > 0)
                    {
                        userInfo = usersWithMatchingRealName.First();
                        args.WorkflowTrace.Write(string.Format("Assign Ownership: Queue {0} User '{1}' Matches Real Name '{2}'", queueUsedForKeywordsOrPropertyBagSearch, userInfo.ID, userNameOrID));
                    }
                }

                if (userInfo != null)
                {
                    userID = userInfo.ID;
                }
                else if (long.TryParse(userNameOrID, out long uid))
                {
                    userID = uid;
                }
            }

            // userNameOrID can be null after the property branch, so it is turned into an empty
            // string before it goes into trace messages.
            var userNameOrIDForLogging = userNameOrID.IsNullOrEmpty() ? string.Empty : userNameOrID;

            // Every early exit from here on leaves result None and the status Incomplete.
            if (userID <= 0)
            {
                args.WorkflowTrace.Write(string.Format("Assign Ownership: Queue {0} User {1} '{2}' is missing or invalid", queueUsedForKeywordsOrPropertyBagSearch, userID, userNameOrIDForLogging));
            }
            else if (!UserHasRightsToQueue(session, queueUsedForKeywordsOrPropertyBagSearch, userID))
            {
                args.WorkflowTrace.Write(string.Format("Assign Ownership: Queue {0} User {1} '{2}' is invalid or cannot access the queue", queueUsedForKeywordsOrPropertyBagSearch, userID, userNameOrIDForLogging));
            }
            else if (configuration.RelatedConfiguration != null)
            {
                // Related items whose keywords are read-only are excluded. The enumerator is
                // disposed by the using block even if a grant throws.
                using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, includeItemsWithReadOnlyKeywords: false, executionArgs: args, relatedConfiguration: configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        if (GrantOwnership(
                                session: session, 
                                item: relatedItems.Current, 
                                queue: queueUsedForKeywordsOrPropertyBagSearch, 
                                userID: userID, 
                                trace: args.WorkflowTrace) == ExecutionResult.True)
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Normal;
                        }

                        // The result becomes True for any related item visited, whether or not its
                        // grant succeeded. It stays None only when there are no related items.
                        result = ExecutionResult.True;
                    }
                }
            }
            else
            {
                result = GrantOwnership(
                    session: session, 
                    item: item,
                    queue: queueUsedForKeywordsOrPropertyBagSearch, 
                    userID: userID, 
                    trace: args.WorkflowTrace);
                if (result == ExecutionResult.True)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Normal;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as the user is found in any user group assigned to the queue.
        /// Groups that the provider cannot resolve by ID are skipped. userID must be positive,
        /// which Execute ensures before calling.
        /// </summary>
        private bool UserHasRightsToQueue(Meldanix.ISession session, IQueue queue, long userID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");

            var result = false;
            foreach (var userGroup in queue.GetUserGroups(session))
            {
                // The queue's group entry is used only for its ID; membership is read from the
                // provider's group object.
                var ug = _userGroupProvider.GetUserGroups(session.DataSourceName).Find(userGroup.ID);
                if (ug == null)
                {
                    continue;
                }
                if (ug.GetUsersInfo(session).Find(userID) != null)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Grants ownership in the queue when the item is in it and returns True only if
        /// ChangeOwnership succeeded. When the item is not in the queue, it stores the user as the
        /// queue's last owner for the item and returns True. A later last-owner lookup for that
        /// queue can then find this user.
        /// </summary>
        private ExecutionResult GrantOwnership(Meldanix.ISession session, IWorkItem item, IQueue queue, long userID, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentGreaterThanZero(userID, "userID");
            Guard.VerifyArgumentNotNull(trace, "trace");

            var result = ExecutionResult.None;

            var workItemLifeCycle = queue.GetWorkItemInLifeCycle(session, item);
            if (workItemLifeCycle != null)
            {
                // The Owned status is set for the given user; any outcome other than Succeeded is
                // reported as False.
                result = workItemLifeCycle.ChangeOwnership(userID, OwnedStatus.Owned, false, false) == OwnershipOperationResult.Succeeded ? ExecutionResult.True : ExecutionResult.False;
            }
            else
            {
                trace.Write("Assign Ownership: Work Item {0} is not in queue {1}", item.IdentificationStringShort, queue.ToString());
                // The last owner is stored even though the item is absent, so GetLastOwnerID on
                // this queue can later return this user.
                queue.AddOrUpdateWorkItemLastOwner(session, item, userID);
                result = ExecutionResult.True;
            }
            return result;
        }
        #endregion
    }
}
