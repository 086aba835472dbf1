/*
 * Checks an Unlink MPI task's configuration and reports an error for each required setting that is
 * missing. Which settings are required depends on the task's MPIValueSource. It also depends on
 * whether the repository's chart metadata extension item uses an assigning authority, which adds a
 * second required attribute or keyword type. Issues are collected on one result and returned
 * together rather than stopping at the first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using ID = Meldanix.Common.Core.Configuration.ItemID;
using RepoType = Meldanix.Common.Core.Repository.RepositoryItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override async Task< IValidationResult > ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create< IValidationResult >();

            // Determine whether the configuration has any flags that may require additional validation.
            bool isUsingAssigningAuth = false;
            // The extension is looked up under ID 1. If it is not found, isUsingAssigningAuth
            // stays false and the assigning authority checks below are skipped.
            var chartMetaDataExt = await args.Repository.TryGetRepositoryItemAsync<ChartMetaDataExt>( new ID( RepoType.ChartMetaDataExtension, 1 ) );
            if ( chartMetaDataExt != null )
            {
                isUsingAssigningAuth = chartMetaDataExt.UsesAssigningAuthority;
            }

            // Perform specific validations for the MPI configuration.
            long longSource;
            args.Configuration.TryGetValue( "MPIValueSource", out longSource );
            // Only the two listed sources are checked; any other MPIValueSource value produces no
            // issues and an empty result.
            switch ( (MasterPatientIndexValueSource)longSource )
            {
                case MasterPatientIndexValueSource.WorkViewAttribute:
                    {
                        // Ensure that there is a valid configuration constant for the workview attribute name.
                        string attribValue;
                        // A missing, empty or whitespace-only attribute gives one error tied to
                        // the Attribute key; an Attribute of "  ", for example, fails.
                        if ( !args.Configuration.TryGetValue( "Attribute", out attribValue ) ||
                            string.IsNullOrWhiteSpace( attribValue ) )
                        {
                            result.AddIssue(
                                ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString( "STR_RC_MPIATTRIBUTE_REQUIRED" ),
                                ValidationIssueSeverity.Error,
                                "Attribute" );
                        }

                        // If the MPI configuration is using Assigning Authority then also validate the adjunct attribute setting.
                        if ( isUsingAssigningAuth )
                        {
                            // attribValue is reused here; the check matches the one for Attribute
                            // but runs only under an assigning authority.
                            if ( !args.Configuration.TryGetValue( "AssigningAuthorityAttributeID", out attribValue ) ||
                                    string.IsNullOrWhiteSpace( attribValue ) )
                            {
                                result.AddIssue(
                                    ValidationCategories.TaskConfigurationIssue,
                                    Strings.GetString( "STR_OS_ASSIGNINGAUTHORITYATTRIBUTE_REQUIRED" ),
                                    ValidationIssueSeverity.Error,
                                    "AssigningAuthorityAttributeID" );
                            }
                        }
                        break;
                    }

                case MasterPatientIndexValueSource.KeywordTypeIDValue:
                    {
                        // Ensure that there is a valid configuration constant for the document keyword type.
                        ID configItem;
                        // Only the presence of the key is checked, not whether the keyword type
                        // still exists in the repository.
                        if ( !args.Configuration.TryGetValue( "KeywordTypeID", out configItem ) )
                        {
                            result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeywordTypeID" ) );
                        }

                        // If the MPI configuration is using Assigning Authority then also validate the adjunct keyword setting.
                        if ( isUsingAssigningAuth )
                        {
                            // Under an assigning authority both keyword keys are required, so a
                            // task missing both reports two issues.
                            if ( !args.Configuration.TryGetValue( "AssigningAuthorityKeywordTypeID", out configItem ) )
                            {
                                result.AddIssue( new KeywordTypeNotConfiguredIssue( "AssigningAuthorityKeywordTypeID" ) );
                            }
                        }
                        break;
                    }
            }

            // The result holds zero, one or two issues, each tied to the key it concerns.
            return result;
        }
    }
}
