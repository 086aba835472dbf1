/*
 * Supports import and export for the delete-keyword-record action. Both methods first convert the
 * studio configuration to the typed task configuration, then pass its search criteria and keyword
 * value settings to shared helpers. One helper lists extra items to export with the configuration,
 * and the other writes remapped values into updatedConfiguration using the import ID mappings.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	internal class ImportExportService : ImportExportServiceBase
	{
		public ImportExportService(ConfigurationModule? module)
			: base(module)
		{ }

		#region ITaskTypeImportExportService overridden methods

		public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);
			return TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, config.SearchCriteria, config.KeywordValueSettings);
		}
		
		public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);
			// The helper writes its results into updatedConfiguration; nothing is returned from
			// this method.
			TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, config.SearchCriteria, config.KeywordValueSettings, updatedConfiguration);
		}
		#endregion //ITaskTypeImportExportService overridden methods
	}
}
