/*
 * Lists the property names that the keyword-record task refers to. It yields the configured
 * PropertyName first, or an empty string when that is null, and then each name taken from the
 * search criteria. Being an iterator, it converts the configuration only when enumerated, and
 * again on each enumeration.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueFromKeywordRecord
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService(ConfigurationModule module) : base(module)
    {
    }

    public override IEnumerable<String> GetPropertyNames(ITaskConfiguration configuration)
    {
      TaskConfiguration config = new TaskConfiguration();
      config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);

      // Always yields at least one item, even when no property is configured.
      yield return config.PropertyName ?? string.Empty;

      foreach (var searchCriteriaPropertyName in TasksUtils.GetSearchCriteriaPropertyNames(config.SearchCriteria, config.KeywordValueSettings))
      {
        yield return searchCriteriaPropertyName;
      }
    }
  }
}
