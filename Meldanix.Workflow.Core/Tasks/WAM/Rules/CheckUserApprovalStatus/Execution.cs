/*
 * Rule that answers True when a chosen user has the configured approval status on a work item, and
 * False otherwise. The configuration picks one of three sources for the user: the session's
 * current user, the first keyword of a configured type on the item, or a string property in a
 * property bag. Keyword and property text is read as a numeric user ID, and when no user has that
 * ID the same text is tried as a user name. A missing keyword or property gives False with Failure
 * status, while configuration gaps throw TaskTypeConfigurationException.
 */
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Rules.CheckUserApprovalStatus;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;

namespace Meldanix.Workflow.Core.Tasks.WAM.Rules.CheckUserApprovalStatus
{
    class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IApprovalProcessProvider _approvalProcessProvider;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            IApprovalProcessProvider approvalProcessProvider,
            IKeywordTypeProvider keywordTypeProvider,
            ICachedUserInfoProvider cachedUserInfoProvider
            ) : base()
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(approvalProcessProvider, "approvalProcessProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _approvalProcessProvider = approvalProcessProvider;
            _keywordTypeProvider = keywordTypeProvider;
            _cachedUserInfoProvider = cachedUserInfoProvider;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Stays Success unless the keyword or property can't be read. In that case the user
            // lookup and status comparison are skipped and the result stays False.
            LastExecutionStatus lastExecutionStatus = LastExecutionStatus.Success;
            ExecutionResult result = ExecutionResult.False;
            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // Resolved before the status check, so a missing process is reported ahead of a
            // missing status.
            IApprovalProcess approvalProcess = GetApprovalProcess(session, configuration);
            if (configuration.Status == Shared.WAM.ApprovalStatusType.NotConfigured)
            {
                throw new TaskTypeConfigurationException("Approval status is not configured");
            }

            ApprovalUserFromType userFromType = GetUserFromType(configuration);

            // keywordValue holds the raw text from the keyword or property and is reused below as
            // the name for the fallback lookup.
            long userId = 0;
            string keywordValue = String.Empty;
            if (userFromType == ApprovalUserFromType.CurrentUser)
            {
                userId = session.User.ID;
            }
            else if (userFromType == ApprovalUserFromType.Keyword)
            {
                IKeywordType keywordType = _keywordTypeProvider.GetKeywordType(session.DataSourceName, GetKeywordTypeID(configuration));
                if (keywordType == null)
                {
                    throw new TaskTypeConfigurationException("Keyword type has not been configured");
                }

                IKeyword keyword;
                // The return value of the Try call is not used; the null check on keyword decides
                // which branch runs.
                _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).TryGetFirstKeyword(keywordType, out keyword);

                if (keyword != null)
                {
                    keywordValue = keyword.GetNormalizedString();
                    // Text that is not a whole number, such as a user name, becomes 0 here. It
                    // then reaches the name lookup below when no user has ID 0.
                    userId = TryConvertStringToInt64(keywordValue, defaultOutputValue: 0);
                }
                else
                {
                    args.WorkflowTrace.Write($"The keyword type ID {keywordType.ID} is not configured on Item {item.IdentificationStringShort} type ID {item.ItemTypeID}");
                    lastExecutionStatus = LastExecutionStatus.Failure;
                }
            }
            else
            {
                // Any source other than CurrentUser or Keyword falls through to the property bag,
                // which needs a non-blank property name.
                string propertyName = GetPropertyName(configuration);
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                if (_propertyBagService.TryGetProperty<string>(propertyBag, args.WorkflowTrace, propertyName, out keywordValue))
                {
                    userId = TryConvertStringToInt64(keywordValue, defaultOutputValue: 0);
                }
                else
                {
                    args.WorkflowTrace.Write($"The property named {propertyName} was not found in the property bag");
                    lastExecutionStatus = LastExecutionStatus.Failure;
                }
            }

            if (lastExecutionStatus == LastExecutionStatus.Success)
            {
                // The ID lookup comes first. For the current-user source this ID is the session
                // user's own.
                var user = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, userId);
                if (user == null)
                {
                    // Let's try to find a user by name, in case that a name was configured in a keyword.
                    user = _cachedUserInfoProvider.GetUserInfo(session.DataSourceName, keywordValue);
                    if (user == null)
                    {
                        throw new Exception($"User not found for value {keywordValue}");
                    }
                }

                // An item without an approval record in this process is not an error here: the
                // result stays False and the status stays Success.
                IWorkItemApproval process = approvalProcess.GetWorkItemApproval(item);
                if (process != null)
                {
                    // True only when the user's status on this item equals configuration.Status,
                    // for example Pending against Pending.
                    if (process.GetUserWorkItemApprovalStatus(user.ID) == configuration.Status)
                    {
                        result = ExecutionResult.True;
                    }
                }
            }

            // Written on every path that returns normally, so a missing keyword or property shows
            // as Failure even though the result is only False.
            args.LastExecutionStatus = lastExecutionStatus;
            return result;
        }

        /// <summary>
        /// Converts with Convert.ToInt64 and returns defaultOutputValue when the text is not a
        /// valid integer or lies outside the long range. For example, "42" gives 42, while
        /// "9999999999999999999" overflows and gives the default. Null input is rejected by the
        /// guard rather than converted.
        /// </summary>
        private long TryConvertStringToInt64(string inputValue, long defaultOutputValue)
        {
            Guard.VerifyArgumentNotNull(inputValue, "inputValue");
            Guard.DoNotVerify(defaultOutputValue);
            long outputValue;
            try
            {
                outputValue = Convert.ToInt64(inputValue);
            }
            catch (FormatException)
            {
                outputValue = defaultOutputValue;
            }
            catch (OverflowException)
            {
                outputValue = defaultOutputValue;
            }

            return outputValue;
        }

        /// <summary>
        /// Throws the same configuration exception whether ProcessID is unset or the provider finds
        /// no process for it, so the caller always receives a non-null process.
        /// </summary>
        private IApprovalProcess GetApprovalProcess(Meldanix.ISession session, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.ProcessID != default)
            {
                IApprovalProcess approvalProcess = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
                if (approvalProcess != null)
                {
                    return approvalProcess;
                }
            }

            throw new TaskTypeConfigurationException("Approval process is not configured or found");
        }

        /// <summary>
        /// Maps an unset source to CurrentUser so the rule runs without a source being chosen; any
        /// other value is passed through unchanged.
        /// </summary>
        private ApprovalUserFromType GetUserFromType(TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.UserFromType == ApprovalUserFromType.NotConfigured)
            {
                return ApprovalUserFromType.CurrentUser;
            }

            return configuration.UserFromType;
        }

        /// <summary>
        /// Reached only on the keyword path. An unset keyword type ID throws here, before the
        /// provider is asked, while an ID the provider can't resolve fails later with its own
        /// exception.
        /// </summary>
        private long GetKeywordTypeID(TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (configuration.KeywordTypeID == default)
            {
                throw new TaskTypeConfigurationException("Keyword type is not configured");
            }

            return configuration.KeywordTypeID;
        }

        /// <summary>
        /// Reached only on the property bag path. A null, empty or whitespace-only name throws.
        /// </summary>
        private string GetPropertyName(TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (String.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property name is not configured");
            }

            return configuration.PropertyName;
        }
    }
}
