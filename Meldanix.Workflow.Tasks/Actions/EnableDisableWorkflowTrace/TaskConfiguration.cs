namespace Meldanix.Workflow.Tasks.Actions.EnableDisableWorkflowTrace
{
    /// <summary>
    /// Class containing deserialization, serialization, and
    /// the task configuration settings for this type
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region ForAutomaticCodeAnalysis
        private bool _enableTrace;

        /// <summary>
        /// Gets or sets a value indicating whether Trace should
        /// be enabled
        /// </summary>
        public bool EnableTrace
        {
            get => _enableTrace;
            set => SetField(ref _enableTrace, value);
        }

        #endregion
        #region Reading
        internal static class TaskConfigurationConstants
        {
            public const string Enabled = "Enabled";
        }

        /// <summary>
        /// Method to deserialize a Studio XML configuration into a task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Shared.Guard.VerifyArgumentNotNull(reader, "reader");
            // When "Enabled" is absent, EnableTrace keeps its current value.
            if (reader.TryGetValue(TaskConfigurationConstants.Enabled, out bool enabled))
            {
                EnableTrace = enabled;
            }
        }
        #endregion
        #region Writing

        /// <summary>
        /// Method to serialize the task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="writer">The writer</param>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Shared.Guard.VerifyArgumentNotNull(writer, "writer");

            // The flag is always written, so a round trip preserves false as well as true.
            writer.Set(TaskConfigurationConstants.Enabled, EnableTrace);
        }
        #endregion
    }
}
