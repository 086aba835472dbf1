/*
 * Holds no settings of its own for the 'Related Item Does Not Exist' rule: every serialization
 * override only checks its argument and reads or writes nothing, so neither the process definition
 * nor the Studio configuration carries any task-specific value.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.RelatedItemDoesNotExist
{
    /// <summary>
    /// Represents the task configuration for 'Related Item Does Not Exist' rule action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #region Constructor helpers

        /// <inheritdoc/>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Only the argument check runs; no keys are read, so the instance is the same whatever
            // the process definition holds.
            Guard.VerifyArgumentNotNull(reader, "reader");
        }

        /// <inheritdoc/>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
        }

        /// <inheritdoc/>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");
        }

        /// <inheritdoc/>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            // Both arguments are checked even though nothing is written to the configuration.
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
        }

        #endregion
    }
}
