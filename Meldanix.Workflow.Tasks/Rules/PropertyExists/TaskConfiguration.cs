using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.PropertyExists
{
    /// <summary>
    /// Represents a task configuration associated with a 'Property Exists' rule action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        private string _propertyName;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value of a keyword which should exist.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration" /> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion

        #region Constructor helpers

        /// <summary>
        /// Initializes relevant task configuration data from within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="reader">The process definition task configuration reader.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // A missing setting becomes an empty string, never null.
            this.PropertyName = reader.Get(TaskConfigurationConstants.PropertyName, defaultValue: string.Empty);
        }

        /// <summary>
        /// Converts relevant task configuration data into its corresponding serialized format within a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="writer">The process definition task configuration writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Null is written as an empty string, so the setting always exists after a write.
            writer.Set(TaskConfigurationConstants.PropertyName, this.PropertyName ?? string.Empty);
        }

        /// <summary>
        /// Hydrates this task configuration instance from its corresponding task configuration from a process definition.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization.</param>
        /// <param name="configuration">The process definition task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            string propertyName;
            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out propertyName))
            {
                this.PropertyName = propertyName;
            }
        }

        /// <summary>
        /// Serializesthis instance into its corresponding configuration for a process defintion's action.
        /// </summary>
        /// <param name="ctx">The context of the configuration serialization operation in which we currently reside.</param>
        /// <param name="configuration">The representation of the action's configuration in a process definition.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Null, empty or whitespace names are omitted from the designer configuration, while
            // WriteOverride still stores them.
            if (!string.IsNullOrWhiteSpace(this.PropertyName))
            {
                configuration.Set(TaskConfigurationConstants.PropertyName, this.PropertyName);
            }
        }

        #endregion

        #region TaskConfigurationConstants

        private static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
        }

        #endregion
    }
}
