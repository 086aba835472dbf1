/*
 * Reports the property from which the keyword-value rule reads its keyword type, if one is named.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordValueExists;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordValueExists
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService(ConfigurationModule module) 
      : base(module)
    {
    }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
      string kwtPropertyName;
      // The name is yielded whenever it is present and not blank, whatever the "IsKwtFromProp"
      // flag says; otherwise the sequence is empty.
      if (configuration.TryGetValue("KwtPropertyName", out kwtPropertyName)
        && !string.IsNullOrWhiteSpace(kwtPropertyName))
      {
        yield return kwtPropertyName;
      }
    }
  }
}
