/*
 * Validates the send-to-secure-package action. For each target mode flagged in Flags, it checks
 * that the matching key is present. Validation runs synchronously and returns an already completed
 * task.
 */
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module ) { }

		public override Task<IValidationResult> ValidateAsync( ValidationArgs args, System.Threading.CancellationToken cancellation )
		{
			IValidationResult result = Create<IValidationResult>();

			// Only the presence of the key is checked, so an empty stored value passes here.
			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Keyword ) && !args.Configuration.ContainsKey( "SaveToFileKeytypeID" ) )
				result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_KEYWORD_TYPE_WAS_NOT_CONFIGURED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "SaveToFileKeytypeID" );

			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Property ) && !args.Configuration.ContainsKey( "SaveToFileProperty" ) )
				result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_PROPERTY_NAME_WAS_NOT_CONFIGURED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "SaveToFileProperty" );

			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Constant ) && !args.Configuration.ContainsKey( "SaveToFileConstValue" ) )
				result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_CONSTANT_VALUE_WAS_NOT_CONFIGURED" ), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "SaveToFileConstValue" );

			return Task.FromResult( result );
		}

		/// <summary>
		/// Matches the report service's flag check: with no Flags key, no mode counts as set and no
		/// issues are raised.
		/// </summary>
		private bool IsFlagSet( ValidationArgs args, SendToSecurePackageActionFlags flagToCheck )
		{
			long flags;
			return args.Configuration.TryGetValue( "Flags", out flags ) &&
			       FlagUtility.IsFlagSet( flags, flagToCheck );
		}
	}
}
