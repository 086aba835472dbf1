/*
 * Reports the property names the keyword-record rule depends on, all of which come from its search
 * criteria.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordRecordExists
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService(ConfigurationModule module)
      : base(module)
    {
    }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
      var config = new TaskConfiguration();
      config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);
      // The raw configuration is converted first so the shared helper can read SearchCriteria and
      // KeywordValueSettings; no other setting contributes property names.
      return TasksUtils.GetSearchCriteriaPropertyNames(config.SearchCriteria, config.KeywordValueSettings);
    }
  }
}
