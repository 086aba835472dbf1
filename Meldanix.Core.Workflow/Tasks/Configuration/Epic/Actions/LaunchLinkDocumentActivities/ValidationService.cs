/*
 * Validates the Launch Link Document Activities configuration by wrapping it in the view model,
 * checking its settings and adding issues to a new result. The response property name and the
 * document linker URI must both be set. The launch type must be set in whichever form the mapping
 * mode selects, and a constant must be an integer from 1 to 4. The work is synchronous, and the
 * result is returned as a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        { }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            // The view model reads the configuration live and returns string.Empty for missing
            // text entries, so the blank checks below also cover absent keys.
            var taskConfiguration = new LaunchLinkDocumentActivitiesViewModel( args.Configuration );

            var result = this.Create<IValidationResult>();
            this.ValidateGeneralPage( result, taskConfiguration );

            return Task.FromResult( result );
        }

        private void ValidateGeneralPage( IValidationResult result, LaunchLinkDocumentActivitiesViewModel cfg )
        {
            if ( string.IsNullOrWhiteSpace( cfg.LauncherResponsePropertyName ) )
            {
                result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.LauncherResponsePropertyName ) );
            }

            if ( string.IsNullOrWhiteSpace( cfg.DocLinkerApiUriPropertyName ) )
            {
                result.AddIssue( new PropertyNotConfiguredIssue( "DocLinkerApiUriPropertyName" ) );
            }

            // Only the active mode's field is checked; a mode that is neither Property nor Const
            // adds no launch-type issue.
            if ( cfg.LaunchTypeMappingType == Meldanix.Common.Core.Workflow.Enumerations.LaunchTypeMappingType.Property )
            {
                if ( string.IsNullOrWhiteSpace( cfg.LaunchTypePropertyName ) )
                {
                    result.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.LaunchTypePropertyName ) );
                }
            } 
            else if ( cfg.LaunchTypeMappingType == Meldanix.Common.Core.Workflow.Enumerations.LaunchTypeMappingType.Const )
            {
                if ( string.IsNullOrWhiteSpace( cfg.LaunchTypeValue ) )
                {
                    result.AddIssue( new ConstValueNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.LaunchTypeValue ) );
                }
                else
                {
                    // int.TryParse accepts surrounding whitespace and a sign: " 3" passes, "5" or
                    // "-1" fails the range check, and "two" or "3.0" gets the non-numeric error.
                    if ( int.TryParse( cfg.LaunchTypeValue, out int intValue ) )
                    {
                        if ( intValue < 1 || intValue > 4 )
                        {
                            result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_INVALID_LAUNCH_TYPE_VALUE" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.LaunchTypeValue );
                        }
                    }
                    else
                    {
                        result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_LAUNCH_TYPE_NON_NUMERIC" ), ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.LaunchTypeValue );
                    }
                }
            }

            // ItemID.None counts as not set and passes; only a chosen ID whose DatabaseID is zero
            // or negative is reported.
            if ( cfg.DocLinkerDescriptionKeywordID.DatabaseID <= 0 && cfg.DocLinkerDescriptionKeywordID != Meldanix.Common.Core.Configuration.ItemID.None )
            {
                result.AddIssue( new KeywordValueNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.DocLinkerDescriptionKeywordID ) );
            }
        }
    }
}
