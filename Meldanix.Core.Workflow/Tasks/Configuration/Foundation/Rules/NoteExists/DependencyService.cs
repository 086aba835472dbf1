/*
 * Reports the property from which the note rule reads its note type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.NoteExists;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.NoteExists
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService(ConfigurationModule module)
      : base(module)
    {
    }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
      TaskConfiguration taskConfiguration = new TaskConfiguration();
      taskConfiguration.ConvertFromStudioTaskConfiguration(
        Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance,
        configuration);

      // A name is yielded only when the note type is set to come from a property and the name is
      // not blank. A note type stored as a repository item adds no property dependency, so the
      // sequence is then empty.
      if (taskConfiguration.IsNoteTypeIDFromProperty
        && !string.IsNullOrWhiteSpace(taskConfiguration.NoteTypeIDPropertyName))
      {
        yield return taskConfiguration.NoteTypeIDPropertyName;
      }
    }
  }
}
