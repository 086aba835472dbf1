/*
 * Validates an action's configuration and gathers every finding into a single result. The Request
 * ID keyword must be mapped, meaning present and not ItemID.None, and at least one of Facility ID
 * or Facility Name must be mapped; if either rule fails, an error is added. Each mapped keyword is
 * then checked against every document type that the action's life cycle creates, and each document
 * type that lacks the keyword adds a warning. Issues never stop the checks, so the result is
 * returned only after all of them have run.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest
{
    /// <summary>
    /// A service for determining if the task type configuration is valid.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Creates a new instance of the ValidationService
        /// </summary>
        /// <param name="module">The web module owning this service</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc />
        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();
            ItemID reqKeyword;
            // TryGetValue fails when the key was never stored, while ItemID.None means the key is
            // stored but unmapped; both cases fall through to the error below.
            if (args.Configuration.TryGetValue(ReleaseOfInformationConstants.REQUEST_ID_PROPERTY_NAME_KEY, out reqKeyword) && reqKeyword != ItemID.None)
            {
                await AllDocsHaveRequiredKeywordAsync(args, ReleaseOfInformationConstants.REQUEST_ID_PROPERTY_NAME_KEY, reqKeyword, result, cancellation);
            }
            else
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_ROI_REQUEST_ID_NOT_CONFIGURED"), ValidationIssueSeverity.Error, ReleaseOfInformationConstants.REQUEST_ID_PROPERTY_NAME_KEY);

            }
            // The error is raised only when neither facility key is mapped. For example, with
            // Facility ID mapped and Facility Name set to None, this passes and only Facility ID
            // is checked against the document types below.
            if (!FieldIsConfigured(ReleaseOfInformationConstants.FACILITY_ID_PROPERTY_NAME_KEY, args) && !FieldIsConfigured(ReleaseOfInformationConstants.FACILITY_NAME_PROPERTY_NAME_KEY, args))
            {
                // The issue is tagged "FacilityGroup" instead of a single property key because it
                // concerns the pair of keys.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_ROI_FACILITY_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "FacilityGroup");
            }
            else
            {
                // Each mapped facility key is checked on its own, so with both mapped, a document
                // type that lacks both keywords gets two warnings.
                if (args.Configuration.TryGetValue(ReleaseOfInformationConstants.FACILITY_ID_PROPERTY_NAME_KEY, out reqKeyword) && reqKeyword != ItemID.None)
                {
                    await AllDocsHaveRequiredKeywordAsync(args, ReleaseOfInformationConstants.FACILITY_ID_PROPERTY_NAME_KEY, reqKeyword, result, cancellation);
                }
                if (args.Configuration.TryGetValue(ReleaseOfInformationConstants.FACILITY_NAME_PROPERTY_NAME_KEY, out reqKeyword) && reqKeyword != ItemID.None)
                {
                    await AllDocsHaveRequiredKeywordAsync(args, ReleaseOfInformationConstants.FACILITY_NAME_PROPERTY_NAME_KEY, reqKeyword, result, cancellation);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true when propName is present and not ItemID.None, which is the same test
        /// ValidateAsync writes inline.
        /// </summary>
        static bool FieldIsConfigured(string propName, ValidationArgs args)
        {
            ItemID reqKeyword;
            return args.Configuration.TryGetValue(propName, out reqKeyword) && reqKeyword != ItemID.None;
        }
        /// <summary>
        /// Adds one warning for each document type created by the action's life cycle that does not
        /// have reqKeyword assigned; it adds nothing if TaskID does not resolve to a WFAction.
        /// </summary>
        private static async Task AllDocsHaveRequiredKeywordAsync(ValidationArgs args, string propName, ItemID reqKeyword, IValidationResult results, System.Threading.CancellationToken cancellation)
        {
            // This repeats the callers' check, so a call with ItemID.None adds no issues.
            if (reqKeyword != ItemID.None)
            {
                // The repository is cast to the concrete Repository to reach
                // TryGetRepositoryItemAsync; a null result skips the whole check.
                WFAction action = await ((Repository)args.Repository).TryGetRepositoryItemAsync<WFAction>(args.TaskID, cancellation);
                if (action != null)
                {
                    // The life cycle is awaited first, then its content type creator items, and
                    // each of those items is treated as a DocumentType in the loop.
                    IEnumerable<RepositoryItem> items = await (await action.GetLifeCycleAsync()).GetContentTypeCreatorItemsAsync(cancellation);
                    foreach (Meldanix.Configuration.Repository.Items.DocumentType docType in items)
                    {
                        // Only DatabaseID is compared, so the keyword counts as assigned if any
                        // assigned keyword type has the same database ID; Count() < 1 means no
                        // assigned keyword type matched.
                        if ((await docType.GetAssignedKeywordTypesAsync(cancellation)).Where(i => i.ID.DatabaseID == reqKeyword.DatabaseID).Count() < 1)
                        {
                            string warningMessage;
                            //This will hydrate the keywordType properly so it can be displayed to the user.
                            KeywordType k = await ((Repository)args.Repository).TryGetRepositoryItemAsync<KeywordType>(reqKeyword, cancellation);
                            // If the keyword type cannot be loaded, the message uses its numeric
                            // DatabaseID in place of a display name.
                            if (k != null)
                            {
                                warningMessage = Strings.GetString("STR_ROI_WF_DOCUMENT_KEYWORD_WARNING", docType.DisplayName, k.DisplayName);
                            }
                            else
                            {
                                warningMessage = Strings.GetString("STR_ROI_WF_DOCUMENT_KEYWORD_WARNING", docType.DisplayName, reqKeyword.DatabaseID);
                            }

                            // The warning is tagged with the property key being checked, so it is
                            // attached to that keyword setting.
                            results.AddIssue(ValidationCategories.TaskConfigurationIssue, warningMessage, ValidationIssueSeverity.Warning, propName);
                        }
                    }
                }
            }
        }
    }
}
