/*
 * Checks the add-auto-approved-user settings and collects the problems it finds in a single
 * validation result. The process ID must be present. The user source is checked only when
 * UserFromType is stored, and only the keyword and property sources need an extra setting; a
 * missing one raises a warning keyed to that setting's name. Every check runs synchronously, and
 * the result is wrapped in a completed task without consulting the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;
using Strings = Meldanix.Localization.Strings;

using UserForType = Meldanix.Workflow.WAM.ApprovalUserFromType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddAutoApprovedUser
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// A missing process is reported as an issue; missing source details are only warnings.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            //process
            ItemID processId;
            // Only the key's presence is checked here, not whether the process it names exists.
            if (!args.Configuration.TryGetValue("ProcessID", out processId))
            {
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));
            }

            //source
            long sourceTypeValue;
            // When UserFromType is absent, no source check runs at all, so no keyword or property
            // warning can appear.
            if (args.Configuration.TryGetValue("UserFromType", out sourceTypeValue))
            {
                if (sourceTypeValue == (long)UserForType.Keyword)
                {
                    ItemID sourceId;
                    // Example: UserFromType set to Keyword with no KeywordTypeID gives one warning
                    // keyed "KeywordTypeID". The current-user value gives none.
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
                    // An empty or absent name triggers the warning, so a property source with no
                    // name is still accepted as configuration.
                    if (!args.Configuration.TryGetValue("PropertyName", out propName) ||
                        Meldanix.StringUtils.IsNullOrEmpty(propName))
                    {
                        result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue,
                                                                Strings.GetString("STR_OS_PROPERTY_NAME_NOT_CONFIGURED"),
                                                                ValidationIssueSeverity.Warning,
                                                                "PropertyName"));
                    }
                }
            }
            // Issues and warnings all go into the same result. Nothing here stops at the first
            // problem, so a missing process and a missing source setting are both reported.
            return Task.FromResult(result);
        }
    }
}
