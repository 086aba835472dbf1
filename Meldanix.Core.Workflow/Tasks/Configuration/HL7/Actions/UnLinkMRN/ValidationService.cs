/*
 * Validates the UnLinkMRN configuration against its MRN value source. It takes the
 * assigning-authority flag from chart metadata extension item 7, then checks that the WorkView
 * attribute or document keyword settings required by the chosen source are present. The
 * assigning-authority counterpart is required only when the flag is set. Issues are collected into
 * one result, so several errors can be reported at once.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();
            Meldanix.Configuration.Repository.Repository ConfigRepository = (Meldanix.Configuration.Repository.Repository)args.Repository;

            //check is AssigningAuthority is being used
            bool isUsingAssigningAuth = false;
            var keyValueToFind = new ItemID(RepositoryItemType.ChartMetaDataExtType, 7);
            // A null result leaves the flag false, and then only the MRN setting is required.
            ChartMetaDataExt chartMetaDataExt = await args.Repository.TryGetRepositoryItemAsync<ChartMetaDataExt>(keyValueToFind);
            if (chartMetaDataExt != null)
            {
                isUsingAssigningAuth = chartMetaDataExt.UsesAssigningAuthority;
            }


            // Check the configuration for which valid source to use
            // if not set retrieve from Attribute
            args.Configuration.TryGetValue("MRNValueSource", out long mrnValueSourceTyped);
            MedicalRecordNumberValueSource mrnValueSource = (MedicalRecordNumberValueSource)mrnValueSourceTyped;
            // Values other than the two handled sources skip both branches and add no issues, so
            // the result comes back empty.
            switch (mrnValueSource)
            {
                case MedicalRecordNumberValueSource.WorkViewTyped:
                    // The MRN attribute setting is read as a string, and both a missing key and a
                    // blank or whitespace-only value count as not configured.
                    if (!args.Configuration.TryGetValue("MedicalRecordNumberAttributeID", out string mrnAttributeXMLAttributes) || string.IsNullOrWhiteSpace(mrnAttributeXMLAttributes))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_OS_MRNATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "MedicalRecordNumberAttributeID");
                    }
                    if (isUsingAssigningAuth)
                    {
                        // For example, with assigning authority in use and both attribute settings
                        // blank, two errors are added in total, one under each property name.
                        if (!args.Configuration.TryGetValue("AssigningAuthorityAttributeID", out string assignAuthAttributeID) || string.IsNullOrWhiteSpace(assignAuthAttributeID))
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_ASSIGNINGAUTHORITYATTRIBUTE_REQUIRED"), ValidationIssueSeverity.Error, "AssigningAuthorityAttributeID");
                        }
                    }
                    break;
                case MedicalRecordNumberValueSource.DocumentKeyword:

                    // For the keyword source, only the presence of an ItemID is checked; the
                    // keyword type it names is not looked up here.
                    if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID selectedKeyword))
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                    }

                    //if AssigningAuthority is configured
                    if (isUsingAssigningAuth)
                    {
                        // The issue carries the assigning-authority property name, so it points at
                        // that field rather than at KeywordTypeID.
                        if (!args.Configuration.TryGetValue("AssigningAuthorityKeywordTypeID", out ItemID selectedAssignAuthKeyword))
                        {
                            result.AddIssue(new KeywordTypeNotConfiguredIssue("AssigningAuthorityKeywordTypeID"));
                        }
                    }

                    break;
            }

            return result;
        }
    }
}
