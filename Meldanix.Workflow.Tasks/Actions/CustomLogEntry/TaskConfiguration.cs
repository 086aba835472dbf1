/*
 * Moves a custom log text between three places: the stored column, the CustomLogText property, and
 * the studio designer's "CustomLogText" key. The read and convert-from-studio methods fill the
 * property. The write and convert-to-studio methods emit it and swap null for an empty string, so
 * both always emit a non-null text. The studio key and the storage column are separate names, and
 * each pair of methods uses only its own.
 */
namespace Meldanix.Workflow.Tasks.Actions.CustomLogEntry
{
    using FenteLor;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    /// <summary>
    /// Settings for writing a custom log entry. The text is stored in the KEYVALUECHAR column.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _customLogText;

        public TaskConfiguration()
        {
        }

        public string CustomLogText
        {
            get { return _customLogText; }
            set { this.SetField(ref _customLogText, value); }
        }

        /// <summary>
        /// Assigns the column value outright, so any text set earlier on this instance is replaced,
        /// even when the column is empty.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // Unlike the write side, a null column is not replaced here, so CustomLogText can be
            // null after a read.
            this.CustomLogText = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            // Because null becomes an empty string here, a null text that is written and then read
            // back returns as "" rather than null.
            internalWriter.WriteColumn(action.Columns.KEYVALUECHAR, this.CustomLogText ?? string.Empty);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A missing designer key leaves the current text unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.CustomLogText, out string logText))
            {
                this.CustomLogText = logText;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Uses the same null-to-empty rule as the write side, so the designer always receives
            // a string for this key.
            configuration.Set(TaskConfigurationConstants.CustomLogText, this.CustomLogText ?? string.Empty);
        }

        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// This is only the designer key, and the storage side never uses it.
            /// </summary>
            public const string CustomLogText = "CustomLogText";
        }
    }
}
