using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.None
{
  /// <summary>
  /// Configuration for an action that has no settings. Every override only checks its arguments.
  /// </summary>
  public class TaskConfiguration : TaskConfigurationBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the TaskConfiguration class.
    /// </summary>
    public TaskConfiguration()
    {
    }

    #endregion

    #region TaskConfigurationBase Methods

    /// <summary>
    /// Populates the properties of this class from data persisted to a database or file.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="reader">
    /// The reader from which to read the persisted configuration data for this task type.
    /// </param>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));
      // no op
    }

    /// <summary>
    /// Writes the properties of this class to persistent storage.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="writer">
    /// The writer with which to save the persisted configuration data for this task type.
    /// </param>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));
      // no op
    }

    /// <summary>
    /// Converts this task configuration to a unison <see cref="ITaskConfiguration"/> object
    /// for use in the studio.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context in which this conversion is occuring.
    /// </param>
    /// <param name="configuration">
    /// The configuration object in which to store the converted configuration values.
    /// </param>
    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      // no op
    }

    /// <summary>
    /// Converts the provided unison <see cref="ITaskConfiguration"/> object
    /// to this class's properties.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context in which this conversion is occuring.
    /// </param>
    /// <param name="configuration">
    /// The configuration object containing the values to use for conversion.
    /// </param>
    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      // no op
    }

    #endregion
  }
}
