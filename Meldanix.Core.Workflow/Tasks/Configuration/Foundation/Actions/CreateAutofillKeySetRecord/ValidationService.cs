/*
 * Validates the create-autofill-record configuration by resolving the key set stored under
 * KeySetID from the repository. A missing key, or an ID that resolves to no key set, adds an error
 * and ends validation. A key set that resolves but is read-only adds only a warning, and the
 * configuration is otherwise accepted.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateAutofillKeySetRecord
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {

        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

			Meldanix.Configuration.Repository.Items.KeywordSet? keyset = null;

			ItemID? keysetId = null;

			if (args.Configuration.TryGetValue("KeySetID", out keysetId))
			{
				// The repository is cast to the concrete Repository type to reach
				// TryGetRepositoryItemAsync. The cancellation token is passed through, and
				// ConfigureAwait(false) keeps the continuation off the caller's context.
				keyset = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.KeywordSet>(keysetId, cancellation).ConfigureAwait(false);
			}
			if (keyset == null)
			{
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error, "KeySetID");
                // The early return is required because the read-only check below dereferences
                // keyset.
                return result;
            }
            
			// we give a warning to the user in case the user is trying to configure this action task with a read-only key set
			if (keyset.IsReadOnlyKeywordSet)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_AUTOFILLSET_READONLY"),
					ValidationIssueSeverity.Warning, "KeySetID");
			}

			return result;
        }
    }
}
