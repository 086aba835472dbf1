using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Rules.CheckLastExecutionResult
{
    /// <summary>
    /// The type specific task configurations for CheckLastExecutionResult
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private LastExecutionStatus _desiredResult;

        /// <summary>Gets or sets the <see cref="LastExecutionStatus">Last execution state</see> to check against</summary>
        public LastExecutionStatus DesiredResult
        {
            get => _desiredResult;
            set => SetField(ref _desiredResult, value);
        }

        /// <summary>Read the task type specific configuration from the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="reader">The reader of configuration from the back end data format</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            ITaskTypeConfigurationInternalReader backendReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // The desired result is kept in the KEYOPERATOR column and cast through int, since the
            // enum's underlying type is int.
            DesiredResult = (LastExecutionStatus) (int) backendReader.ReadColumn<long>(ruletable.Columns.KEYOPERATOR);
        }

        /// <summary>Write the task type specific configuration to the back end server configuration format</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="writer">The writer for configuration in the back end data format</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // Writes to the same KEYOPERATOR column that read takes the result from.
            GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer).WriteColumn<long>(ruletable.Columns.KEYOPERATOR, (int) DesiredResult);
        }

        /// <summary>Converts the studio task configuration into the task type specific configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to convert. This will never be <c>null</c></param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            if (configuration.TryGetValue(TaskConfigurationConstants.DesiredResult, out long desiredResultValue))
            {
                DesiredResult = (LastExecutionStatus) (int) desiredResultValue;
            }
        }

        /// <summary>Converts the task type specific configuration into the studio task configuration</summary>
        /// <param name="ctx">Configuration serialization context (if one is available)</param>
        /// <param name="configuration">The configuration to populate converting into. This will never be <c>null</c></param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // Cast to int and then widened to long, because the design-tool key holds a long.
            configuration.Set(TaskConfigurationConstants.DesiredResult, (long) (int) DesiredResult);
        }

        private static class TaskConfigurationConstants
        {
            public const string DesiredResult = "DesiredResult";
        }
    }
}
