/*
 * Checks a Replace Keyword configuration without awaiting anything and returns an already
 * completed task. If the keyword type key is missing, that is the only issue reported and every
 * other check is skipped. Otherwise the old-value side is checked unless delete-all is set, and
 * then the new-value side is always checked. Each rule follows a branch of the report service: a
 * property name or a literal value must not be blank, depending on the flags.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReplaceKeyword;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReplaceKeyword
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            var validationResult = Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();
            // This checks only that the key is present. Whether the keyword type still exists in
            // the repository is not checked here.
            if (!args.Configuration.ContainsKey(TaskConfiguration.KeywordTypeIDConfigurationKey))
                validationResult.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.KeywordTypeIDConfigurationKey));
            else
            {
                // A missing key leaves the flag false, so the old value must then be supplied.
                args.Configuration.TryGetValue("DeleteAllExistingValues", out bool deleteAllExistingValues);
                if (!deleteAllExistingValues)
                {
                    bool getOldValueFromProperty = false;
                    args.Configuration.TryGetValue("GetOldValueFromProperty", out getOldValueFromProperty);
                    if (getOldValueFromProperty)
                    {
                        args.Configuration.TryGetValue("OldValueProperty", out string oldValueProperty);
                        // An empty or whitespace-only property name is flagged against the
                        // old-value property key.
                        if (string.IsNullOrWhiteSpace(oldValueProperty))
                            validationResult.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.OldValuePropertyKey));
                    }
                    else
                    {
                        args.Configuration.TryGetValue("KeywordValue", out string keywordValue);
                        // A literal old value is required. The error carries the value's
                        // configuration key so it can be tied to that setting.
                        if (string.IsNullOrWhiteSpace(keywordValue))
                            validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_OLD_KEYWORD_VALUE_WAS_NOT_SPECIFIED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.KeywordValueConfigurationKey);
                    }
                }
                // The new-value side is validated whether or not delete-all is set.
                bool useSystemValue = false;
                args.Configuration.TryGetValue("UseSystemValue", out useSystemValue);

                bool getNewValueFromProperty = false;
                args.Configuration.TryGetValue("GetNewValueFromProperty", out getNewValueFromProperty);
                // The property flag is tested first. When it is set, the system-value flag is not
                // consulted and a property name is required.
                if (getNewValueFromProperty)
                {
                    args.Configuration.TryGetValue("NewValueProperty", out string newValueProperty);
                    if (string.IsNullOrWhiteSpace(newValueProperty))
                        validationResult.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.NewValuePropertyKey));
                }
                else if (!useSystemValue)
                {
                    args.Configuration.TryGetValue("NewKeywordValue", out string newKeywordValue);
                    if (string.IsNullOrWhiteSpace(newKeywordValue))
                        validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NEW_KEYWORD_VALUE_WAS_NOT_CONFIGURED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.NewKeywordValueConfigurationKey);
                }
            }
            // Wrapped with Task.FromResult because the checks run synchronously.
            return Task.FromResult(validationResult);
        }
    }
}
