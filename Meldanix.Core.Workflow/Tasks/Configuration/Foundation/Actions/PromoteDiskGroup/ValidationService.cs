/*
 * Checks that a promote disk group action names the item its chosen PromoteOption needs. Specific
 * requires SpecificDiskGroupID and KeywordBased requires KeywordTypeID, each present with a
 * nonzero database ID. The document option, or a missing PromoteOption, passes with no issues.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.PromoteDiskGroup;
using System.Threading;
using System.Threading.Tasks;

using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PromoteDiskGroup
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) 
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Validate configuration.
            long option;
            // When PromoteOption is absent, nothing is checked and the result has no issues.
            if(args.Configuration.TryGetValue("PromoteOption", out option))
            {
                var promoteOption = (TaskConfiguration.DiskGroupPromotingOption)option;
                if(promoteOption == TaskConfiguration.DiskGroupPromotingOption.Specific)
                {
                    Meldanix.Common.Core.Configuration.ItemID id;
                    // The || short-circuits, so DatabaseID is read only after the key was found.
                    if (!args.Configuration.TryGetValue("SpecificDiskGroupID", out id) ||
                        id.DatabaseID == 0) //"None"
                    {
                        // The issue is tied to the SpecificDiskGroupID field.
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_DISK_GROUP_SELECTED"), ValidationIssueSeverity.Error, "SpecificDiskGroupID");
                    }
                }
                else if (promoteOption == TaskConfiguration.DiskGroupPromotingOption.KeywordBased)
                {
                    Meldanix.Common.Core.Configuration.ItemID id;
                    if (!args.Configuration.TryGetValue("KeywordTypeID", out id) ||
                        id.DatabaseID == 0) //"None"
                    {
                        // The keyword case reports through a dedicated
                        // KeywordTypeNotConfiguredIssue tied to the KeywordTypeID field, instead
                        // of a localized AddIssue message.
                        result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                    }
                }
            }

            // Runs synchronously; the cancellation token is not consulted.
            return Task.FromResult(result);
        }
    }
}
