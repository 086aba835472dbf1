using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Test.Actions.DisplayWFPropBagContents
{
    /// <summary>
    /// Represents a task configuration associated with displaying workflow property bag contents.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration" /> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion

        #region Constructor helpers

        /// <summary>
        /// Initializes relevant task configuration data from within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="reader">The process definition task configuration reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // This task type stores no options, so reading only validates the reader and leaves
            // the instance untouched.
            Guard.VerifyArgumentNotNull(reader, "reader");
        }

        /// <summary>
        /// Converts relevant task configuration data into its corresponding serialized format within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="writer">The process definition task configuration writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            // Nothing is written; only the writer argument is validated.
            Guard.VerifyArgumentNotNull(writer, "writer");
        }

        #endregion

    }
}
