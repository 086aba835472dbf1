/*
 * Checks a post-event action configuration and collects problems as issues in one validation
 * result rather than throwing. An event type must be configured and saved before anything else is
 * checked. Only then is the event looked up in the repository, and only if that event allows a
 * different date are the date source settings checked. Each issue names the configuration key it
 * concerns, so it can be shown next to its setting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder;

using Strings = Meldanix.Localization.Strings;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PostEventOnManagedFolder
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module )
		{
			// Nothing more to do
		}

		public override async Task< IValidationResult > ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var validationResult = this.Create< IValidationResult >( );

			// If not configured
			args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.EventTypeNumber, out ItemID eventType );
			// An unset or unsaved event type is reported and ends validation, since the date
			// settings depend on the event.
			if( eventType == null || !eventType.IsSaved )
			{
				validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_EVENT_NOT_CONFIGURED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.EventTypeNumber );
			}
			else
			{
				// Get the selected event type to see if it allows alternate date entry
				RIMEvents eventItem = await ( ( Meldanix.Configuration.Repository.Repository ) args.Repository ).TryGetRepositoryItemAsync< RIMEvents >( eventType, cancellation );

				// A missing event, or one with a fixed date, skips all date checks without adding
				// an issue.
				if( eventItem != null && eventItem.AllowsDifferentDate )
				{
					// If no date source is stored, nothing more is checked.
					if( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.GetDateFrom, out long configValue ) )
					{
						var dateSource = ( PostEventOnManagedFolderDateSource )configValue;

						switch( dateSource )
						{
							case PostEventOnManagedFolderDateSource.CurrentDate:
								// Nothing to validate for current date
								break;

							case PostEventOnManagedFolderDateSource.ConstantDate:
								string constantValue = string.Empty;
								// An absent, null or empty constant date and one that
								// DateTime.TryParse rejects both give the same not-specified
								// error. Parsing uses the current culture.
								if( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.ConstantDate, out constantValue )
									|| constantValue == null
									|| constantValue == string.Empty )
								{
									validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_DATE_NOT_SPECIFIED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.ConstantDate );
								}
								else if( !DateTime.TryParse( constantValue, out _ ) )
								{
									validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_DATE_NOT_SPECIFIED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.ConstantDate );
								}
								break;

							case PostEventOnManagedFolderDateSource.PropertyDate:
								string property = string.Empty;
								// Only null or empty is rejected here, so a name made only of
								// spaces passes.
								if( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.PropertyName, out property )
									|| property == null
									|| property == string.Empty )
								{
									validationResult.AddIssue( new PropertyNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.PropertyName ) );
								}
								break;

							case PostEventOnManagedFolderDateSource.KeywordDate:
								ItemID keyword = ItemID.None;
								// A keyword type counts as configured only if its ID is stored,
								// non-null and saved.
								if( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.KeywordTypeID, out keyword )
									|| keyword == null
									|| !keyword.IsSaved )
								{
									validationResult.AddIssue( new KeywordTypeNotConfiguredIssue( TaskConfiguration.TaskConfigurationConstants.KeywordTypeID ) );
								}
								break;
						}
					}
				}
			}

			// The result is returned with whatever issues were added, possibly none.
			return validationResult;
		}
	}
}
