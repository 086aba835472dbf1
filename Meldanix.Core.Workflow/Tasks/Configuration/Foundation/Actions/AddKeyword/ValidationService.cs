/*
 * Validates an add-keyword configuration. It first converts the stored settings into the typed
 * TaskConfig and then adds issues: one when no keyword type is set, one when fixed-value mode has
 * no value, and a warning when system-value mode has no system value chosen. Timestamp mode adds
 * no value issue. Because no step awaits anything, the result is returned through Task.FromResult.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeyword
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            TaskConfig config = new TaskConfig();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // A KeywordTypeID of 0 is treated as no keyword type selected.
            if (config.KeywordTypeID == 0)
            {
                result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }
            if (config.AddType == TaskConfig.AddTypeEnum.Set)
            {
                // Both null and an empty string count as a missing value, while a single space
                // passes.
                if (string.IsNullOrEmpty(config.KeywordValue))
                {
                    result.AddIssue(new KeywordValueNotConfiguredIssue("KeywordValue"));
                }
            }
            else if (config.AddType == TaskConfig.AddTypeEnum.System)
            {
                if (config.SystemValue == TaskConfig.SystemValueEnum.None)
                {
                    // Added as a plain warning issue in the task configuration category and
                    // attached to the "NewSystemValue" key.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_SYSTEM_VALUE_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "NewSystemValue");
                }
            }

            return Task.FromResult(result);
        }
    }
}
