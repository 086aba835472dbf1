/*
 * Validates a property-value check. A property name must be set, and there must be something to
 * compare against: either a keyword type or at least one constant value. A configured keyword type
 * must also resolve in the repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPropertyValue;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPropertyValue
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

		public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var result = this.Create<IValidationResult>();

			if( !( args.Configuration.TryGetValue( "PropertyName", out string propertyName ) && !string.IsNullOrWhiteSpace( propertyName ) ) )
			{
				result.AddIssue( new PropertyNotConfiguredIssue( "PropertyName" ) );
			}

			// Missing keys are replaced with None and an empty array, so the combined check below
			// treats an absent setting and an empty one the same way.
			if( !args.Configuration.TryGetValue( "KeywordTypeId", out ItemID keywordTypeID ) )
			{
				keywordTypeID = ItemID.None;
			}

			if( !args.Configuration.TryGetValue( "ConstValues", out string[] constValues ) )
			{
				constValues = new string[0];
			}

			// Example: no keyword type and no ConstValues gives the CompareTo error, while
			// constant values alone pass. A keyword type whose lookup returns null gives the
			// keyword issue instead, and the lookup runs only when the first branch did not fire.
			if( keywordTypeID == ItemID.None && constValues.Length == 0 )
			{
				result.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_VALUES_TO_COMPARE_AGAINST_WERE_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, "CompareTo" );
			}
			else if( keywordTypeID != ItemID.None && ( await TryGetRepositoryItemAsync( args, keywordTypeID, cancellation ) ) == null )
			{
				result.AddIssue( new KeywordTypeNotConfiguredIssue( ValidationIssueSeverity.Error, "KeywordTypeID" ) );
			}
			return result;
		}
	}
}
