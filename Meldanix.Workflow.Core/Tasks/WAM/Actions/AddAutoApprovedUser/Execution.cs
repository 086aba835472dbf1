/*
 * Records one or more users as auto-approved for a work item in a configured approval process. The
 * item must not yet be on an approval level in that process. The user is the session user, or
 * users resolved from a keyword type on the item, or from an array property in a property bag.
 * Keyword and property values are taken as either a user name or a numeric user ID. Each resolved
 * user is written through the approvals data access. Status starts as Failed and becomes Succeeded
 * when any write reports success.
 */
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.AddAutoApprovedUser
{
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        private readonly IApprovalProcessProvider _approvalProcessProvider;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IApprovalsDataAccess _approvalsDataAccess;

        /// <summary>
        /// Every dependency must be non-null; Guard rejects a null one before any field is
        /// assigned.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IKeywordTypeProvider keywordTypeProvider, ICachedUserInfoProvider cachedUserInfoProvider, IApprovalProcessProvider approvalProcessProvider, ILegacyWorkflow legacyWorkflow, IApprovalsDataAccess approvalsDataAccess)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
            Guard.VerifyArgumentNotNull(approvalProcessProvider, "approvalProcessProvider");
            Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");
            Guard.VerifyArgumentNotNull(approvalsDataAccess, "approvalsDataAccess");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _keywordTypeProvider = keywordTypeProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
            _approvalProcessProvider = approvalProcessProvider;
            _legacyWorkflow = legacyWorkflow;
            _approvalsDataAccess = approvalsDataAccess;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            // The queue is not checked and is not used by Execute.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // The process is resolved and validated before the user source, so a missing process
            // fails first.
            IApprovalProcess approvalProcess = GetApprovalProcess(session, configuration);

            // Unknown is the unset value, and it is reported as a configuration error.
            if (configuration.UserFromType == ApprovalUserFromType.Unknown)
            {
                throw new TaskTypeConfigurationException("User not configured");
            }

            ApprovalUserFromType userFrom = configuration.UserFromType;

            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // Auto-approved users may only be recorded before the item enters the process. An
            // existing approval record throws before anything is written.
            if (approvalProcess.GetWorkItemApproval(item) != null)
            {
                throw new Exception(string.Format("Item {0} is already on an approval level in process [{1}] {2}", item.IdentificationStringShort, approvalProcess.ID, approvalProcess.Name));
            }

            // The list stays null when no users should be written afterwards. This is the case for
            // the session-user branch, which writes directly, and for a property with no value.
            List<IUserInfo> autoApprovedUsers = null;

            switch (userFrom)
            {
                case ApprovalUserFromType.SessionUserID:
                    args.WorkflowTrace.Write("Adding auto-approved user " + session.User.Name + " to " + item.IdentificationStringShort);
                    // The session user is written immediately, and only this call's result decides
                    // success.
                    if (_approvalsDataAccess.AddAutoApprovedUser(session.DataSourceName, approvalProcess.ID, item.ID, item.ClassID, item.WorkItemType, session.User.ID))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                    break;

                case ApprovalUserFromType.Keyword:
                    autoApprovedUsers = new List<IUserInfo>();

                    IKeywordType keywordType = GetKeywordType(session, configuration);

                    // Each keyword of the configured type on the item is examined. Blank raw
                    // values are skipped without logging.
                    foreach (IKeyword keyword in _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).GetKeywordsOfType(keywordType))
                    {
                        string userIdOrName = Convert.ToString(keyword.RawValue);
                        if (!string.IsNullOrWhiteSpace(userIdOrName))
                        {
                            IUserInfo userInfo = GetUserInfoForIDOrName(session, userIdOrName);

                            // An unresolved value is logged and skipped; the remaining keywords
                            // are still processed.
                            if (userInfo == null)
                            {
                                args.WorkflowTrace.Write("Unable to add auto-approved user " + item.IdentificationStringShort + ", unable to find user for: " + userIdOrName);
                                continue;
                            }

                            autoApprovedUsers.Add(userInfo);
                        }
                    }
                    break;

                case ApprovalUserFromType.Property:
                    {
                        // The property source needs a name; a blank one is a configuration error.
                        if (string.IsNullOrWhiteSpace(configuration.PropertyName))
                        {
                            throw new TaskTypeConfigurationException("Property name is not configured");
                        }

                        IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

                        Array propertyValues;

                        // When the property has no array value, the miss is logged and break
                        // leaves the switch with the list still null, so status stays Failed.
                        if (!_propertyBagService.TryGetPropertyArray(propertyBag, configuration.PropertyName, out propertyValues))
                        {
                            args.WorkflowTrace.Write("Property " + configuration.PropertyName + " does not have a value");
                            break;
                        }

                        autoApprovedUsers = new List<IUserInfo>();

                        // Unlike the keyword path, property values are not filtered for blanks
                        // before lookup.
                        foreach (object propertyValue in propertyValues)
                        {
                            string userIdOrName = Convert.ToString(propertyValue);

                            IUserInfo userInfo = GetUserInfoForIDOrName(session, userIdOrName);

                            if (userInfo == null)
                            {
                                args.WorkflowTrace.Write("Unable to add auto-approved user " + item.IdentificationStringShort + ", unable to find user for: " + userIdOrName);
                                continue;
                            }

                            autoApprovedUsers.Add(userInfo);
                        }
                        break;
                    }
            }

            // Each resolved user is written separately. One true result marks the task Succeeded
            // even if others fail: with three users where only one write returns true, status is
            // Succeeded. An empty list leaves it Failed.
            if (autoApprovedUsers != null)
            {
                foreach (IUserInfo autoApprovedUser in autoApprovedUsers)
                {
                    args.WorkflowTrace.Write("Adding auto-approved user " + autoApprovedUser.Name + " to " + item.IdentificationStringShort);
                    if (_approvalsDataAccess.AddAutoApprovedUser(session.DataSourceName, approvalProcess.ID, item.ID, item.ClassID, item.WorkItemType, autoApprovedUser.ID))
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                }
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// The value is first looked up as a name. Only if that finds nothing and the value parses
        /// as a long is it looked up as an ID. For example, "1234" tries the name "1234" and then
        /// ID 1234, while "jdoe" gets only the name lookup.
        /// </summary>
        private IUserInfo GetUserInfoForIDOrName(ISession session, string userIdOrName)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(userIdOrName, "userIdOrName");

            IUserInfo result = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userIdOrName);

            long userId;
            if (result == null && long.TryParse(Convert.ToString(userIdOrName), out userId))
            {
                result = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userId);
            }

            return result;
        }

        /// <summary>
        /// A zero ProcessID means unconfigured, and a null from the provider means not found; each
        /// throws TaskTypeConfigurationException.
        /// </summary>
        private IApprovalProcess GetApprovalProcess(ISession session, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.ProcessID == 0)
            {
                throw new TaskTypeConfigurationException("Approval Process not configured");
            }

            IApprovalProcess result = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);

            if (result == null)
            {
                throw new TaskTypeConfigurationException("Approval Process not found");
            }

            return result;
        }

        /// <summary>
        /// A zero ID and an ID the provider cannot find both throw with the same message.
        /// </summary>
        private IKeywordType GetKeywordType(ISession session, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.KeywordTypeID == 0)
            {
                throw new TaskTypeConfigurationException("Keyword type is not configured");
            }

            IKeywordType result = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);

            if (result == null)
            {
                throw new TaskTypeConfigurationException("Keyword type is not configured");
            }

            return result;
        }
    }
}
