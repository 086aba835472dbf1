/*
 * Configuration for a rule with no settings: each override only checks its arguments for null, and
 * nothing is read, written or converted.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.None {
  public class TaskConfiguration : TaskConfigurationBase {
    public TaskConfiguration() {
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      // The to-studio conversion also requires a context, while the from-studio conversion only
      // checks the configuration.
      Guard.VerifyArgumentNotNull<ITaskConfigurationSerializationContext>(ctx, nameof (ctx));
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
    }
  }
}
