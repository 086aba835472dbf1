/*
 * Checks a place-hold action's settings and collects the issues it finds. It raises an error when
 * the hold reason is missing or not saved, and a warning when custom reason text is turned on but
 * left empty. The two checks are independent, so one result can hold both issues.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder;
using System.Threading;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PlaceHoldOnManagedFolder
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module )
		{
			// Nothing more to do
		}


		/// <summary>
		/// Runs synchronously and returns a task that is already complete.
		/// </summary>
		public override Task< IValidationResult > ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			// Issues are gathered into this one result; an error here does not stop the
			// reason-text check below.
			var validationResult = this.Create< IValidationResult >( );

			// If not configured, add an error
			if( !args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.HoldReasonNumber, out ItemID holdType )
				|| !holdType.IsSaved )
			{
				validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_NO_HOLD_TYPE_CONFIGURED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, TaskConfiguration.TaskConfigurationConstants.HoldReasonNumber );
			}

			bool useAnother = false;
			// A missing key and a stored false both leave useAnother false, so the text check is
			// skipped.
			args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.UseAnotherReasonText, out useAnother );
			if( useAnother )
			{
				string anotherText = string.Empty;
				// Null and empty text are both treated as missing, but whitespace-only text passes
				// without a warning.
				args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.HoldReasonText, out anotherText );
				// Empty custom reason text is only a warning, so the configuration can still be
				// saved.
				if( anotherText == null || anotherText == string.Empty )
				{
					validationResult.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_NO_REASON_TEXT_SPECIFIED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, TaskConfiguration.TaskConfigurationConstants.HoldReasonText );
				}
			}

			// The cancellation token is not consulted, because no awaited work is done.
			return Task.FromResult( validationResult );
		}
	}
}
