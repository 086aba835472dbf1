using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// The configuration for an "Add To Medical Record Chart" task.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }
        
        /// <summary>
        /// Reads the configuration from the task reader.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            // Nothing is stored for this task type, so a read only validates the reader.
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
        }

        /// <summary>
        /// Writes the configuration to the task writer.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            // Nothing is written; the stored task carries no extra settings for this type.
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
        }

        /// <summary>
        /// Converts a Studio task configuration to a Workflow.Client configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to read from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        }

        /// <summary>
        /// Converts the Workflow.Client configuration to a Studio task configuration.
        /// </summary>
        /// <param name="ctx">The serialization context.</param>
        /// <param name="configuration">The configuration to write to.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            // The context is checked even though nothing is converted, matching the other task
            // types.
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        }
    }
}
