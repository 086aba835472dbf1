/*
 * Compares a count of work items in a configured queue against a configured number with a
 * configured operator, returning ExecutionResult.True when the comparison holds. Execute looks up
 * the queue by configuration.QueueID, builds one QueueQuerySettings with coverage off, and hands
 * it to one of three counters chosen by CountType. They count the whole queue, the items assigned
 * to one load-balancing member named by AssigneeID, or the items assigned to members named by the
 * item's keyword values. Each counter fills in list type and assignee on the shared settings,
 * calls GetWorkItemCount on the configured queue and passes the count to CompareValues.
 */
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue;
using Meldanix.Workflow.WorkItemQuery;
using System;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckItemCountForQueue
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly Workflow.Providers.IQueueProvider _queueProvider;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, Workflow.Providers.IQueueProvider queueProvider, IKeywordTypeProvider keywordTypeProvider, ICachedUserInfoProvider cachedUserInfoProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(queueProvider, "queueProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _queueProvider = queueProvider;
            _keywordTypeProvider = keywordTypeProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
        }

        public override ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            bool configValsGood = false;
            // The queue passed to Execute is not used for counting; only the queue named in the
            // configuration is queried, and an unknown ID stops the task with a configuration
            // exception.
            IQueue configQueue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
            if (configQueue == null)
            {
                throw new TaskTypeConfigurationException(string.Format("Invalid queue ID {0} configured", configuration.QueueID));
            }

            // One settings object is passed to whichever counter runs and is modified there; the
            // keyword counter reuses it across its loop.
            QueueQuerySettings queryOptions = new QueueQuerySettings();
            queryOptions.AddCoverage = false;

            // A CountType outside these three cases leaves configValsGood false, so the task
            // returns False without querying.
            switch (configuration.CountType)
            {
                case CheckQueueCountType.eAllItems:
                    configValsGood = CountAllDocuments(session, item, configQueue, queryOptions, configuration);
                    break;
                case CheckQueueCountType.eDocuments:
                    configValsGood = CountDocuments(session, item, configQueue, queryOptions, configuration);
                    break;
                case CheckQueueCountType.eDocumentsByKeywordValue:
                    configValsGood = CountDocumentsByKeywordValue(session, item, configQueue, queryOptions, configuration);
                    break;
            }

            if (!configValsGood)
            {
                return ExecutionResult.False;
            }

            return ExecutionResult.True;
        }

        private bool CountAllDocuments(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            QueueQuerySettings queryOptions,
            TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(queryOptions, "queryOptions");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Counts every item in the queue regardless of assignment, with institution filtering
            // and security keywords turned off.
            queryOptions.ListType = QueueQueryListType.eAll;
            queryOptions.AddInstitution = false;
            queryOptions.RespectSecurityKeywords = false;

            // The count comes from the configured queue's GetWorkItemCount, not from the item
            // being processed.
            long actualDocumentTypeCount = queue.GetWorkItemCount(session, queryOptions);

            return CompareValues(actualDocumentTypeCount, configuration.DocumentCount, configuration.OperatorType);
        }

        private bool CountDocuments(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            QueueQuerySettings queryOptions,
            TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(queryOptions, "queryOptions");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // At most one of these three ends up non-null, and that one decides the list type; the
            // branches below set them from the queue's load-balance member type and AssigneeID.
            IUserInfo loadbalancedUser = null;
            IUserGroupInfo loadbalancedUserGroup = null;
            IRole loadbalancedRole = null;

            // Starts true, so a queue whose member type is none of user, user group or role still
            // runs the count, with list type and assignee left as Execute built them.
            bool validLoadBalancedConfiguration = true;
            long loadbalancedDocumentTypeCount = 0;

            if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eUser ||
                queue.LoadBalanceType == LoadBalanceType.eAssignToMe)
            {
                long specifiedLoadBalanceUser = configuration.AssigneeID;

                // An AssigneeID of zero or less means the session's own user. This holds in the
                // group and role branches alike, so those branches then count the current user's
                // items rather than a group's or role's.
                if (specifiedLoadBalanceUser <= 0)
                {
                    loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, session.UserID);
                }
                else
                {
                    // For assign-to-me queues any user ID is looked up directly, while other
                    // user-balanced queues accept only an ID found among the queue's load-balanced
                    // member users.
                    if (queue.LoadBalanceType == LoadBalanceType.eAssignToMe)
                    {
                        loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, specifiedLoadBalanceUser);
                    }
                    else
                    {
                        // Membership is checked against the queue's load-balance configuration; a
                        // found user is then fetched again by ID through the cached provider, and
                        // a miss in either step leaves the user null.
                        loadbalancedUser = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session).Find(specifiedLoadBalanceUser);

                        if (loadbalancedUser != null)
                        {
                            //forces the recently used memory cache to work when it otherwise wouldn't
                            loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, loadbalancedUser.ID);
                        }
                    }
                }

                // An ID that resolves to no user makes the configuration invalid, which leads to a
                // count of zero rather than an exception.
                if (loadbalancedUser == null)
                {
                    validLoadBalancedConfiguration = false;
                }
            }
            else if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eUserGroup)
            {
                long specifiedLoadBalanceUserGroup = configuration.AssigneeID;

                if (specifiedLoadBalanceUserGroup <= 0)
                {
                    loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, session.UserID);
                }
                else
                {
                    // A positive ID must match a user group among the queue's load-balanced
                    // members; otherwise the configuration is invalid.
                    loadbalancedUserGroup = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session).Find(specifiedLoadBalanceUserGroup);

                    if (loadbalancedUserGroup == null)
                    {
                        validLoadBalancedConfiguration = false;
                    }
                }
            }
            else if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eRole)
            {
                long specifiedLoadBalanceRole = configuration.AssigneeID;
                if (specifiedLoadBalanceRole <= 0)
                {
                    loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, session.UserID);
                }
                else
                {
                    loadbalancedRole = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session).Find(specifiedLoadBalanceRole);

                    if (loadbalancedRole == null)
                    {
                        validLoadBalancedConfiguration = false;
                    }
                }
            }

            if (validLoadBalancedConfiguration)
            {
                queryOptions.AddInstitution = false;

                // Checked in the order group, role, user; only the user case also turns off
                // security keywords.
                if (loadbalancedUserGroup != null)
                {
                    queryOptions.ListType = QueueQueryListType.eUserGroup;
                    queryOptions.AssigneeID = loadbalancedUserGroup.ID;
                }
                else if (loadbalancedRole != null)
                {
                    queryOptions.ListType = QueueQueryListType.eRole;
                    queryOptions.AssigneeID = loadbalancedRole.ID;
                }
                else if (loadbalancedUser != null)
                {
                    queryOptions.ListType = QueueQueryListType.eUser;
                    queryOptions.AssigneeID = loadbalancedUser.ID;
                    queryOptions.RespectSecurityKeywords = false;
                }

                loadbalancedDocumentTypeCount = queue.GetWorkItemCount(session, queryOptions);
            }
            else
            {
                // The zero count is still compared, so an unresolved assignee can pass: with
                // DocumentCount 0 and eEquals the result is True, and with eGreaterThan 0 it is
                // False.
                loadbalancedDocumentTypeCount = 0;
            }

            return CompareValues(loadbalancedDocumentTypeCount, configuration.DocumentCount, configuration.OperatorType);
        }

        private bool CountDocumentsByKeywordValue(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            QueueQuerySettings queryOptions,
            TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(queryOptions, "queryOptions");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            bool configValsGood = false;
            long actualDocumentTypeCount = 0;

            // A keyword type ID of zero is treated as unconfigured and throws before any keyword
            // is read.
            if (configuration.KeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("No Keyword Type configured");
            }

            //can have more than one keyword of the same type, so we need to check them all 
            foreach (IKeyword kw in _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).GetKeywordsOfType(_keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID)))
            {
                // Each keyword value is resolved afresh; an item with no keywords of the type, or
                // whose values all fail to resolve, yields False.
                IUserInfo loadbalancedUser = null;
                IUserGroupInfo loadbalancedUserGroup = null;
                IRole loadbalancedRole = null;

                bool validLoadBalancedConfiguration = false;

                // The value is read as localized text with the text security mask and then matched
                // by that text against users, groups or roles, so a value that names no member is
                // skipped.
                string keywordValue = kw.GetLocalizedString(ForceSecurityMask.UseTextMask);

                if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eUser ||
                    queue.LoadBalanceType == LoadBalanceType.eAssignToMe)
                {
                    // As in CountDocuments, assign-to-me queues accept any user found by the
                    // value, while other user-balanced queues accept only a load-balanced member
                    // user.
                    if (queue.LoadBalanceType == LoadBalanceType.eAssignToMe)
                    {
                        loadbalancedUser = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, keywordValue);
                    }
                    else
                    {
                        loadbalancedUser = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session).Find(keywordValue);
                    }
                    if (loadbalancedUser != null)
                    {
                        validLoadBalancedConfiguration = true;
                    }
                }
                else if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eUserGroup)
                {
                    loadbalancedUserGroup = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session).Find(keywordValue);
                    if (loadbalancedUserGroup != null)
                    {
                        validLoadBalancedConfiguration = true;
                    }
                }
                else if (queue.LoadBalanceMemberType == LoadBalanceMemberType.eRole)
                {
                    loadbalancedRole = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session).Find(keywordValue);
                    if (loadbalancedRole != null)
                    {
                        validLoadBalancedConfiguration = true;
                    }
                }

                if (validLoadBalancedConfiguration)
                {
                    // queryOptions carries over between iterations, so a property set for an
                    // earlier keyword stays set: once a role value turns security keywords off,
                    // later user or group counts run with them off too.
                    queryOptions.AddInstitution = false;

                    // Here the user case is checked first and only the role case turns off
                    // security keywords, the reverse of CountDocuments.
                    if (loadbalancedUser != null)
                    {
                        queryOptions.ListType = QueueQueryListType.eUser;
                        queryOptions.AssigneeID = loadbalancedUser.ID;
                    }
                    else if (loadbalancedUserGroup != null)
                    {
                        queryOptions.ListType = QueueQueryListType.eUserGroup;
                        queryOptions.AssigneeID = loadbalancedUserGroup.ID;
                    }
                    else if (loadbalancedRole != null)
                    {
                        queryOptions.ListType = QueueQueryListType.eRole;
                        queryOptions.AssigneeID = loadbalancedRole.ID;
                        queryOptions.RespectSecurityKeywords = false;
                    }

                    actualDocumentTypeCount = queue.GetWorkItemCount(session, queryOptions);

                    configValsGood = CompareValues(actualDocumentTypeCount, configuration.DocumentCount, configuration.OperatorType);

                    // Stops at the first passing keyword: with values counting 3 and then 7
                    // against eGreaterThan 5, the first fails, the second passes, and the loop
                    // ends with True.
                    if (configValsGood == true)
                    {
                        break;
                    }
                }
            }

            return configValsGood;
        }

        private bool CompareValues(long val1, long val2, OperatorType op)
        {
            // Both the actual count and the configured DocumentCount must be zero or more; a
            // negative configured number is rejected here rather than compared.
            Guard.VerifyArgumentGreaterThanEqualZero(val1, "val1");
            Guard.VerifyArgumentGreaterThanEqualZero(val2, "val2");

            bool result = false;

            // Compares val1 on the left against val2. For example, 4 against 5 gives True for
            // eLessThan, eLessThanEqual and eNotEquals and False for the rest, and an operator
            // outside the six cases gives False.
            switch (op)
            {
                case OperatorType.eEquals:
                    result = val1 == val2;
                    break;
                case OperatorType.eNotEquals:
                    result = val1 != val2;
                    break;
                case OperatorType.eGreaterThan:
                    result = val1 > val2;
                    break;
                case OperatorType.eGreaterThanEqual:
                    result = val1 >= val2;
                    break;
                case OperatorType.eLessThan:
                    result = val1 < val2;
                    break;
                case OperatorType.eLessThanEqual:
                    result = val1 <= val2;
                    break;
            }

            return result;
        }
    }
}
