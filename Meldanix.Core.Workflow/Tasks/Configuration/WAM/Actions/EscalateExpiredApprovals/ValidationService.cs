namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to validate the configuration of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.EscalateExpiredApprovals.TaskType"/>
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals.ValidationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Validates the configuration of the Escalate Expired Approvals Version 12.0.0 task type.
        /// </summary>
        /// <param name="args">A collection of validation arguments.</param>
        /// <param name="cancellation">The cancellation token for the asynchronous operation.</param>
        /// <returns>Returns a result set of validation issues.</returns>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        /// <exception cref=“System.OperationCanceledException”> The cancellation parameter was cancelled during the asynchronous request.</exception>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            /* {{Start Docgen}}
             *
             * - Lifecycle not Configured - Plugin Developer can't access validation
             * #IF:{CONFIGURATION/TASKCONFIG/LifeCycleNotConfiguredIssue}- Approval Queue not Configured - Plugin Developer can't access validation
             * #IF:{solution/TASKS/EscalateExpiredApprovalsTaskConfiguration.cs:GetExpanded(EscalateToType=EscalateToTypeEnum.ApprovalUser)}- User not Configured - Plugin Developer can't access validation
             * #IF:{CONFIGURATION/TASKCONFIG/UserNotConfiguredIssue}#IF:{!solution/TASKS/EscalateExpiredApprovalsTaskConfiguration.cs:GetExpanded(EscalateToType=EscalateToTypeEnum.ApprovalUser)}- Role not Configured - Plugin Developer can't access validation
             * #IF:{CONFIGURATION/TASKCONFIG/RoleNotConfiguredIssue}- Property Mapping Name not Configured - Plugin Developer can't access validation*/
            var config = new EscalateExpiredApprovalsTaskConfiguration(args.Configuration);
            // Every check below runs, so all the problems are reported together rather than
            // stopping at the first one.
            IValidationResult result = Create<IValidationResult>();

            // Unlike the ReplaceApprovalStatus check, this also rejects a stored ItemID.None, not
            // only a missing value.
            if (config.LifeCycleID == null || config.LifeCycleID == ItemID.None)
            {
                result.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
            }

            // The issue names "QueueID", the storage key, rather than the property name, so the
            // designer points at the stored setting.
            if (config.ApprovalQueueID == null || config.ApprovalQueueID == ItemID.None)
            {
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_APPRQ_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "QueueID"));
            }

            // Only the target for the chosen type is required; a stale ID of the other kind is
            // ignored.
            switch (config.EscalateToType)
            {
                case EscalateExpiredApprovalsTaskConfiguration.EscalateToTypeEnum.ApprovalUser:
                    // Null or None means no user was picked.
                    if (config.UserID == null || config.UserID == ItemID.None)
                    {
                        result.AddIssue(new UserNotConfiguredIssue("UserID"));
                    }

                    break;
                case EscalateExpiredApprovalsTaskConfiguration.EscalateToTypeEnum.ApprovalRole:
                    // Null or None means no role was picked.
                    if (config.RoleID == null || config.RoleID == ItemID.None)
                    {
                        result.AddIssue(new RoleNotConfiguredIssue("RoleID"));
                    }

                    break;
            }

            // A property name is required only when mapping is switched on; whitespace alone
            // counts as empty.
            if (config.SetPropToEscalatedUser && string.IsNullOrWhiteSpace(config.EscalatedUserPropertyName))
            {
                // The issue is tagged "PropertyName", which is not the registered property key.
                result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
            }

            // All checks are synchronous, so cancellation is never observed.
            return Task.FromResult(result);
        }
    }
}
