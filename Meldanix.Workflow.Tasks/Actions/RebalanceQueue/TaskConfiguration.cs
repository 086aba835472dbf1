using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.RebalanceQueue
{
	/// <summary>
	/// <para>
	/// <see cref="TaskConfigurationBase" /> implementation for <see cref="Task" />s of type
	/// <see cref="ReflectedTaskTypes.RebalanceQueue" />.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>Implements the state referenced above.</para>
	/// </remarks>
	public class TaskConfiguration : TaskConfigurationBase
	{
        private long _queueID;

        public TaskConfiguration()
            : base()
        {
        }

        public long QueueID
        {
            get { return _queueID; }
            set { this.SetField(ref _queueID, value); }
        }

        /// <summary>
        /// A class used to access task configuration information.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// This key is private to the class and is used by both read and write, so they must
            /// stay in step.
            /// </summary>
            public const string QueueID = "QueueID";
        }

        /// <summary>
        /// Reads the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="reader">The task type configuration reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            IItemID idValue;
            // A missing entry or a None ID both reset QueueID to 0. Zero therefore means no queue
            // is set.
            if (reader.TryGetValue(TaskConfigurationConstants.QueueID, out idValue) &&
                !idValue.IsNone)
            {
                this.QueueID = idValue.ID;
            }
            else
            {
                this.QueueID = 0;
            }
        }

        /// <summary>
        /// Writes the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="writer">The task type configuration writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // The value is always written, even when QueueID is 0, tagged as a WFQueue ID.
            writer.Set(TaskConfigurationConstants.QueueID, IDType.WFQueue, this.QueueID);
        }
	}
}
