/*
 * Stores the name of the property that receives the related document count. The name is kept in
 * the task row's KEYVALUECHAR column and exchanged with Studio under "DestProperty". The name
 * passes through unchecked; only the two writers replace null with an empty string.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private static class TaskConfigurationConstants
        {
            public const string DestProperty = "DestProperty";
        }

        /// <summary>The stored names of the settings, for the configuration services.</summary>
        public const string DestProperty_FieldName = TaskConfigurationConstants.DestProperty;
        public const string KeywordTypeID_FieldName = "KeywordTypeID";

        /// <summary>
        /// Starts null, and reads and Studio imports may also leave it null, so both writers
        /// substitute an empty string.
        /// </summary>
        private string _destPropertyName;

        public TaskConfiguration()
        {
        }

        public string DestProperty
        {
            get { return _destPropertyName; }
            set { SetField(ref _destPropertyName, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader =
                this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // Always overwrites DestProperty, even when the column holds null or an empty value.
            DestProperty = internalReader.ReadColumn<string>(action.Columns.KEYVALUECHAR);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            ITaskTypeConfigurationInternalWriter internalWriter =
                this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Written on every save, as an empty string when no property is set.
            internalWriter.WriteColumn(action.Columns.KEYVALUECHAR,
                DestProperty ?? string.Empty);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            string destProp;
            // A missing key leaves DestProperty as it was.
            if (configuration.TryGetValue(TaskConfigurationConstants.DestProperty, out destProp))
            {
                DestProperty = destProp;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Always sets the key, so Studio sees an empty name rather than a missing entry when
            // no property is chosen.
            configuration.Set(TaskConfigurationConstants.DestProperty, DestProperty ?? string.Empty);
        }
    }
}
