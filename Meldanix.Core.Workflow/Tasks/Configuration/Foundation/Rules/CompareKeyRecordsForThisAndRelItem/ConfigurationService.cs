/*
 * Prepares a new keyword-record comparison configuration. It first attaches a related
 * configuration from the base helper, then sets the comparison mode and picks a starting keyword
 * record type for both sides. The pick loads the KeywordRecordType items from the repository,
 * keeps those with IsMIKG set, sorts them by display name and takes the first. Source and
 * destination therefore start out equal.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeyRecordsForThisAndRelItem
{
	/// <summary>
	/// Handles the management and validation of information for task configuration.
	///</summary>
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService )
		{
		}

		public override async Task SetDefaultConfigurationAsync( ConfigurationArgs args )
		{
			args.Configuration.RelatedConfiguration = CreateRelatedTaskConfiguration( args );
			args.Configuration.Set( "ComparisonMode", ( long )KeyRecordComparisonMode.IdenticalOnBothItems );
			// The cast assumes args.Repository is the concrete Repository class; otherwise it
			// throws InvalidCastException.
			var repository = ( Meldanix.Configuration.Repository.Repository )args.Repository;
			var allMIKGs = ( await repository.GetAllItemsAsync<KeywordRecordType>( RepositoryItemType.KeywordRecordType ) ).Where( kg => kg.IsMIKG );
			var firstKeywordRecordType = allMIKGs.OrderBy( kg => kg.DisplayName ).FirstOrDefault();
			// Example: MIKG types named B and A give A's ID for both keys. With no MIKG types,
			// both keys get ItemID.None.
			args.Configuration.Set( "SourceKeyRecordID", firstKeywordRecordType == null ? ItemID.None : ( ItemID )firstKeywordRecordType.ID );
			args.Configuration.Set( "DestinationKeyRecordID", firstKeywordRecordType == null ? ItemID.None : ( ItemID )firstKeywordRecordType.ID );
		}
	}
}
