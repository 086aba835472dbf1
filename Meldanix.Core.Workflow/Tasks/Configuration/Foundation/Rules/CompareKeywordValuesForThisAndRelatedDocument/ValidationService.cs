/*
 * Validates a configuration that compares keyword values on an item and on a related document. The
 * primary side and the related side are checked the same way and independently. For each side, a
 * flag decides whether the keyword type is named by ID or taken from a property name. Only the
 * chosen source is checked, so at most one issue is added per side.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService( ConfigurationModule module )
			: base( module )
		{
		}

		public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
		{
			var result = Create<IValidationResult>();

			// The return values are ignored; the out values alone decide which branch each side
			// takes.
			args.Configuration.TryGetValue( "isPrimaryKwtFromProp", out bool isPrimaryKwtFromProp );
			args.Configuration.TryGetValue( "isRelatedKwtFromProp", out bool isRelatedKwtFromProp );

			if( !isPrimaryKwtFromProp )
			{
				if( !args.Configuration.TryGetValue( "PrimaryKeywordTypeID", out ItemID primaryKeywordTypeID )
					|| primaryKeywordTypeID.DatabaseID == 0 )
				{
					result.AddIssue( new KeywordTypeNotConfiguredIssue( "PrimaryKeywordTypeID" ) );
				}
			}
			else
			{
				// Example: with the flag set and PrimaryKwtPropertyName blank or whitespace, a
				// PropertyNotConfiguredIssue is added and PrimaryKeywordTypeID is never examined.
				args.Configuration.TryGetValue( "PrimaryKwtPropertyName", out string primaryKwt );
				if( string.IsNullOrWhiteSpace( primaryKwt ) )
				{
					result.AddIssue( new PropertyNotConfiguredIssue( "PrimaryKwtPropertyName" ) );
				}
			}

			if( !isRelatedKwtFromProp )
			{
				if( !args.Configuration.TryGetValue( "RelatedKeywordTypeID", out ItemID relatedKeywordTypeID )
					|| relatedKeywordTypeID.DatabaseID == 0 )
				{
					result.AddIssue( new KeywordTypeNotConfiguredIssue( "RelatedKeywordTypeID" ) );
				}
			}
			else
			{
				args.Configuration.TryGetValue( "RelatedKwtPropertyName", out string relatedKwt );
				if( string.IsNullOrWhiteSpace( relatedKwt ) )
				{
					result.AddIssue( new PropertyNotConfiguredIssue( "RelatedKwtPropertyName" ) );
				}
			}

			return Task.FromResult<IValidationResult>( result );
		}
	}
}
