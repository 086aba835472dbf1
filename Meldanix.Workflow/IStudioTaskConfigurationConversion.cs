using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow {
  /// <summary>
  /// Represents the ability to save this implementation in Studio Task XML format.
  /// </summary>
  /// <remarks>
  /// THIS IS A PRIVATE INTERFACE.  DO NOT CALL OUT TO CUSTOMERS.
  /// </remarks>
  public interface IStudioTaskConfigurationConversion : ITaskTypeConfiguration {
    /// <summary>
    /// This method is used to convert from the internal Client xml format to the studio format
    /// </summary>
    void ConvertToStudioTaskConfiguration(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration);

    /// <summary>
    /// This method is used to convert from the studio format to the internal Client xml format
    /// </summary>
    void ConvertFromStudioTaskConfiguration(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration);
  }
}
