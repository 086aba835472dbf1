/*
 * Validates a keyword-record comparison configuration. The source and destination keyword record
 * IDs are checked independently, so both issues can appear together. TasksUtils then validates the
 * keyword mappings into the same result. The configuration is converted to a TaskConfiguration
 * first because the mappings are read from that converted form. The check finishes synchronously
 * and returns a completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeyRecordsForThisAndRelItem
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
			// Getting the Configuration and deserializing this
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, args.Configuration );

			var result = this.Create<IValidationResult>();
			var repository = ( Meldanix.Configuration.Repository.Repository )args.Repository;

			// A missing key and an ID whose DatabaseID is 0 produce the same issue, named after
			// the key.
			if( !( args.Configuration.TryGetValue( "SourceKeyRecordID", out ItemID sourceKwtrItemID ) ) || sourceKwtrItemID.DatabaseID == 0 )
			{
				result.AddIssue( new KeywordRecordTypeNotConfiguredIssue( "SourceKeyRecordID" ) );
			}

			if( !( args.Configuration.TryGetValue( "DestinationKeyRecordID", out ItemID destinationKwtrItemID ) ) || destinationKwtrItemID.DatabaseID == 0 )
			{
				result.AddIssue( new KeywordRecordTypeNotConfiguredIssue( "DestinationKeyRecordID" ) );
			}

			// Runs even when the ID checks above failed, so mapping issues are added to those
			// issues rather than replacing them.
			TasksUtils.ValidateKeywordMappings( result, config.KeywordMappings );

			return Task.FromResult<IValidationResult>( result );
		}
	}
}
