using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Tasks.Actions.SetChildWorkItemAsComplete
{
    /// <summary>
    /// TaskConfiguration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Complete Type Enum
        /// </summary>
        public enum CompleteTypeEnum: long
        {
            /// <summary>
            /// Complete Current Item
            /// </summary>
            CurrentItem = 0,
            /// <summary>
            /// Complete Current And Peer Items
            /// </summary>
            CurrentItemAndAllPeers = 1,
            // The names the task execution reads these choices under.
            ThisWorkItem = CurrentItem,
            AllInProgress = CurrentItemAndAllPeers
        }

        #region Member Variables

        ///	<summary>
        ///	Complete type
        ///	</summary>
        private CompleteTypeEnum _completeType;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// TaskConfigurationConstants
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Complete Type
            /// </summary>
            public const string CompleteType = "CompleteType";
        }

        /// <summary>
        /// Complete Type
        /// </summary>
        public CompleteTypeEnum CompleteType
        {
            get
            {
                return this._completeType;
            }
            set
            {
                this.SetField(ref this._completeType, value);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="reader">The reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");
            long completeType;
            // When the value is absent CompleteType stays as it is, which for a new object is
            // CurrentItem (0).
            if (reader.TryGetValue(TaskConfigurationConstants.CompleteType, out completeType))
            {
                // The cast does not check the range, so a stored number other than 0 or 1 becomes
                // an undefined CompleteTypeEnum value.
                this.CompleteType = (CompleteTypeEnum)completeType;
            }
        }

        /// <summary>
        /// Writes the config.
        /// </summary>
        /// <param name="ctx">The context.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            // Stored as the enum's long value: CurrentItem is 0 and CurrentItemAndAllPeers is 1.
            writer.Set(TaskConfigurationConstants.CompleteType, (long)this.CompleteType);
        }
        #endregion
    }
}
