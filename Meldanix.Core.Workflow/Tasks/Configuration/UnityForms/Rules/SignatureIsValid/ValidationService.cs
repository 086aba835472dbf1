/*
 * Validates the 'Signature is Valid' rule after loading its raw settings into a typed
 * Configuration. The only check is that the rule knows which signature to test: either all
 * signatures, or a named form field. The form type is not checked here.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid
{
    /// <summary>
    /// Validation service for the Configuration module's ConfigurationService.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            Configuration config = new Configuration();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // A field ID that is null, empty or only whitespace counts as missing. For example,
            // with the flag false and FieldID "  " an error is added, while with the flag true any
            // FieldID passes.
            if (!config.AllSignaturesValidFlag && string.IsNullOrWhiteSpace(config.FieldID))
            {
                // The issue is tied to the field ID key so it points at that setting.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FORM_FIELD_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, Configuration.FIELDIDPROPERTYNAME);
            }

            return Task.FromResult(result);
        }
    }
}
