using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.RemoveOwnership
{
    /// <summary>
    /// This class represents the Remove Ownership task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields

        private long _queueID;
        private long _lifecycleID;

        #endregion // Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/>
        /// class.
        /// </summary>
        public TaskConfiguration() { }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating the workflow queue ID.
        /// </summary>
        public long QueueID
        {
            get { return _queueID; }
            set { SetField(ref _queueID, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the lifecycle id that is being removed.
        /// </summary>
        public long LifeCycleID
        {
            get { return _lifecycleID; }
            set { SetField(ref _lifecycleID, value); }
        }

        #endregion // Public Properties

        #region TaskConfiguration Overrides

        /// <inheritdocs />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Values are stored as typed item IDs under the same keys that WriteOverride uses. A
            // missing key leaves the property unchanged.
            if (reader.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
            {
                QueueID = queueID.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleID))
            {
                LifeCycleID = lifeCycleID.ID;
            }
        }

        /// <inheritdocs />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Both IDs are always written, each tagged with its item type, even when zero. This
            // class overrides no design-tool conversion, so only this stored form is handled here.
            writer.Set(TaskConfigurationConstants.QueueID, IDType.WFQueue, QueueID);
            writer.Set(TaskConfigurationConstants.LifeCycleID, IDType.WFLifeCycle, LifeCycleID);
        }

        #endregion // TaskConfiguration Overrides

        #region Private Nested Class

        /// <summary>
        /// Represents the possible things that this step could write as a default value.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string QueueID = "QueueID";
            public const string LifeCycleID = "LifeCycleID";
        }

        #endregion // Private Nested Class
    }
}
