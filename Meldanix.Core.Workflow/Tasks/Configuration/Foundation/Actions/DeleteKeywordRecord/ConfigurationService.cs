/*
 * Provides the delete-keyword-record configuration service with property bags enabled and
 * asynchronous defaults. A new configuration gets a default keyword record type: among all types
 * with IsMIKG set, the one that comes first by display name, or ItemID.None when no type
 * qualifies. The search criteria value starts at 0L.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService)
			: base(module, taskTypeService)
		{ }

		public override bool SupportsPropertyBags => true;

		public override async Task SetDefaultConfigurationAsync(ConfigurationArgs args)
		{
			// For example, if the qualifying types are named B and A, A is chosen. Types without
			// IsMIKG are never picked as the default.
			KeywordRecordType? defaultKeywordRecordType =
				(await ((Meldanix.Configuration.Repository.Repository)args.Repository).GetAllItemsAsync<KeywordRecordType>(RepositoryItemType.KeywordRecordType))
					.Where(kg => kg.IsMIKG)
					.OrderBy(kg => kg.DisplayName)
					.FirstOrDefault();
			
			args.Configuration.Set(Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord.TaskConfiguration.ConfigSearchKeyRecordID,
				defaultKeywordRecordType == null ? Meldanix.Common.Core.Configuration.ItemID.None :
				defaultKeywordRecordType.ID);
			
			args.Configuration.Set(Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord.TaskConfiguration.ConfigSearchCriteria, 0L);
		}
	}
}
