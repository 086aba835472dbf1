/*
 * Validates a priority-check configuration by checking only that a Priority value is present. Any
 * stored number passes. The check runs synchronously, and its result is wrapped in a completed
 * task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPriority
{
	/// <summary>
	/// Handles the validation configuration information by retrieving validation issues.
	///</summary>
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module )
			: base( module )
		{
		}

		public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var result = this.Create<IValidationResult>();
			// Fails only when the key is absent; a default configuration sets Priority to 0, so it
			// passes.
			if( !args.Configuration.TryGetValue( "Priority", out long priority ) )
			{
				result.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_WF_NO_PRIORITY_CONFIGURED" ), default( ValidationIssueSeverity ), "Priority" );
			}
			return Task.FromResult( result );
		}
	}
}
