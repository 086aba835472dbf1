/*
 * Holds one property name for the action. ReadOverride and WriteOverride move it to and from the
 * KEYVALUECHAR column of stored action data. The two Convert overrides move it to and from the
 * "PropertyName" key of an ITaskConfiguration.
 */
namespace Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue
{
    using System;
    
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Shared;
    
    using Action = FenteLor.action;

    /// <summary>
    /// The task configuration.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        private string _propertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName
        {
            get => this._propertyName;
            set => this.SetField(ref this._propertyName, value);
        }

        #region TaskConfigurationBase Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            
            // Assigned as read with no check, so whatever the column yields replaces the current
            // value.
            this.PropertyName = internalReader.ReadColumn<string>(Action.Columns.KEYVALUECHAR);
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            
            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            
            // Null is stored as an empty string, so a null PropertyName reads back as empty rather
            // than null.
            internalWriter.WriteColumn(Action.Columns.KEYVALUECHAR, this.PropertyName ?? string.Empty);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // An absent key leaves PropertyName unchanged; a present null value is assigned as is,
            // unlike the null-to-empty mapping on the way out.
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propertyName))
            {
                this.PropertyName = propertyName;
            }
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The key is always set, with null written as empty, so the ConvertFrom override
            // always finds it.
            configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
        }

        #endregion

        /// <summary>
        /// Key string used only by the two Convert overrides.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
        }
    }
}
