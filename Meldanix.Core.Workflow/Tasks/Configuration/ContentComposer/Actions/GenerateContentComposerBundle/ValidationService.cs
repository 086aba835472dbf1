/*
 * Checks the configuration of the action that generates a content composer bundle and returns all
 * issues found together. It runs the same property-bag and profile checks as the cancel action. It
 * then checks an optional serialization type and the system and bundle settings that the chosen
 * source requires. When a preview download is on, it also checks the document type, download
 * property and keyword type that the preview needs. Each check adds its own issue, so one call can
 * report several problems at once.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // A property bag other than persisted variables adds an issue but does not stop the
            // remaining checks.
            if (args.Configuration.WFPropertyBagType != PropertyBagType.PersistedVariables)
            {
                result.AddIssue(new WorkflowPropertyBagTypeConfigurationIssue(Strings.GetString("STR_WF_MUST_USE_PERSIST_PROP_SCOPE")));
            }

            // A missing key, null or ItemID.None all count as no profile; otherwise the profile is
            // looked up to confirm it exists.
            if (!args.Configuration.TryGetValue(PropertyNames.CCProfileID, out IItemID composerProfileID) || composerProfileID == null || (ItemID)composerProfileID == ItemID.None)
            {
                result.AddIssue(new ContentComposerProfileNotConfiguredIssue("CCProfile"));
            }
            else
            {
                // There was a composer profile, ensure that it exists and supports the bundle endpoint
                var profile = await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((ItemID)composerProfileID);
                // A profile that is found but is not of type ContentComposerProfile passes without
                // an issue.
                if (profile == null)
                {
                    result.AddIssue(new ContentComposerProfileNotConfiguredIssue("CCProfile"));
                }
                else if (profile is ContentComposerProfile c && !c.HasRestEndpoint)
                {
                    result.AddIssue(new ContentComposerProfileNotSupported("HasRestEndpoint"));
                }
            }

            // The serialization type is optional: it is checked only when set to something other
            // than ItemID.None, and then it must exist in the repository.
            if (args.Configuration.TryGetValue(PropertyNames.SerializationTypeId, out IItemID serializationTypeId) && (ItemID)serializationTypeId != ItemID.None)
            {
                if (await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>((ItemID)serializationTypeId) == null)
                {
                    result.AddIssue(new SerializationTypeNotConfiguredIssue("SerializationProfile"));
                }
            }

            // The source is stored as a number and cast to ContentComposerSource; values other
            // than the two cases below add no issue here.
            args.Configuration.TryGetValue(PropertyNames.SystemSource, out long selectedSystemSource);
            switch ((ContentComposerSource)selectedSystemSource)
            {
                // For example, with SpecifiedSystem chosen, a system set and a blank bundle, only
                // the SpecifiedBundle issue is added.
                case ContentComposerSource.SpecifiedSystem:
                    args.Configuration.TryGetValue(PropertyNames.SelectedSystem, out string selectedSystem);
                    if (string.IsNullOrWhiteSpace(selectedSystem))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("SpecifiedSystem"));
                    }

                    args.Configuration.TryGetValue(PropertyNames.SelectedBundle, out string selectedBundle);
                    if (string.IsNullOrWhiteSpace(selectedBundle))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("SpecifiedBundle"));
                    }

                    break;
                // Here both the system and bundle property names must be non-blank, and each adds
                // its own issue.
                case ContentComposerSource.SystemAndBundleIdFromProperty:
                    args.Configuration.TryGetValue(PropertyNames.SystemFromProperty, out string systemFromProperty);
                    if (string.IsNullOrWhiteSpace(systemFromProperty))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("PropertySystem"));
                    }

                    args.Configuration.TryGetValue(PropertyNames.BundleFromProperty, out string bundleFromProperty);
                    if (string.IsNullOrWhiteSpace(bundleFromProperty))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("PropertyBundle"));
                    }

                    break;
            }

            // Check preview configuration
            args.Configuration.TryGetValue(PropertyNames.DownloadPreview, out bool downloadPreview);
            // The three preview settings are required only when DownloadPreview is true; when it
            // is false or absent, none of them is checked.
            if (downloadPreview)
            {
                // Need the doc type
                if (!args.Configuration.TryGetValue(PropertyNames.TempDocumentID, out IItemID docTypeId) || docTypeId == null || !(docTypeId != ItemID.None))
                {
                    // Reached when the document type key is missing, null or ItemID.None.
                    result.AddIssue(new DocumentTypeIsNotConfiguredIssue("TemporaryDocumentSelection"));
                }

                // Need the string property
                if (!args.Configuration.TryGetValue(PropertyNames.DownloadPropertyName, out string dlFileProperty) || string.IsNullOrWhiteSpace(dlFileProperty))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue(PropertyNames.DownloadPropertyName));
                }

                // Need the keyword type the file will be added to
                if (!args.Configuration.TryGetValue(PropertyNames.RelatedKeywordTypeID, out IItemID relatedKeywordTypeID) || relatedKeywordTypeID == null || relatedKeywordTypeID == ItemID.None)
                {
                    result.AddIssue(new KeywordTypeNotConfiguredIssue("RelatedKeywordTypeID"));
                }
            }

            return result;
        }
    }
}
