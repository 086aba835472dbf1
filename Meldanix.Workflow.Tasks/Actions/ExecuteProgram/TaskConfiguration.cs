namespace Meldanix.Workflow.Tasks.Actions.ExecuteProgram
{
    using System.Linq;
    using FenteLor;

    /// <summary>
    /// Class containing deserialization, serialization, and
    /// the task configuration settings for this type
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region ForAutomaticCodeAnalysis

        private string _commandLine;

        /// <summary>
        /// Gets or sets the CommandLine property
        /// </summary>
        public string CommandLine
        {
            get => _commandLine;
            set => SetField(ref _commandLine, value);
        }

        #endregion
        #region Reading

        internal static class TaskConfigurationConstants
        {
            public const string CommandLine = "CommandLine";
        }

        /// <summary>
        /// Method to deserialize a Studio XML configuration into a task instance
        /// </summary>
        /// <param name="ctx">The configuration serialization context</param>
        /// <param name="reader">The reader</param>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Shared.Guard.VerifyArgumentNotNull(reader, "reader");

            // The command line is kept in the ACTIONDESC column rather than as a named value, so
            // this reader must support column access.
            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            CommandLine = internalReader.ReadColumn<string>(action.Columns.ACTIONDESC);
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
            // Null is stored as an empty string so the column always receives a value.
            internalWriter.WriteColumn(action.Columns.ACTIONDESC, CommandLine ?? string.Empty);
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
            // When the key is absent, CommandLine keeps its current value.
            if (configuration.TryGetValue<string>(TaskConfigurationConstants.CommandLine, out var commandLine))
            {
                CommandLine = commandLine;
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

            // Null is sent to the designer as an empty string.
            configuration.Set(TaskConfigurationConstants.CommandLine, CommandLine ?? string.Empty);
        }
        #endregion
    }
}
