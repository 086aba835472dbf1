/*
 * Typed task settings that are loaded with Read, saved with Write and locked with MakeReadOnly.
 */
using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks;

public interface ITaskTypeConfiguration
{
  void Read(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader);

  void Write(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer);

  void MakeReadOnly();
}
