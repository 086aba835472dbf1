/*
 * Records one user's approval status on a work item that sits in an approval queue. Execute
 * resolves the approval queue and the item's approval entry, finds the acting user from the
 * session, a keyword on the item or a property bag, and then sets that user's configured status.
 * If the approval process answers with a suspended task, Execute wraps it in a
 * SuspendedTaskContainer and returns it so the workflow pauses. Resume later casts the task back
 * to that container and continues it against the legacy workflow.
 */
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM;
using System;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using IProcessQueue = Meldanix.Workflow.IQueue;
using IApprovalQueue = Meldanix.Workflow.WAM.IApprovalQueue;
using Meldanix.Workflow.SuspendedTasks;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.ApproveRejectItem
{
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        private readonly IPropertyBagService _propertyBagService;

        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

        private readonly IQueueProvider _queueProvider;
        /// <summary>
        /// Used only when the user comes from a keyword, to resolve the configured keyword type.
        /// </summary>
        private readonly IKeywordTypeProvider _keywordTypeProvider;

        private readonly ITaskExecutionService _taskExecutionService;

        /// <summary>
        /// Used only by Resume, to continue a suspended approval container.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            ICachedUserInfoProvider cachedUserInfoProvider,
            IQueueProvider queueProvider,
            IKeywordTypeProvider keywordTypeProvider,
            ITaskExecutionService taskExecutionService,
            ILegacyWorkflow legacyWorkflow)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));
            Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));

            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
            this._cachedUserInfoProvider = cachedUserInfoProvider;
            this._queueProvider = queueProvider;
            this._keywordTypeProvider = keywordTypeProvider;
            this._taskExecutionService = taskExecutionService;
            this._legacyWorkflow = legacyWorkflow;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IProcessQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Starts as Success, and only a missing keyword or property turns it to Error. It
            // decides whether the approval is set and is the status finally written to args.
            var lastExecutionStatus = LastExecutionStatus.Success;
            var executionResult = ExecutionResult.None;

            // The `as` cast yields null both when no queue matches QueueID and when the queue is
            // not an approval queue, so both cases raise the same configuration exception.
            var queueToApprove = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID) as IApprovalQueue;
            if (queueToApprove == null)
            {
                throw new TaskTypeConfigurationException("Approval queue not configured or found");
            }

            // Error is stored before any step that can throw, so an exception below leaves args
            // reporting Error; only a normal completion overwrites it.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            // Null means the item has no entry in this queue's approval process, which is treated
            // as a hard failure rather than a status.
            var workItemApproval = queueToApprove.ApprovalProcess.GetWorkItemApproval(item);
            if (workItemApproval == null)
            {
                throw new Exception($"Work Item {item.IdentificationStringShort} not found in Approval Process {queueToApprove.ApprovalProcess.ToString()}");
            }

            // Both stay at these defaults unless a source supplies a value; ResumeUser sets only
            // userID, so userValue remains empty for the fallback lookup.
            long userID = 0L;
            string userValue = string.Empty;

            switch (configuration.UserFromType)
            {
                case ApprovalUserFromType.ResumeUser:
                    userID = session.User.ID;
                    break;
                case ApprovalUserFromType.Keyword:
                    var keywordType = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);
                    if (keywordType == null)
                    {
                        throw new TaskTypeConfigurationException("Keyword type has not been configured");
                    }

                    var wiSpecific = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                    // The bool result is not used; the null check on firstKeyword alone decides
                    // the branch.
                    wiSpecific.TryGetFirstKeyword(keywordType, out var firstKeyword);
                    if (firstKeyword != null)
                    {
                        // The normalized text is kept in userValue so that, if it is not a numeric
                        // ID, the string lookup below can still use it.
                        userValue = firstKeyword.GetNormalizedString(ForceSecurityMask.Initialized);
                        // For example "1234" gives 1234, while "abc" or a value beyond the long
                        // range gives 0.
                        userID = TryConvertStringToInt64(userValue, 0L);
                    }
                    else
                    {
                        // A missing keyword is traced instead of thrown, so the task ends normally
                        // with Error and no approval is changed.
                        args.WorkflowTrace.Write($"The keyword type ID {keywordType.ID} is not configured on Item {item.IdentificationStringShort} type ID {item.ItemTypeID}");
                        lastExecutionStatus = LastExecutionStatus.Error;
                    }

                    break;
                case ApprovalUserFromType.PropertyBag:
                    if (string.IsNullOrWhiteSpace(configuration.PropertyName))
                    {
                        throw new TaskTypeConfigurationException("Property name not configured");
                    }

                    IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                    // On success TryGetProperty fills userValue; on failure the same traced Error
                    // path as a missing keyword applies.
                    if (this._propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, out userValue))
                    {
                        userID = TryConvertStringToInt64(userValue, 0L);
                    }
                    else
                    {
                        args.WorkflowTrace.Write($"The property named {configuration.PropertyName} was not found in the property bag");
                        lastExecutionStatus = LastExecutionStatus.Error;
                    }

                    break;
                default:
                    throw new TaskTypeConfigurationException($"Invalid configuration for value '{configuration.UserFromType}'");
            }

            // Skips the approval entirely when no user value could be sourced.
            if (lastExecutionStatus != LastExecutionStatus.Error)
            {
                // The numeric ID is tried first; if no user is found for it, including 0 from a
                // non-numeric value, the raw string is tried instead.
                var user = this._cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userID);
                if (user == null)
                {
                    user = this._cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userValue);

                    if (user == null)
                    {
                        throw new Exception($"User not found for value {userValue}");
                    }
                }

                // The configured status is applied under the resolved user's ID. The allowed
                // suspended task types and the scoped property bag are passed through so that the
                // process can return a task that still needs the client.
                var suspendedTask = workItemApproval.SetUserApprovalStatus(session, queueToApprove, user.ID, configuration.Status, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag);
                if (suspendedTask != null)
                {
                    // Wrapping in SuspendedTaskContainer matches the cast Resume performs when the
                    // task comes back.
                    executionResult = new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                }
            }

            args.LastExecutionStatus = lastExecutionStatus;

            return executionResult;
        }

        public override ExecutionResult Resume(ISession session, IWorkItem item, IProcessQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            ExecutionResult executionResult = ExecutionResult.None;

            // A non-null result means the continued work suspended again, so it is wrapped and
            // returned. Resume leaves args.LastExecutionStatus unchanged.
            var resultTask = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);
            if (resultTask != null)
            {
                executionResult = new ExecutionResult(new SuspendedTaskContainer(resultTask));
            }

            return executionResult;
        }

        /// <summary>
        /// Returns defaultOutputValue on FormatException or OverflowException; Convert.ToInt64
        /// turns a null string into 0 without throwing.
        /// </summary>
        private long TryConvertStringToInt64(string inputValue, long defaultOutputValue)
        {
            Guard.DoNotVerify(inputValue);
            Guard.DoNotVerify(defaultOutputValue);

            try
            {
                return Convert.ToInt64(inputValue);
            }
            catch (FormatException)
            {
                return defaultOutputValue;
            }
            catch (OverflowException)
            {
                return defaultOutputValue;
            }
        }
    }
}
