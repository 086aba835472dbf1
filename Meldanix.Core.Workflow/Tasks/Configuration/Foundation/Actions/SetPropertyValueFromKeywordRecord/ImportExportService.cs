/*
 * Handles export and import for the keyword-record task. Both methods convert the stored
 * configuration to the typed TaskConfiguration and pass its search criteria and keyword value
 * settings to TasksUtils. On export, TasksUtils names the extra repository items to include. On
 * import, it uses the mapping from import IDs to new IDs to write remapped values into
 * updatedConfiguration, reading the original configuration without changing it.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
  internal class ImportExportService : ImportExportServiceBase
  {
    public ImportExportService(ConfigurationModule module) : base(module)
    {
    }

    public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
    {
      TaskConfiguration taskConfig = new TaskConfiguration();
      taskConfig.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

      return TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, taskConfig.SearchCriteria,
        taskConfig.KeywordValueSettings);
    }

    /// <summary>
    /// The typed copy is built from configuration, while every change goes to updatedConfiguration.
    /// </summary>
    public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration,
      ITaskConfiguration updatedConfiguration)
    {
      TaskConfiguration taskConfig = new TaskConfiguration();
      taskConfig.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

      TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, taskConfig.SearchCriteria,
        taskConfig.KeywordValueSettings, updatedConfiguration);
    }
  }
}
