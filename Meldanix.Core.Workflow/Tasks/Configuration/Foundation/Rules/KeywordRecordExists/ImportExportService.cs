/*
 * Handles export and import for the keyword-record rule by delegating to the shared
 * search-criteria helpers. Each method first converts the raw configuration into a typed
 * TaskConfiguration. It then passes the data source name, SearchCriteria and KeywordValueSettings
 * to the matching helper.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordRecordExists
{
  internal class ImportExportService : ImportExportServiceBase
  {
    public ImportExportService(ConfigurationModule module)
      : base(module)
    {
    }

    /// <summary>
    /// Returns the extra items that the helper finds referenced by the search criteria for the
    /// given data source, so they are exported together with the rule.
    /// </summary>
    public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
    {
      var config = new TaskConfiguration();
      config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);
      return TasksUtils.GetSearchCriteriaAdditionalItemsForExport(dataSourceName, config.SearchCriteria, config.KeywordValueSettings);
    }

    /// <summary>
    /// Reads the original configuration and lets the helper write remapped values into
    /// updatedConfiguration using the ImportId-to-long mappings; the method itself returns nothing.
    /// </summary>
    public override void GetUpdatedConfiguration(
      string dataSourceName, 
      IDictionary<ImportId, long> mappings, 
      ITaskConfiguration configuration, 
      ITaskConfiguration updatedConfiguration)
    {
      var config = new TaskConfiguration();
      config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);
      TasksUtils.GetUpdatedConfigurationForSearchCriteria(dataSourceName, mappings, config.SearchCriteria, config.KeywordValueSettings, updatedConfiguration);
    }
  }
}
