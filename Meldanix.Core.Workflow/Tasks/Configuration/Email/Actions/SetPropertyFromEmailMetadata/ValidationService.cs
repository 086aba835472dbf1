/*
 * Checks that the set-property task has at least one email property mapping. The configuration is
 * parsed through EmailMetadataConfiguration.FromConfiguration, and an error tied to the
 * EmailMappings field is added when PropertyMappings has no items.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Email.Mapping;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();

            var metadataConfig = EmailMetadataConfiguration.FromConfiguration(args.Configuration);
            if (!metadataConfig.PropertyMappings.HasItems())
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_EML_PROPERTY_MAPPINGS_NOT_CONFIGURED"),
                    Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                    "EmailMappings");
            }
            // This is the only check, so any configuration with at least one mapping passes, and
            // the result is returned already completed.
            return Task.FromResult(result);
        }
    }
}
