namespace Meldanix.Workflow.Tasks.Actions.DLLExitCall
{
    using FenteLor;

    /// <summary>
    /// Class containing deserialization, serialization, and
    /// the task configuration settings for this type
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region ForAutomaticCodeAnalysis
        private string _dllName;
        private string _functionName;

        /// <summary>
        /// Gets or sets the DLLName property
        /// </summary>
        public string DLLName
        {
            get => _dllName;
            set => SetField(ref _dllName, value);
        }

        /// <summary>
        /// Gets or sets the FunctionName property
        /// </summary>
        public string FunctionName
        {
            get => _functionName;
            set => SetField(ref _functionName, value);
        }
        #endregion
        #region Reading
        private static class TaskConfigurationConstants
        {
            public const string DLLName = "DLLName";
            public const string FunctionName = "FunctionName";
        }

        /// <summary>
        /// Method to deserialize a Studio XML configuration into a task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // Both names live in dedicated columns rather than named values, so the reader must
            // support column access.
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            DLLName = internalReader.ReadColumn<string>(action.Columns.DLLNAME);
            FunctionName = internalReader.ReadColumn<string>(action.Columns.FUNCTIONNAME);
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

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Nulls are stored as empty strings so both columns always receive a value.
            internalWriter.WriteColumn(action.Columns.DLLNAME, DLLName ?? string.Empty);
            internalWriter.WriteColumn(action.Columns.FUNCTIONNAME, FunctionName ?? string.Empty);
        }
        #endregion
        #region Converting
        /// <summary>
        /// Method to convert a <see cref="ITaskConfiguration" /> from studio to the legacy format
        /// </summary>
        /// <remarks>
        /// Provided for developers to implement if they want to
        /// convert a task configuration from studio to legacy format.
        /// <para />
        /// The configuration is already validated before this method is called.
        /// </remarks>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="configuration">The <see cref="ITaskConfiguration"/> to convert</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Each name is applied only when present, so an absent key leaves the current value in
            // place.
            if (configuration.TryGetValue<string>(TaskConfigurationConstants.DLLName, out var dllName))
            {
                DLLName = dllName;
            }
            if (configuration.TryGetValue<string>(TaskConfigurationConstants.FunctionName, out var functionName))
            {
                FunctionName = functionName;
            }
        }

        /// <summary>
        /// Method to convert a task to a <see cref="ITaskConfiguration" />
        /// </summary>
        /// <remarks>
        /// Provided for developers to implement if they want to
        /// convert a task configuration to studio format.
        /// <para />
        /// The configuration is already validated before this method is called.
        /// </remarks>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="configuration">The legacy task to convert to studio configuration</param>
        protected override void ConvertToStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Shared.Guard.VerifyArgumentNotNull(ctx, "ctx");
            Shared.Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Set(TaskConfigurationConstants.DLLName, DLLName ?? string.Empty);
            configuration.Set(TaskConfigurationConstants.FunctionName, FunctionName ?? string.Empty);
        }
        #endregion
    }
}
