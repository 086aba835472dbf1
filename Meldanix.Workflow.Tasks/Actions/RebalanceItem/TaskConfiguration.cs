using Meldanix.Workflow.Configuration;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.RebalanceItem
{
	/// <summary>
	/// <para>
	/// <see cref="TaskConfigurationBase" /> implementation for <see cref="Task" />s of type <see cref="ReflectedTaskTypes.RebalanceItem" />.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>Implements the state referenced above.</para>
	/// </remarks>
	public class TaskConfiguration : TaskConfigurationBase
	{
        private long _queueId;

        private long _lifeCycleId;

		public TaskConfiguration()
			: base()
		{
		}

        public long QueueID
        {
            get { return _queueId; }
            set { this.SetField(ref _queueId, value); }
        }

        public long LifeCycleID
        {
            get { return _lifeCycleId; }
            set { this.SetField(ref _lifeCycleId, value); }
        }

        /// <summary>
        /// A class used to access task configuration information.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string QueueID = "QueueID";

            /// <summary>
            /// The studio key for LifeCycleID differs from the property name. Stored studio
            /// configurations depend on this exact string.
            /// </summary>
            public const string LifeCycleID = "ActionLifeCycleID";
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

            ITaskTypeConfigurationInternalReader internalReader =
                GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The queue ID is stored in the STATENUMFROM column, and the life cycle ID in the
            // SCOPE column.
            this.QueueID = internalReader.ReadColumn<long>(action.Columns.STATENUMFROM);

            // LifeCycleID is read only when there is no queue. When a queue is set, LifeCycleID
            // keeps its prior value and the SCOPE column is ignored.
            if (this.QueueID == 0)
            {
                this.LifeCycleID = internalReader.ReadColumn<long>(action.Columns.SCOPE);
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

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Only a positive queue ID is written. LifeCycleID is never written here, so a life
            // cycle set through the studio is not saved to the database by this method.
            if (this.QueueID > 0)
            {
                internalWriter.WriteColumn<long>(action.Columns.STATENUMFROM, this.QueueID);
            }
        }

        /// <summary>
        /// Converts the configuration from studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID idValue;
            // A None ID is skipped, so the property keeps its current value instead of becoming 0.
            if (configuration.TryGetValue(TaskConfigurationConstants.QueueID,
                out idValue) && !idValue.IsNone)
            {
                this.QueueID = idValue.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID,
                out idValue) && !idValue.IsNone)
            {
                this.LifeCycleID = idValue.ID;
            }
        }

        /// <summary>
        /// Converts the configuration to studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // QueueID is always set, even when it is 0, while LifeCycleID is set only when it is
            // positive.
            configuration.Set(
                TaskConfigurationConstants.QueueID,
                ctx.ItemID.Create(IDType.WFQueue, this.QueueID));

            if (this.LifeCycleID > 0)
            {
                configuration.Set(
                    TaskConfigurationConstants.LifeCycleID,
                    ctx.ItemID.Create(IDType.WFLifeCycle, this.LifeCycleID));
            }
        }
	}
}
