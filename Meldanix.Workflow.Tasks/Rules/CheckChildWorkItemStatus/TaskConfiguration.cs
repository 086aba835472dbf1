/*
 * Keeps one in-progress flag for a child work item status rule and saves it under the single key
 * IsInProgress through the task configuration reader and writer.
 */
namespace Meldanix.Workflow.Tasks.Rules.CheckChildWorkItemStatus
{
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;

    /// <summary>
    /// Settings for a rule that checks child work item status through one boolean.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Private Fields
        private bool _isInProgress;
        #endregion

        #region Constructor
        public TaskConfiguration() { }
        #endregion

        #region TaskConfigurationBase Overides
        /// <summary>
        /// Set through SetField like the other task settings; false until set or read, since the
        /// constructor sets nothing.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                return _isInProgress;
            }
            set
            {
                this.SetField(ref this._isInProgress, value);
            }
        }

        /// <summary>
        /// If the IsInProgress value is missing, the property keeps its current value.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // TryGetValue reports the missing key, so the false of the out variable never replaces
            // a value already set.
            if (reader.TryGetValue<bool>(TaskConfigurationConstants.IsInProgress, out var isInProgress))
            {
                this.IsInProgress = isInProgress;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Always written, so a saved rule has the key and a later read sets the value; a
            // default false is saved as false.
            writer.Set(TaskConfigurationConstants.IsInProgress, this.IsInProgress);
        }
        #endregion

        #region ConstsAndEnums
        private static class TaskConfigurationConstants
        {
            public const string IsInProgress = "IsInProgress";
        }
        #endregion
    }
}
