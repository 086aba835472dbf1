/*
 * Checks a resume-bundle action's configuration and collects every problem into one result instead
 * of stopping at the first. It requires a persistent workflow property bag, a profile that is set
 * and can still be found in the repository, and a non-blank bundle property name.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module ) : base( module ) { }

		public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, System.Threading.CancellationToken cancellation )
		{
			IValidationResult result = Create<IValidationResult>();

			if ( args.Configuration.WFPropertyBagType != PropertyBagType.Persistent )
				result.AddIssue( new WorkflowPropertyBagTypeConfigurationIssue(Strings.GetString("STR_WF_MUST_USE_PERSIST_PROP_SCOPE")) );

			IItemID composerProfile;
			// An absent key, a null value and ItemID.None all count as not configured.
			if (!args.Configuration.TryGetValue( PropertyNamesBase.CCProfileID, out composerProfile )
			    || composerProfile == null
			    || (ItemID)composerProfile == ItemID.None )
			{
				result.AddIssue( new ContentComposerProfileNotConfiguredIssue( "SelectedComposerProfile" ) );
			}
			else
			{
				// A profile ID that no longer resolves is reported with the same issue as an unset
				// one.
				IRepositoryItem item = await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>( (ItemID)composerProfile );
				// A found item that is a ContentComposerProfile without a REST endpoint gets a
				// separate not-supported issue, and other item types pass.
				if ( item == null )
					result.AddIssue( new ContentComposerProfileNotConfiguredIssue( "SelectedComposerProfile" ) );
				else if (item is Meldanix.Configuration.Repository.Items.ContentComposerProfile profile && !profile.HasRestEndpoint)
					result.AddIssue( new ContentComposerProfileNotSupported("HasRestEndpoint") );
			}

			string bundleProperty;
			// A whitespace-only name fails in the same way as a missing one.
			if ( !args.Configuration.TryGetValue( PropertyNames.BundleIdPropertyName, out bundleProperty ) || string.IsNullOrWhiteSpace( bundleProperty ))
			{
				result.AddIssue( new PropertyNotConfiguredIssue( PropertyNames.BundleIdPropertyName) );
			}

			return result;
		}
	}
}
