/*
 * Checks the bundle-cancel action's configuration and gathers every problem found into one
 * validation result, rather than stopping at the first. It requires persisted variables as the
 * property bag, a composer profile that exists in the repository and has a REST endpoint, and a
 * non-blank bundle property name.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Localization;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // Any other bag type adds an issue, but the remaining checks still run.
            if (args.Configuration.WFPropertyBagType != PropertyBagType.PersistedVariables)
            {
                result.AddIssue(new WorkflowPropertyBagTypeConfigurationIssue(Strings.GetString("STR_WF_MUST_USE_PERSIST_PROP_SCOPE")));
            }

            // A missing key, a null value and ItemID.None are all treated as no profile
            // configured.
            if (!args.Configuration.TryGetValue(PropertyNames.CCProfileID, out IItemID composerProfileID) || composerProfileID == null || (ItemID)composerProfileID == ItemID.None)
            {
                result.AddIssue(new ContentComposerProfileNotConfiguredIssue("CCProfile"));
            }
            else
            {
                // There was a composer profile, ensure that it exists and supports the bundle endpoint
                var profile = await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((ItemID)composerProfileID);
                // An item that was found but is not a ContentComposerProfile passes this check
                // without an issue.
                if (profile == null)
                {
                    result.AddIssue(new ContentComposerProfileNotConfiguredIssue("CCProfile"));
                }
                else if (profile is ContentComposerProfile c && !c.HasRestEndpoint)
                {
                    result.AddIssue(new ContentComposerProfileNotSupported("HasRestEndpoint"));
                }
            }
            
            args.Configuration.TryGetValue(PropertyNames.BundleIdPropertyName, out string bundleToUse);
            // Whitespace-only names count as unset, so a name of three spaces still adds an issue.
            if (string.IsNullOrWhiteSpace(bundleToUse))
            {
                result.AddIssue(new PropertyNotConfiguredIssue(PropertyNames.BundleIdPropertyName));
            }
            
            return result;
        }
    }
}
