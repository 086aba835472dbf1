/*
 * Checks an autofill-set action's configuration and collects issues rather than throwing. It looks
 * up the configured keyword set in the repository and reports a warning if it is not found or a
 * suggestion if it is read-only. When a keyword set ID is present, it also checks that a keyword
 * type is configured.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutoFillValueFromKeyword
{
    /// <summary>
    /// Validation for the autofill set action.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Issues are added to one result and returned together, so a warning about the set can sit
        /// beside one about the keyword type.
        /// </summary>
        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args,
                                                                    CancellationToken cancellation)
        {
            IValidationResult validationResult = Create<IValidationResult>();

            KeywordSet keywordSet = null;
            var keywordSetId = default(ItemID);
            if (args.Configuration.TryGetValue("KeySetID", out keywordSetId))
            {
                // The cast requires args.Repository to be the concrete Repository type.
                keywordSet = await ((Repository)args.Repository).TryGetRepositoryItemAsync<KeywordSet>(keywordSetId, 
                    cancellation).ConfigureAwait(false);
            }
            // A missing KeySetID entry and an ID the repository cannot resolve both reach this
            // branch.
            if (keywordSet == null)
                validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
                                ValidationIssueSeverity.Warning, "KeySetID");
            else 
            {
                if (keywordSet.IsReadOnlyKeywordSet)
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_AUTOFILLSET_READONLY"),
                                    ValidationIssueSeverity.Suggestion, "KeySetID");
            }

            // This depends on the ID, not on the loaded set, so it still runs when the set was not
            // found.
            if (keywordSetId != null)
            {
                // Stays 0 when KeywordTypeID is absent, so an absent entry and a zero DatabaseID
                // get the same warning.
                long keywordTypeId = 0;
                var keywordTypeIdConfig = default(ItemID);
                if (args.Configuration.TryGetValue("KeywordTypeID", out keywordTypeIdConfig))
                {
                    keywordTypeId = keywordTypeIdConfig.DatabaseID;
                }

                if (keywordTypeId == 0)
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"),
                                    ValidationIssueSeverity.Warning, "KeywordTypeID");
            }
            return validationResult;
        }
    }
}
