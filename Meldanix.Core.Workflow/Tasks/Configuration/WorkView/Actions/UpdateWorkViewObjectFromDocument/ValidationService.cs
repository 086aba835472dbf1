using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.WorkView;
using System.Threading;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            :base(module)
        {
        }

        public 
        override async System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult validationResult = Create<IValidationResult>();

            var castRepository = (Meldanix.Configuration.Repository.Repository)args.Repository;
            // Without the WorkView schema the DTA lookups below have nothing to query, so only the
            // upgrade issue is reported.
            if (!castRepository.WorkViewGlobals.IsWorkViewSchemaPresent)
            {
                validationResult.AddIssue(new WorkViewSchemaUpgradeRequiredIssue());
                return validationResult;
            }

            // A missing setting is treated as an empty list, so three absent lists pass the
            // completeness check with count 0 and reach the "not configured" error.
            ItemID[] docTypeList = (ItemID[])args.Configuration["DocumentTypes"] ?? new ItemID[0];
            ItemID[] dtaFilterList = (ItemID[])args.Configuration["RMFilters"] ?? new ItemID[0];
            ItemID[] dtaList = (ItemID[])args.Configuration["RMDocTypeAssocs"] ?? new ItemID[0];

            // Validation needs to know if configuration is complete; if not, then skip validation
            // Configuration is considered complete when:
            //      The length of doc type list matches length of each DTA list (doc type filter DTA itemID list and/or TargetDtaList itemID list are optional, 
            //          and may or may not have entries based upon how the user is enabling the filter)
            if (docTypeList.Length != dtaFilterList.Length || dtaFilterList.Length != dtaList.Length)
            {
                return validationResult; 
            }
            
            // Index i of each of the three lists describes one pair; for example, three doc types
            // need three filter entries and three target DTAs.
            int count = dtaList.Length;
            // if the user didn't configure obnonia/target DTA pairs, error
            if (count == 0)
            {
                validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_DOCTYPE_ASSOC_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "DTAConfiguration");
            }

            // dtaItem is reused for the filter lookup, so it holds the last lookup, not always the
            // target DTA.
            WVDocTypeAssociation dtaItem = null;
            for (int counter = 0; counter < count; ++counter)
            {
                dtaItem = await castRepository.TryGetRepositoryItemAsync<WVDocTypeAssociation>(dtaList[counter], cancellation);
                // non-existent DTAs and non-DTA itemIDs will be listed here
                if ((dtaItem == null) || (dtaItem.Type != AssociationType.DocTypeType))
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_WORKVIEW_DTA_XX_DOES_NOT_EXIST", dtaList[counter].DatabaseID), ValidationIssueSeverity.Error);
                }

                // only validate filter DTA if itemID's dbid is >0. This is the only validation to be done.
                // if the user enters an invalid filter DTA itemID, we won't show an exception going any deeper than that
                if (dtaFilterList[counter].DatabaseID > 0)
                {
                    dtaItem = await castRepository.TryGetRepositoryItemAsync<WVDocTypeAssociation>(dtaFilterList[counter], cancellation);
                    if ((dtaItem == null) || (dtaItem.Type != AssociationType.FilterType))
                    {
                        validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_WORKVIEW_DTA_FILTER_XX_DOES_NOT_EXIST", dtaFilterList[counter].DatabaseID), ValidationIssueSeverity.Error);
                    }
                }

                // only validate the doc type if it is DocType. Any non-DocType itemIDs will not be 
                // returned from TryGetRepositoryItemAsync, and we can spit out the same exception here
                // since we've already validated both the enumeration and the existence of the repository item
                var docType = await castRepository.TryGetRepositoryItemAsync<RepositoryItem>(docTypeList[counter], cancellation);
                if (docType == null)
                {
                    // The empty string fills the middle format argument, between the doc type ID
                    // and the DTA ID.
                    string exception = Strings.GetString("STR_RC_WF_WV_INVALID_DOCTYPE_FOR_DTA", 
                                    new object[] { docTypeList[counter].DatabaseID, string.Empty, dtaList[counter].DatabaseID });
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, exception, ValidationIssueSeverity.Error);
                }
            }

            bool saveFlagValid = false;
            // If the flag is absent, saveFlagValid stays false and the property name is not
            // checked.
            args.Configuration.TryGetValue("SaveObjectIDToProperty", out saveFlagValid);
            if (saveFlagValid)
            {
                string obIdName = string.Empty;
                args.Configuration.TryGetValue("ObjectIDPropertyName", out obIdName);
                if(string.IsNullOrWhiteSpace(obIdName))
                    validationResult.AddIssue(new PropertyNotConfiguredIssue(ValidationIssueSeverity.Error, "ObjectIDPropertyName"));
            }
            return validationResult;
        }
    }
}
