/*
 * Checks the approve/reject action's settings and gathers every finding into one validation
 * result. Lifecycle, queue and user source are checked in that order and independently of each
 * other, so one configuration can collect several findings. A missing lifecycle uses a dedicated
 * issue type. The queue and source checks build TaskConfigurationIssue warnings, each tagged with
 * the key of the setting it concerns. The work is synchronous, so the result is returned as an
 * already completed task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;
using Strings = Meldanix.Localization.Strings;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ApproveRejectItem
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// A missing lifecycle gets its own issue type; a missing queue and an incomplete user
        /// source are only warnings.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            //LifeCycle
            ItemID lifeCycelId;
            // Only presence matters here. The stored lifecycle ID is not resolved, and it is not
            // compared with ItemID.None.
            if (!args.Configuration.TryGetValue("LifeCycleID", out lifeCycelId))
            {
                result.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
            }

            //Queue
            ItemID queueId;
            // The queue is checked the same way, by key presence only. A missing queue yields a
            // warning rather than a dedicated issue type.
            if (!args.Configuration.TryGetValue("QueueID", out queueId))
            {
                result.AddIssue(new ValidationIssueImpl( ValidationCategories.TaskConfigurationIssue,
                                                         Strings.GetString("STR_APPRQ_NOT_CONFIGURED"),
                                                         ValidationIssueSeverity.Warning,
                                                         "QueueID"));
            }

            //From
            long sourceTypeValue;
            // When UserFromType is absent, and for the current-user source, no extra setting is
            // required.
            if (args.Configuration.TryGetValue("UserFromType", out sourceTypeValue))
            {
                // Keyword and Property are the only source values that need a second setting. Any
                // other stored value, including Current, passes without a finding.
                if (sourceTypeValue == (long)UserForType.Keyword)
                {
                    ItemID sourceId;
                    // Example: UserFromType set to Keyword, with LifeCycleID and QueueID present
                    // but no KeywordTypeID, gives exactly one warning, keyed "KeywordTypeID".
                    if (!args.Configuration.TryGetValue("KeywordTypeID", out sourceId))
                    {
                        result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue,
                                                                Strings.GetString("STR_OS_KEYWORD_TYPE_NOT_CONFIGURED"),
                                                                ValidationIssueSeverity.Warning,
                                                                "KeywordTypeID"));
                    }
                }
                else if (sourceTypeValue == (long)UserForType.Property)
                {
                    string propName;
                    // An empty property name counts as missing. Whitespace is checked here through
                    // StringUtils, while the dependency service uses IsNullOrWhiteSpace.
                    if (!args.Configuration.TryGetValue("PropertyName", out propName) ||
                        Meldanix.StringUtils.IsNullOrEmpty(propName))
                    {
                        // Example: a PropertyName stored as an empty string fails the check and
                        // gives the same warning as an absent key.
                        result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue,
                                                                Strings.GetString("STR_OS_PROPERTY_NAME_NOT_CONFIGURED"),
                                                                ValidationIssueSeverity.Warning,
                                                                "PropertyName"));
                    }
                }
            }
            // The cancellation token is never read, since nothing in this method awaits.
            return Task.FromResult(result);
        }
    }
}
